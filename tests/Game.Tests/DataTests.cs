/*
 * Exercises the data layer end to end: a DataContainer root whose packages and levels load lazily,
 * per-entry records kept as JSON in PlayerPrefs under dotted keys, the editor path that writes
 * binaries and reads them back, CSV conversion, locale strings, PlayerPrefs serializers, and small
 * collection and reflection helpers. Each test starts from a cleared container and points
 * PlayerPrefs at a fresh temp folder through an environment variable, so records saved by one test
 * never reach another. The record test depends on its order: save, flush, clear the container,
 * then reread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// Assigns the container's static instance field from a subclass, so tests can drop the cached
/// root. The next read of Data then builds a fresh root.
/// </summary>
public class FreshData : DataContainer<Data.Root>
{
    public static void Clear() { instance = null; }
}

public class DataTests : IDisposable
{
    /// <summary>
    /// xUnit builds the class once per test, so each test gets its own temp folder for saved prefs.
    /// </summary>
    readonly string prefsDir = Directory.CreateTempSubdirectory().FullName;

    public DataTests()
    {
        // Set before the cache is cleared, so the next root loads its records from this folder.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", prefsDir);
        FreshData.Clear();
    }

    public void Dispose()
    {
        // Clearing again on dispose keeps a root cached by this test, with its records, out of the
        // next test.
        FreshData.Clear();
    }

    [Fact]
    public void RuntimeDataReadsBinariesLazilyWithStoredKeys()
    {
        // The first read of Data builds the root. Reflection then finds the private _packages
        // field still null, which proves packages are read only when root.packages is first
        // touched.
        Data.Root root = DataContainer<Data.Root>.Data;
        Assert.Null(typeof(Data.Root).GetField("_packages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(root));
        Assert.Equal("options", root.options.key);

        Data.Package classic = root.packages[0];
        Assert.Equal("packages.classic", classic.key);
        Assert.Equal("package_expert", root.packages[1].iap);
        // The same lazy rule one level down: a package's levels stay unread until classic.levels
        // is touched. Then all 36 arrive with keys built from their index, so index 35 gives
        // packages.classic.levels.35.
        Assert.Null(typeof(Data.Package).GetField("_levels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(classic));
        Assert.Equal(36, classic.levels.Length);
        Assert.Equal("packages.classic.levels.35", classic.levels[35].key);
        Assert.Equal(3, classic.levels[0].touch);
    }

    [Fact]
    public void RecordsSaveAsJsonUnderKeysAndReadBack()
    {
        Data.Root root = DataContainer<Data.Root>.Data;
        Data.Package classic = root.packages[0];
        // Level 3 starts locked because it has no saved record. After the change, SaveContext
        // writes the whole record as JSON under the level's key, including the unchanged depth and
        // earned.
        Assert.True(classic.levels[2].record.locked);
        classic.levels[2].record.best = 5;
        classic.levels[2].record.locked = false;
        classic.levels[2].SaveContext();
        classic.record.page = 1;
        classic.SaveContext();
        root.options.record.sfx = false;
        root.options.SaveContext();
        Assert.Equal("{\"best\":5,\"depth\":0,\"locked\":false,\"earned\":false}", PlayerPrefs.GetString("packages.classic.levels.2"));
        // PlayerPrefs.Save flushes to a file in prefsDir, and the first file there must hold the
        // level's key.
        PlayerPrefs.Save();
        Assert.Contains("packages.classic.levels.2", File.ReadAllText(Directory.GetFiles(prefsDir)[0]));

        // Dropping the cached root forces a reload. The reload must restore best, page and sfx
        // from PlayerPrefs, while level 4, which was never saved, keeps its locked default.
        FreshData.Clear();
        root = DataContainer<Data.Root>.Data;
        Assert.Equal(5, root.packages[0].levels[2].record.best);
        Assert.Equal(1, root.packages[0].record.page);
        Assert.False(root.options.record.sfx);
        Assert.True(root.packages[0].levels[3].record.locked);

        // Writing PlayerPrefs directly leaves a loaded record unchanged. Only ResetRecord rereads
        // it, and the partial JSON sets best to 9.
        PlayerPrefs.SetString("packages.classic.levels.2", "{\"best\":9}");
        Assert.Equal(5, root.packages[0].levels[2].record.best);
        root.ResetRecord();
        Assert.Equal(9, root.packages[0].levels[2].record.best);
    }

    [Fact]
    public void EditorPathBuildsKeysAndWritesBinariesThatReadBack()
    {
        // Load(true) takes the editor path, which must build the same dotted keys as the runtime
        // path: package 1, level 11 gives packages.expert.levels.11.
        Data.Root root = DataContainer<Data.Root>.Load(true);
        Assert.Equal("options", root.options.key);
        Assert.Equal("packages.expert", root.packages[1].key);
        Assert.Equal("packages.expert.levels.11", root.packages[1].levels[11].key);

        string dataDir = Directory.CreateTempSubdirectory().FullName;
        // Binaries are written under UNITY_DATA_PATH, here a temp folder. The finally block unsets
        // the variable again.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataDir);
        try
        {
            DataContainer<Data.Root>.SaveBinary(root, true);
            Data.Root back = DataContainer<Data.Root>.LoadBinary(true);
            Data.Level a = root.packages[1].levels[11], b = back.packages[1].levels[11];
            Assert.Equal(a.key, b.key);
            // touch and depth are cast to byte so all four size fields compare as one array. The
            // round trip must keep them, along with the blocks and the package colour.
            Assert.Equal(new[] { a.width, a.height, (byte)a.touch, (byte)a.depth }, new[] { b.width, b.height, (byte)b.touch, (byte)b.depth });
            Assert.Equal(a.blocks, b.blocks);
            Assert.Equal(root.packages[1].color, back.packages[1].color);
            // The resource reader looks under Data/Resources below the data path. It must keep
            // non-ASCII text such as é intact.
            File.WriteAllText(Path.Combine(dataDir, "Data", "Resources", "accents.json"), "Café");
            Assert.Equal("Café", new JsonResourceFileSystem().Read("accents"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        }
    }

    public enum Kind { Small, Large }
    public class Inner { public float x; }
    /// <summary>
    /// Row mixes an int, a string, an enum and a nested field, so the CSV path covers quoting, enum
    /// parsing and dotted column paths such as inner.x.
    /// </summary>
    public class Row { public int id; public string name; public Kind kind; public Inner inner = new Inner(); }

    [Fact]
    public void CsvRoundTripsWithPathsMapsAndBadCells()
    {
        var rows = new[] { new Row { id = 1, name = "a, \"b\"", kind = Kind.Large, inner = new Inner { x = 1.5f } } };
        // The headers name fields directly. The name a, "b" holds a comma and quotes, so it must
        // be quoted on write and unquoted on read.
        Row back = CsvTools.CsvTextToArray<Row>(CsvTools.ArrayToCsvText(rows, new List<string> { "id", "name", "kind", "inner.x" }))[0];
        Assert.Equal((1, "a, \"b\"", Kind.Large, 1.5f), (back.id, back.name, back.kind, back.inner.x));

        // The map turns header names into field paths: ID becomes id and X becomes inner.x. A
        // header with no mapping, Other, is written as an empty cell.
        var map = new Dictionary<string, string> { { "ID", "id" }, { "X", "inner.x" } };
        string text = CsvTools.ArrayToCsvText(rows, new List<string> { "ID", "X", "Other" }, map);
        Assert.Equal("ID,X,Other\n1,1.5,\n", text.Replace("\r", ""));
        Assert.Equal(1.5f, CsvTools.CsvTextToArray<Row>(text, map)[0].inner.x);

        var errors = new List<string>();
        // Errors are collected through the log callback, and the handler is removed right after
        // the one parse.
        Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
        Application.logMessageReceived += onLog;
        Row[] bad = CsvTools.CsvTextToArray<Row>("id,name\nabc,Bob\n");
        Application.logMessageReceived -= onLog;
        // A cell that won't parse as int logs exactly one error and leaves id at 0, while the rest
        // of the row (name) still loads. Empty text gives null, not an empty array.
        Assert.Equal((0, "Bob"), (bad[0].id, bad[0].name));
        Assert.Single(errors);
        Assert.Null(CsvTools.CsvTextToArray<Row>(""));
    }

    [Fact]
    public void LocaleStringsFollowTheCurrentLanguage()
    {
        // A known id resolves to its English text, an unknown id comes back unchanged, and null
        // stays null.
        Assert.Equal("OK", Locale.GetString("IDM_OK"));
        Assert.Equal("IDM_UNKNOWN", Locale.GetString("IDM_UNKNOWN"));
        Assert.Null(Locale.GetString(null));

        var text = new LocaleString { EN = "Hello", KR = "An-nyeong", CNS = "c", CNT = "t", JP = "j" };
        Assert.Equal("Hello", (string)text);
        // Locale.current is global, so finally puts it back to EN for the other tests.
        Locale.current = LocaleType.KR;
        try { Assert.Equal("An-nyeong", text.ToString()); }
        finally { Locale.current = LocaleType.EN; }
        // Set takes a language name: JP is accepted, while an unknown name, FR, throws
        // NullReferenceException.
        text.Set("JP", "Konnichiwa");
        Assert.Throws<NullReferenceException>(() => text.Set("FR", "x"));

        // Export writes every language into the XML element, and Import reads them into a new
        // LocaleString. The KR text and the JP value set above both survive the trip.
        var doc = new XmlDocument();
        XmlElement element = doc.CreateElement("text");
        text.Export(ref doc, ref element);
        var copy = new LocaleString();
        XmlNode node = element;
        copy.Import(ref doc, ref node);
        Assert.Equal(("An-nyeong", "Konnichiwa"), (copy.KR, copy.JP));
    }

    class Plain { public int n; public string s; }

    [Fact]
    public void SerializersRoundTrip()
    {
        // A stored list reads back equal, and an unknown key gives null instead of throwing.
        PlayerPrefsSerializer.Save("list", new List<int> { 1, 2 });
        Assert.Equal(new List<int> { 1, 2 }, PlayerPrefsSerializer.Load<List<int>>("list"));
        Assert.Null(PlayerPrefsSerializer.Load<List<int>>("missing"));
        // With handleNonSerializable on, Encode and Decode round-trip Plain, a class not marked
        // serializable.
        PlayerPrefsSerializer.handleNonSerializable = true;
        Plain plain = PlayerPrefsSerializer.Decode<Plain>(PlayerPrefsSerializer.Encode(new Plain { n = 3, s = "x" }));
        Assert.Equal((3, "x"), (plain.n, plain.s));

        var table = new Hashtable { { "a", 1 } };
        var loaded = new Hashtable { { "old", 0 } };
        // FromBase64 replaces the table's content rather than merging, so the old key is gone.
        // Text that isn't Base64 leaves the table empty instead of throwing.
        loaded.FromBase64(table.ToBase64());
        Assert.Equal(1, loaded["a"]);
        Assert.False(loaded.ContainsKey("old"));
        loaded.FromBase64("not base64");
        Assert.Empty(loaded);
    }

    [Fact]
    public void CollectionsKeepTheirRules()
    {
        // Sets keeps several values per key. Removing the last value drops the key itself, and
        // FindValus on that key then gives null.
        var sets = new Sets<string, int>();
        sets.Add("a", 1);
        sets.Add("a", 2);
        var seen = new List<int>();
        sets.ForEachValue(seen.Add);
        Assert.Equal(new[] { 1, 2 }, seen);
        sets.Remove("a", 1);
        sets.Remove("a", 2);
        Assert.False(sets.ContainsKey("a"));
        Assert.Null(sets.FindValus("a"));

        // Indexing multi["x"] hands back an inner dictionary, and setting a value through it makes
        // ContainsKey true.
        var multi = new MultiKeyDictionary<string, int, string>();
        Assert.False(multi.ContainsKey("x", 1));
        multi["x"][1] = "one";
        Assert.True(multi.ContainsKey("x", 1));

        // With capacity 2, adding a third item pushes out the oldest, leaving 2, 3. Pop takes from
        // the newest end and returns 3.
        var queue = new CircularQuene<int>(2) { 1, 2, 3 };
        Assert.Equal(new[] { 2, 3 }, queue);
        Assert.Equal(3, queue.Pop());

        // items starts with null, so Find, FindIndex, TrueForAll and Collection must skip null
        // entries or the lambdas would throw on s.Length. Collection maps b and cc to lengths 1
        // and 2.
        string[] items = { null, "b", "cc" };
        Assert.Equal("cc", items.Find(s => s.Length == 2));
        Assert.Equal(1, items.FindIndex(s => s == "b"));
        Assert.True(items.TrueForAll(s => s.Length > 0));
        Assert.Equal(new List<int> { 1, 2 }, items.Collection(s => s.Length));
        var target = new string[3];
        // SafeCopy copies the shorter source into the front of the target and leaves the remaining
        // slots null.
        target.SafeCopy(new[] { "x" });
        Assert.Equal(new[] { "x", null, null }, target);

        var dict = new Dictionary<string, string> { { "a", null }, { "b", "B" } };
        // Dictionary Find skips null values, so the match is B. TryGetValue on a missing key gives
        // null.
        Assert.Equal("B", dict.Find(pair => true));
        Assert.Null(dict.TryGetValue("zz"));
        Assert.Equal(new List<string> { "a", "b" }, dict.Keys.ToList());
    }

    class Target { public int count; public Data.Link.ContextKeyAttribute attr; public LocaleType type { get; set; } }

    [Fact]
    public void ExtensionsKeepTheirRules()
    {
        // Contains accepts the parts in any order. IndexOfSequence needs them in order and returns
        // where the last part starts: a then c in a-b-c gives 4.
        Assert.True("a-b-c".Contains(new[] { "c", "a" }));
        Assert.Equal(-1, "a-b-c".IndexOfSequence(new[] { "c", "a" }));
        Assert.Equal(4, "a-b-c".IndexOfSequence(new[] { "a", "c" }));
        // ToWindowsCRLF leaves an existing \r\n alone. Remove drops only the first ab of abab-ab.
        Assert.Equal("a\r\nb\r\n", "a\nb\r\n".ToWindowsCRLF());
        Assert.Equal("ab-ab", "abab-ab".Remove("ab"));
        Assert.Equal(LocaleType.JP, "JP".Convert<LocaleType>());

        // InstantiateObject builds Target through its parameterless constructor and gives null for
        // an interface.
        var target = (Target)typeof(Target).InstantiateObject();
        Assert.Null(typeof(IDisposable).InstantiateObject());
        // String values are converted to the member type: 7 to int, KR to the enum. Null resets a
        // member to its type's default, and an unknown member name is ignored rather than
        // throwing.
        target.SetFieldValue("count", "7");
        target.SetPropValue("type", "KR");
        Assert.Equal((7, LocaleType.KR), ((int)target.GetFieldValue("count"), (LocaleType)target.GetPropValue("type")));
        target.SetFieldValue("count", null);
        target.SetPropValue("type", null);
        target.SetFieldValue("nothing", 1);
        target.SetPropValue("nothing", 1);
        Assert.Equal((0, LocaleType.EN), (target.count, target.type));
        // Format ignores the string it is called on and formats only its arguments.
        Assert.Equal("a1", "".Format("a{0}", 1));
        Assert.True(target.HasField("attr"));
        Assert.False(target.HasProperty("nothing"));

        int fired = 0;
        Action<int, int> add = (a, b) => fired += a + b;
        // Fire passes its arguments to the delegate, adding 2 + 3 to fired, and does nothing on a
        // null delegate.
        add.Fire(2, 3);
        ((Action)null).Fire();
        Assert.Equal(5, fired);

        // UID values must be nonzero and must differ between calls.
        long id = Common.UID.Int64;
        Assert.NotEqual(0, id);
        Assert.NotEqual(id, Common.UID.Int64);
        // Every byte varies, not just the 16 hex digits' codes.
        Assert.True(Enumerable.Range(0, 50).SelectMany(i => BitConverter.GetBytes(Common.UID.Int64)).Distinct().Count() > 16);
    }
}
