// Stand-in for the Unity engine (UnityEngine): Resources, loading from the Resources folder beside the program
// by path without extension: .txt/.xml give a TextAsset, .prefab a GameObject (JSON, see PrefabLoader),
// .wav/.ogg/.mp3 an AudioClip. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] Extensions = { ".prefab", ".txt", ".xml", ".wav", ".ogg", ".mp3" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The asset at path (no extension), or null; the same object on every load.</summary>
        public static Object Load(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            if (cache.TryGetValue(path, out Object asset)) return asset;
            string file = FindFile(path);
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": asset = PrefabLoader.Load(file, name); break;
                case ".txt":
                case ".xml": asset = new TextAsset(File.ReadAllText(file)); break;
                default: asset = new AudioClip(); break;
            }
            asset.name = name;
            cache[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return asset as T;
        }

        /// <summary>Every loadable asset in the folder and its subfolders.</summary>
        public static Object[] LoadAll(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => Extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                .Select(f => Load(f.Substring(0, f.Length - Path.GetExtension(f).Length)))
                .Where(a => a != null)
                .ToArray();
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .ToList();
            foreach (string ext in Extensions)
            {
                string exact = files.FirstOrDefault(f => Path.GetExtension(f).ToLowerInvariant() == ext && Path.GetFileNameWithoutExtension(f) == name);
                string any = files.FirstOrDefault(f => Path.GetExtension(f).ToLowerInvariant() == ext);
                if (exact != null || any != null) return exact ?? any;
            }
            return null;
        }
    }
}
