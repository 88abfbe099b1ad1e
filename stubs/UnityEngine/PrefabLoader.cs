// Stand-in for the Unity engine (UnityEngine): builds a prefab asset from its JSON file, the plainest form of a Unity prefab. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

// One JSON object per GameObject: name, active, tag, layer, position (local), components (type name -> field or
// property values), children. Values: numbers, strings, bools, enum names, [x,y(,z)], Euler [x,y,z], [r,g,b(,a)], lists,
// objects for [Serializable] values; a scene object by path from the root ("" the root, ":Type" a component),
// "res:PATH" an asset by path, any other asset by name (a blank placeholder).
internal static class PrefabLoader
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<string, Type> types = new();
    static readonly Dictionary<(Type, string), Object> placeholders = new();
    // Set while an asset is built: its GameObjects stay out of the scene.
    internal static bool building;
    static GameObject root;

    internal static GameObject Load(string file, string name)
    {
        var fields = new List<KeyValuePair<Component, JsonElement>>();
        bool was = building;
        GameObject outer = root;
        building = true;
        try
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true });
            root = Build(doc.RootElement, null, fields);
            root.name = name;
            // All objects and components exist before any field is set, so references resolve.
            foreach (var p in fields)
            {
                foreach (var member in p.Value.EnumerateObject()) SetMember(p.Key, member.Name, member.Value);
            }
            return root;
        }
        catch (Exception e)
        {
            throw new FormatException(e.Message.StartsWith(file) ? e.Message : file + ": " + e.Message, e);
        }
        finally
        {
            building = was;
            root = outer;
        }
    }

    static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
    {
        var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
        if (parent != null)
        {
            go.transform.m_Parent = parent;
            parent.m_Children.Add(go.transform);
        }
        foreach (var p in e.EnumerateObject())
        {
            switch (p.Name)
            {
                case "name": break;
                case "active": go.m_ActiveSelf = p.Value.GetBoolean(); break;
                case "tag": go.tag = p.Value.GetString(); break;
                case "layer": go.layer = p.Value.GetInt32(); break;
                case "position": go.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3)); break;
                case "children":
                    foreach (var child in p.Value.EnumerateArray()) Build(child, go.transform, fields);
                    break;
                case "components":
                    foreach (var c in p.Value.EnumerateObject())
                    {
                        Type type = ResolveType(c.Name);
                        Component comp = go.GetComponent(type);
                        if (comp == null || comp.GetType() != type) comp = go.AddComponent(type);
                        fields.Add(new KeyValuePair<Component, JsonElement>(comp, c.Value));
                    }
                    break;
                default: throw new FormatException("unknown key '" + p.Name + "' on object " + go.name);
            }
        }
        return go;
    }

    // By full or short name, from the loaded assemblies that use the engine.
    static Type ResolveType(string name)
    {
        if (types.TryGetValue(name, out Type found)) return found;
        try { System.Reflection.Assembly.Load("Game"); } catch (IOException) { }
        var matches = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
            .SelectMany(a => a.GetTypes())
            .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
            .ToList();
        if (matches.Count != 1) throw new FormatException((matches.Count == 0 ? "no" : "ambiguous") + " component type '" + name + "'");
        return types[name] = matches[0];
    }

    static void SetMember(object target, string name, JsonElement value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            // Any field can be set here, public or private, with or without [SerializeField], and
            // so can any writable property; Unity's serializer fills only public or
            // [SerializeField] fields and never properties.
            FieldInfo f = t.GetField(name, Members);
            PropertyInfo p = f == null ? t.GetProperty(name, Members) : null;
            if (f != null) f.SetValue(target, Convert(value, f.FieldType));
            else if (p != null && p.CanWrite) p.SetValue(target, Convert(value, p.PropertyType));
            else continue;
            return;
        }
        // A name found on no type in the chain is an error here, whereas Unity skips serialized
        // data for a field that no longer exists.
        throw new FormatException(target.GetType().Name + " has no field or property '" + name + "'");
    }

    static object Convert(JsonElement e, Type t)
    {
        // JSON null leaves a [Serializable] class, list or array field null, whereas Unity's
        // serializer always gives such a field an instance.
        if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return e.GetString();
        if (t == typeof(bool)) return e.GetBoolean();
        if (t.IsEnum) return Enum.Parse(t, e.GetString(), true);
        if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
        if (t == typeof(LayerMask)) return (LayerMask)e.GetInt32();
        if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color))
        {
            float[] f = e.EnumerateArray().Select(x => x.GetSingle()).Concat(new float[] { 0, 0, 0 }).ToArray();
            if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
            return new Color(f[0], f[1], f[2], e.GetArrayLength() > 3 ? f[3] : 1);
        }
        if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t);
        bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        if (t.IsArray || isList)
        {
            Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            IList list = t.IsArray ? Array.CreateInstance(item, e.GetArrayLength()) : (IList)Activator.CreateInstance(t);
            int i = 0;
            foreach (var x in e.EnumerateArray())
            {
                if (isList) list.Add(Convert(x, item));
                else list[i++] = Convert(x, item);
            }
            return list;
        }
        if (e.ValueKind != JsonValueKind.Object) throw new FormatException("cannot read " + e.GetRawText() + " as " + t.Name);
        object o = Activator.CreateInstance(t, true);
        foreach (var member in e.EnumerateObject()) SetMember(o, member.Name, member.Value);
        return o;
    }

    static Object Reference(string s, Type t)
    {
        if (s.StartsWith("res:"))
        {
            Object asset = Resources.Load(s.Substring(4));
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(t)) asset = g.GetComponent(t);
            return t.IsInstanceOfType(asset) ? asset : throw new FormatException("no " + t.Name + " at " + s);
        }
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            int colon = s.IndexOf(':');
            string path = colon < 0 ? s : s.Substring(0, colon);
            Transform node = path == "" ? root.transform : root.transform.Find(path);
            if (node == null) throw new FormatException("no object at path '" + path + "'");
            if (t == typeof(GameObject)) return node.gameObject;
            Component c = node.gameObject.GetComponent(colon < 0 ? t : ResolveType(s.Substring(colon + 1)));
            return t.IsInstanceOfType(c) ? c : throw new FormatException("no " + t.Name + " at '" + s + "'");
        }
        if (!placeholders.TryGetValue((t, s), out Object placeholder))
        {
            placeholders[(t, s)] = placeholder = (Object)Activator.CreateInstance(t, true);
            placeholder.name = s;
        }
        return placeholder;
    }
}
