using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public enum LocaleType
{
    EN,
    KR,
    CNS,
    CNT,
    JP,
}

/// <summary>
/// The current language and the strings of every IDM_* key, read once from the Locale resource
/// (a JSON map of key to LocaleString).
/// </summary>
public static class Locale
{
    public static LocaleType current = LocaleType.EN;

    /// <summary>
    /// The LocaleString field of the current language, e.g. "EN".
    /// </summary>
    public static string name
    {
        get { return current.ToString(); }
    }

    private static Dictionary<string, LocaleString> strings;

    /// <summary>
    /// Null for null; a key without a string comes back as it is.
    /// </summary>
    public static string GetString(string key)
    {
        if (null == key)
            return null;

        if (null == strings)
        {
            TextAsset asset = Resources.Load("Locale") as TextAsset;
            strings = null == asset ? new Dictionary<string, LocaleString>()
                : (Dictionary<string, LocaleString>)new JsonReader(asset.text, new JsonReaderSettings()).Deserialize(typeof(Dictionary<string, LocaleString>));
        }

        LocaleString value;
        return strings.TryGetValue(key, out value) ? (string)value : key;
    }
}
