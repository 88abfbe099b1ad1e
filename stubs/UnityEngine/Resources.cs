// Stand-in for the Unity engine (UnityEngine): Resources from the folder beside the program (.txt/.xml, .prefab, .wav/.ogg/.mp3). Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public static class Resources
{
    static readonly string[] Extensions = { ".prefab", ".txt", ".xml", ".wav", ".ogg", ".mp3" };
    static readonly Dictionary<string, Object> cache = new();
    static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    /// <summary>The asset at path (no extension) or null: a TextAsset, a prefab's GameObject or an AudioClip,
    /// the same object on every load.</summary>
    public static Object Load(string path)
    {
        path = path.Trim('/');
        if (cache.TryGetValue(path, out Object asset)) return asset;
        string file = Extensions.Select(ext => Path.Combine(Root, path + ext)).FirstOrDefault(File.Exists);
        if (file == null) return null;
        string name = Path.GetFileNameWithoutExtension(file);
        switch (Path.GetExtension(file))
        {
            case ".prefab": asset = PrefabLoader.Load(file, name); break;
            case ".txt":
            case ".xml": asset = new TextAsset(File.ReadAllText(file)); break;
            default: asset = new AudioClip(); break;
        }
        asset.name = name;
        return cache[path] = asset;
    }

    public static T Load<T>(string path) where T : Object
    {
        Object asset = Load(path);
        return asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : asset as T;
    }

    // The folder and its subfolders.
    public static Object[] LoadAll(string path)
    {
        string dir = Path.Combine(Root, path.Trim('/'));
        if (!Directory.Exists(dir)) return new Object[0];
        return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
            .Where(f => Extensions.Contains(Path.GetExtension(f)))
            .OrderBy(f => f, StringComparer.Ordinal)
            .Select(f => Load(Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/')))
            .ToArray();
    }
}
