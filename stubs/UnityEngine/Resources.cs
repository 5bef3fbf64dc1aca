// Stand-in for UnityEngine's Resources and TextAsset. Load(name) looks in every folder named "Resources" under
// Application.dataPath and under each path of env UNITY_EXTRA_RESOURCES (':' or ';' separated):
// "<name>.prefab.json" gives a prefab (see Prefab.cs); "<name>.txt/.json/.bytes/.csv/.xml" gives a TextAsset.
// Names match case-insensitively when no exact match exists. A name not found makes the folders be looked up again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes;
        string m_text;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            m_text = text;
            m_bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public byte[] bytes => m_bytes;

        public string text
        {
            get
            {
                if (m_text == null)
                    using (var reader = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true))
                        m_text = reader.ReadToEnd();
                return m_text;
            }
        }

        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>
        /// Only these five extensions give a TextAsset here; Unity also imports other text files,
        /// such as .html, .htm and .yaml, as TextAssets.
        /// </summary>
        static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        static string s_rootsKey;
        static List<string> s_folders;

        static List<string> Folders()
        {
            var roots = new List<string> { Application.dataPath };
            string extra = Environment.GetEnvironmentVariable("UNITY_EXTRA_RESOURCES");
            if (!string.IsNullOrEmpty(extra))
                roots.AddRange(extra.Split(new[] { ':', ';' }, StringSplitOptions.RemoveEmptyEntries));
            string key = string.Join("|", roots);
            if (key != s_rootsKey)
            {
                s_rootsKey = key;
                s_folders = new List<string>();
                foreach (string root in roots.Where(Directory.Exists))
                {
                    if (Path.GetFileName(root.TrimEnd('/', '\\')) == "Resources")
                        s_folders.Add(root);
                    s_folders.AddRange(Directory.GetDirectories(root, "Resources", SearchOption.AllDirectories));
                }
            }
            return s_folders;
        }

        // The file at folder/relative, matching each segment case-insensitively when the exact name is absent.
        static string FindFile(string folder, string relative)
        {
            string exact = Path.Combine(folder, relative);
            if (File.Exists(exact))
                return exact;
            string dir = folder;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir))
                    return null;
                var entries = i < parts.Length - 1 ? Directory.GetDirectories(dir) : Directory.GetFiles(dir);
                dir = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null)
                    return null;
            }
            return dir;
        }

        // Prefabs are kept, so a name gives the same template each time; text is read afresh.
        public static Object Load(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            for (int pass = 0; pass < 2; pass++, s_rootsKey = null)
                foreach (string folder in Folders())
                {
                    Object asset;
                    string file = FindFile(folder, path + ".prefab.json");
                    if (file != null)
                    {
                        if (!s_loaded.TryGetValue(file, out asset) || !asset)
                            s_loaded[file] = asset = Prefab.Load(file);
                    }
                    else if ((file = s_textExtensions.Select(ext => FindFile(folder, path + ext)).FirstOrDefault(f => f != null)) != null)
                        asset = new TextAsset(File.ReadAllBytes(file));
                    else
                        continue;
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in s_loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).ToList())
                s_loaded.Remove(pair.Key);
        }

        /// <summary>
        /// Unloads nothing in this stub and hands back a new AsyncOperation; Unity's call frees
        /// assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void Clear()
        {
            s_loaded.Clear();
            s_rootsKey = null;
        }
    }
}
