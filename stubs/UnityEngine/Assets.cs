// Stand-in for the Unity engine (not Unity's code): assets read from Resources/ in the program's
// folder, and PlayerPrefs kept in a file in the current folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Bounds bounds;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load<Object>(path); }

        // The same path gives the same object; a missing one gives null.
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
                return prefab as T ?? prefab.GetComponent<T>();
            Object asset;
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out asset))
                cache[key] = asset = Read(Path.Combine(AppContext.BaseDirectory, "Resources", path), typeof(T));
            return asset as T;
        }

        static Object Read(string file, Type type)
        {
            string name = Path.GetFileName(file);
            bool any = type == typeof(Object);
            if ((any || type == typeof(Sprite)) && File.Exists(file + ".png"))
            {
                var png = File.ReadAllBytes(file + ".png");
                int w = BigEndian(png, 16), h = BigEndian(png, 20);
                return new Sprite
                {
                    name = name,
                    texture = new Texture2D { name = name, width = w, height = h },
                    bounds = new Bounds { size = new Vector3(w / 100f, h / 100f, 0) }
                };
            }
            if ((any || type == typeof(AudioClip)) && File.Exists(file + ".wav"))
            {
                // A plain PCM header: bytes a second at 28, data size at 40.
                var wav = File.ReadAllBytes(file + ".wav");
                return new AudioClip { name = name, length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
            }
            if ((any || type == typeof(TextAsset)) && File.Exists(file + ".txt"))
                return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            return null;
        }

        internal static string PathOf(Object asset)
        {
            foreach (var pair in cache)
                if (pair.Value == (object)asset)
                    return pair.Key.Substring(pair.Key.IndexOf(':') + 1);
            return asset.name;
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values = Read();

        // One line a key: key, i or f, value, separated by tabs.
        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (File.Exists(FileName))
                foreach (var line in File.ReadAllLines(FileName))
                {
                    var p = line.Split('\t');
                    if (p.Length == 3)
                        read[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                }
            return read;
        }

        /// <summary>
        /// Values reach the file only when Save is called, unlike Unity, which also writes
        /// preferences on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : "f") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(FileName, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteAll() { values.Clear(); }
    }
}
