// Stand-in for the Unity engine (UnityEngine): Resources (text assets from disk, blank placeholders for art), TextAsset and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
    }

    public static class Resources
    {
        private static readonly string[] s_textExtensions = { ".txt", ".csv", ".bytes", ".json" };
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        /// <summary>
        /// This never gives null for a non-null path. A path with no text file yields a blank
        /// AudioClip under Sounds or an empty GameObject elsewhere. Unity's Resources.Load returns
        /// null for a missing asset, so callers' not-found checks never fire here.
        /// </summary>
        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            if (s_cache.TryGetValue(path, out Object cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            Object asset = Create(path);
            s_cache[path] = asset;
            return asset;
        }

        /// <summary>
        /// This finishes before it returns and frees nothing, not even the load cache. Unity's call
        /// unloads unreferenced assets asynchronously, so its operation is not yet done when it is
        /// returned.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
        }

        private static Object Create(string path)
        {
            string trimmed = path.Replace('\\', '/').Trim('/');
            string[] parts = trimmed.Split('/');
            string lastName = parts[parts.Length - 1];
            Object asset;
            string file = FindTextFile(trimmed);
            if (file != null)
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (string.Equals(parts[0], "Sounds", StringComparison.OrdinalIgnoreCase))
            {
                asset = new AudioClip();
            }
            else
            {
                asset = new GameObject(lastName, false);
            }
            asset.m_name = lastName;
            return asset;
        }

        private static string FindTextFile(string path)
        {
            string root = EngineHost.ResourcesRoot;
            foreach (string ext in s_textExtensions)
            {
                string candidate = Path.Combine(root, path + ext);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            if (!Directory.Exists(root))
            {
                return null;
            }
            string dir = root;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; ++i)
            {
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                {
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        next = d;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            string last = parts[parts.Length - 1];
            foreach (string ext in s_textExtensions)
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase))
                    {
                        return f;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Only string values go through this API, while Unity's PlayerPrefs also has SetInt, GetInt,
    /// SetFloat and GetFloat.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        private static Dictionary<string, KeyValuePair<char, string>> s_values;

        private static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = ReadFile();
                }
                return s_values;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        internal static void DropCache()
        {
            s_values = null;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = new KeyValuePair<char, string>('s', value ?? "");
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out KeyValuePair<char, string> v) && v.Key == 's' ? v.Value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            if (s_values == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> pair in s_values)
            {
                sb.Append(pair.Value.Key).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.Value)).Append('\n');
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
            File.Move(temp, path, true);
        }

        private static Dictionary<string, KeyValuePair<char, string>> ReadFile()
        {
            Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return values;
            }
            foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
            {
                string[] fields = line.Split('\t');
                if (fields.Length != 3 || fields[0].Length != 1)
                {
                    continue;
                }
                values[Unescape(fields[1])] = new KeyValuePair<char, string>(fields[0][0], Unescape(fields[2]));
            }
            return values;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; ++i)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
