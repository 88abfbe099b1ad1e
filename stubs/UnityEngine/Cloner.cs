// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a hierarchy as Unity's serializer makes it, references inside remapped. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// Unity's serializer follows [Serializable] and [NonSerialized], so they are read here.
#pragma warning disable SYSLIB0050

namespace UnityEngine;

internal static class Cloner
{
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    internal static Object Clone(Object original, Transform parent, bool world, Vector3 position, Quaternion rotation)
    {
        if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject source = original as GameObject ?? (original as Component)?.gameObject;
        // Anything other than a GameObject or component throws in this stub, unlike Unity, whose
        // Instantiate also copies other Objects such as materials or ScriptableObjects.
        if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated here: " + original.GetType().Name);

        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<KeyValuePair<Component, Component>>();
        GameObject copy = CopyTree(source, map, pairs);
        copy.name = source.name + "(Clone)";
        foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);

        Transform t = copy.transform;
        if (parent != null)
        {
            t.m_Parent = parent;
            parent.m_Children.Add(t);
        }
        if (world)
        {
            t.position = position;
            t.rotation = rotation;
        }
        else if (parent == null)
        {
            t.position = source.transform.position;
            t.rotation = source.transform.rotation;
        }
        Lifecycle.Refresh(copy);
        return original is GameObject ? copy : (Object)map[original];
    }

    static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
    {
        var copy = new GameObject(source.name, false)
        {
            tag = source.tag,
            layer = source.layer,
            m_ActiveSelf = source.activeSelf
        };
        map[source] = copy;
        if (source.transform.GetType() != typeof(Transform))
            copy.ReplaceTransform((Transform)Activator.CreateInstance(source.transform.GetType(), true));
        foreach (var c in source.components)
        {
            Component d = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
            if (!(c is Transform)) copy.Attach(d);
            map[c] = d;
            pairs.Add(new KeyValuePair<Component, Component>(c, d));
        }
        foreach (var child in source.transform.m_Children)
        {
            GameObject childCopy = CopyTree(child.gameObject, map, pairs);
            childCopy.transform.m_Parent = copy.transform;
            copy.transform.m_Children.Add(childCopy.transform);
        }
        return copy;
    }

    /// <summary>What Unity serializes: primitives, enums, strings, Objects, and lists, arrays and
    /// [Serializable] classes or structs of those. Delegates, dictionaries, object and the like are not: the
    /// copy keeps what its constructor gave them.</summary>
    static bool Serializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (typeof(Delegate).IsAssignableFrom(t)) return false;
        if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
        if (IsSystem(t) || t.IsAbstract || t.IsInterface) return false;
        return (t.Attributes & TypeAttributes.Serializable) != 0;
    }

    static bool IsSystem(Type t) => t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));

    static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
    {
        for (Type t = type; t != null && t != typeof(Object) && !IsSystem(t); t = t.BaseType)
        {
            foreach (var f in t.GetFields(Declared))
            {
                // Every instance field not marked [NonSerialized] is copied here, private and
                // readonly ones included, unlike Unity, which copies only public or
                // [SerializeField] fields that are not readonly.
                if (f.IsNotSerialized || !Serializable(f.FieldType)) continue;
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }
    }

    static object CopyValue(object value, Dictionary<object, object> map, int depth)
    {
        if (value == null) return null;
        if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
        Type t = value.GetType();
        if (t.IsPrimitive || t.IsEnum || value is string) return value;
        if (value is Array array)
        {
            var result = Array.CreateInstance(t.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map, depth), i);
            return result;
        }
        if (value is IList list)
        {
            var result = (IList)Activator.CreateInstance(t);
            foreach (var item in list) result.Add(CopyValue(item, map, depth));
            return result;
        }
        // Unity stops at a fixed depth too.
        if (depth > 10) return null;
        object copy = t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) == null
            ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
        CopyFields(value, copy, t, map, depth + 1);
        return copy;
    }
}
