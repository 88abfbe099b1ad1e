// Stand-in for the Unity engine (UnityEngine): builds a prefab asset from its JSON file (the plainest form of a
// Unity prefab): one object per GameObject with name, active, tag, layer, position (local), rotation (Euler),
// scale, components (type name -> field or property values) and children. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        // Set while an asset is built: its GameObjects stay out of the scene.
        internal static bool building;

        sealed class Context
        {
            public string file;
            public GameObject root;
            public readonly List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
        }

        internal static GameObject Load(string file, string name)
        {
            var ctx = new Context { file = file };
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            bool was = building;
            building = true;
            try
            {
                ctx.root = Build(doc.RootElement, null, ctx);
                ctx.root.name = name;
                // Every object and component exists before any field is set, so references resolve.
                foreach (var p in ctx.fields)
                {
                    foreach (var member in p.Value.EnumerateObject()) SetMember(p.Key, member.Name, member.Value, ctx);
                }
            }
            catch (Exception e)
            {
                throw new FormatException(e.Message.StartsWith(file) ? e.Message : file + ": " + e.Message, e);
            }
            finally
            {
                building = was;
            }
            return ctx.root;
        }

        static GameObject Build(JsonElement e, Transform parent, Context ctx)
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
                    case "position": go.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), ctx); break;
                    case "rotation": go.transform.localRotation = (Quaternion)Convert(p.Value, typeof(Quaternion), ctx); break;
                    case "scale": go.transform.localScale = (Vector3)Convert(p.Value, typeof(Vector3), ctx); break;
                    case "components":
                        foreach (var c in p.Value.EnumerateObject())
                        {
                            Type type = ResolveType(c.Name);
                            Component comp = go.GetComponent(type);
                            if (comp == null || comp.GetType() != type) comp = go.AddComponent(type);
                            ctx.fields.Add(new KeyValuePair<Component, JsonElement>(comp, c.Value));
                        }
                        break;
                    case "children":
                        foreach (var child in p.Value.EnumerateArray()) Build(child, go.transform, ctx);
                        break;
                    default: throw new FormatException(ctx.file + ": unknown key '" + p.Name + "' on object " + go.name);
                }
            }
            return go;
        }

        /// <summary>A Component type by full or short name, from any loaded assembly that uses the engine.</summary>
        static Type ResolveType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            for (int attempt = 0; attempt < 2 && found == null; attempt++)
            {
                if (attempt == 1)
                {
                    try { System.Reflection.Assembly.Load("Game"); } catch (IOException) { }
                }
                var matches = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    .SelectMany(Types)
                    .Where(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
                    .Distinct()
                    .ToList();
                if (matches.Count > 1) throw new FormatException("component type '" + name + "' is ambiguous");
                found = matches.FirstOrDefault();
            }
            types[name] = found ?? throw new FormatException("no component type '" + name + "'");
            return found;
        }

        static IEnumerable<Type> Types(System.Reflection.Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static void SetMember(object target, string name, JsonElement value, Context ctx)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, ctx));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, Members);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, ctx));
                    return;
                }
            }
            throw new FormatException(ctx.file + ": " + target.GetType().Name + " has no field or property '" + name + "'");
        }

        static object Convert(JsonElement e, Type t, Context ctx)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(LayerMask)) return (LayerMask)e.GetInt32();
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color))
            {
                float[] f = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                float At(int i, float d) => i < f.Length ? f[i] : d;
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
            }
            if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, ctx);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var values = e.EnumerateArray().Select(x => Convert(x, item, ctx)).ToList();
                if (!t.IsArray)
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var v in values) list.Add(v);
                    return list;
                }
                var array = Array.CreateInstance(item, values.Count);
                for (int i = 0; i < values.Count; i++) array.SetValue(values[i], i);
                return array;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                foreach (var member in e.EnumerateObject()) SetMember(o, member.Name, member.Value, ctx);
                return o;
            }
            throw new FormatException(ctx.file + ": cannot read " + e.GetRawText() + " as " + t.Name);
        }

        /// <summary>"res:PATH" an asset by path; for a scene object a path from the prefab root ("" the root,
        /// ":Type" for a component); for any other asset a blank placeholder of that name.</summary>
        static Object Reference(string s, Type t, Context ctx)
        {
            if (s.StartsWith("res:"))
            {
                Object asset = Resources.Load(s.Substring(4));
                if (asset is GameObject g && typeof(Component).IsAssignableFrom(t)) asset = g.GetComponent(t);
                if (asset == null || !t.IsInstanceOfType(asset)) throw new FormatException(ctx.file + ": no " + t.Name + " at " + s);
                return asset;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                int colon = s.IndexOf(':');
                string path = colon < 0 ? s : s.Substring(0, colon);
                Transform node = path == "" ? ctx.root.transform : ctx.root.transform.Find(path);
                if (node == null) throw new FormatException(ctx.file + ": no object at path '" + path + "'");
                if (t == typeof(GameObject)) return node.gameObject;
                Component c = node.gameObject.GetComponent(colon < 0 ? t : ResolveType(s.Substring(colon + 1)));
                if (c == null || !t.IsInstanceOfType(c)) throw new FormatException(ctx.file + ": no " + t.Name + " at '" + s + "'");
                return c;
            }
            if (!placeholders.TryGetValue((t, s), out Object placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(t, true);
                placeholder.name = s;
                placeholders[(t, s)] = placeholder;
            }
            return placeholder;
        }
    }
}
