// A stand-in for the Unity engine: assets from the Resources folder beside the program, prefabs in a
// plain JSON form, layers from ProjectSettings/TagManager.asset, and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object { public string text; }
    public class Sprite : Object { public float pixelsPerUnit = 100; public Bounds bounds; }
    public class AudioClip : Object { public float length; }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<Type, string> extensions = new Dictionary<Type, string>
        {
            [typeof(TextAsset)] = ".txt", [typeof(Sprite)] = ".png", [typeof(AudioClip)] = ".wav",
            [typeof(RuntimeAnimatorController)] = ".controller", [typeof(GameObject)] = ".prefab",
        };
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => LoadFile(Path.Combine(Root, path + extensions[typeof(T)])) as T;

        // Every such asset in that folder and below, or the one file.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path), ext = extensions[typeof(T)];
            IEnumerable<string> files = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*" + ext, SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                : new[] { dir + ext };
            // Each .png file yields one Sprite, whereas Unity's LoadAll<Sprite> returns every
            // sprite sliced from a multi-sprite texture.
            return files.Select(LoadFile).OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (string key in cache.Where(p => p.Value == asset).Select(p => p.Key).ToList()) cache.Remove(key);
        }

        static Object LoadFile(string file)
        {
            if (cache.TryGetValue(file, out Object asset)) return asset;
            if (!File.Exists(file)) return null;
            byte[] bytes = File.ReadAllBytes(file);
            asset = Path.GetExtension(file) switch
            {
                ".txt" => new TextAsset { text = File.ReadAllText(file) },
                // The PNG header holds width and height, big-endian, at bytes 16 and 20.
                ".png" => new Sprite { bounds = new Bounds { size = new Vector3(BigEndian(bytes, 16) / 100f, BigEndian(bytes, 20) / 100f) } },
                // A plain 44-byte WAV header: byte rate at 28.
                ".wav" => new AudioClip { length = (bytes.Length - 44f) / BitConverter.ToInt32(bytes, 28) },
                ".controller" => new RuntimeAnimatorController(),
                _ => Prefab(JsonDocument.Parse(bytes).RootElement),
            };
            asset.name ??= Path.GetFileNameWithoutExtension(file);
            return cache[file] = asset;
        }

        static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

        // {"name": …, "layer": "<layer name>", "components": ["<type name>", …], "children": [ … ]}
        static GameObject Prefab(JsonElement e)
        {
            var go = new GameObject(e.GetProperty("name").GetString(), true);
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = LayerMask.NameToLayer(layer.GetString());
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray()) go.AddComponent(FindType(c.GetString()));
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) Prefab(c).transform.SetParent(go.transform, false);
            return go;
        }

        static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType("UnityEngine." + name) ?? a.GetType("UnityEngine.UI." + name) ?? a.GetType(name))
            .First(t => t != null);
    }

    public struct LayerMask
    {
        static string[] layers;

        // The layers: list of TagManager.asset, in Unity's own text form, built-in layers included.
        public static int NameToLayer(string name)
        {
            layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                .Select(l => l.Trim().Substring(1).Trim()).ToArray();
            return Array.IndexOf(layers, name);
        }
    }

    // Kept in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
