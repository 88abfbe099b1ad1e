// Stand-in for the Unity engine (UnityEngine): the scene's objects, component life cycle (Awake, OnEnable, OnDisable, OnDestroy), SendMessage, deferred Destroy. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Drives each component's life cycle from its object's cached activation. Refresh wakes or
/// disables the components of an object and of its subtree, and Wake holds Awake and OnEnable in
/// pendingWake while a scene is built. Messages are found by reflection and run so that exceptions
/// are logged rather than thrown. Destroy calls only queue objects with a due time, and RunDestroys
/// applies them in the host's frame step, including what OnDestroy handlers queue meanwhile.
/// </summary>
internal static class Lifecycle
{
    internal static readonly List<GameObject> objects = new();
    internal static int frame;
    // While a scene is being built, Awake/OnEnable wait in pendingWake until the build returns.
    internal static bool building;
    internal static readonly List<Component> pendingWake = new();
    internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new();

    // As Unity's console: the exception with the script frames of its stack.
    internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + string.Concat(
        (e.StackTrace ?? "").Split('\n').TakeWhile(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains("UnityEngine.Coroutine.")).Select(l => "\n" + l.TrimEnd())));

    // Follows an activation change (SetActive, SetParent, creation) through the subtree.
    internal static void Refresh(GameObject go)
    {
        bool now = go.activeInHierarchy;
        if (go.isAsset || go.destroyed || now == go.activeCached) return;
        go.activeCached = now;
        foreach (var c in go.components.ToArray())
        {
            if (now) Wake(c);
            else Disable(c);
        }
        if (!now) Coroutine.StopOwnedBy(go);
        foreach (var child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
    }

    internal static void Wake(Component c)
    {
        if (!c.IsAlive || !c.go.activeCached) return;
        if (building)
        {
            if (!pendingWake.Contains(c)) pendingWake.Add(c);
            return;
        }
        if (!c.awoken)
        {
            c.awoken = true;
            Call(c, "Awake");
        }
        if (c is Behaviour b && b.enabled && !c.enabledCalled && c.IsAlive && c.go.activeCached)
        {
            c.enabledCalled = true;
            c.OnEngineEnable();
            Call(c, "OnEnable");
        }
    }

    internal static void WakePending()
    {
        building = false;
        var list = pendingWake.ToArray();
        pendingWake.Clear();
        foreach (var c in list) Wake(c);
    }

    internal static void Disable(Component c)
    {
        if (!c.enabledCalled) return;
        c.enabledCalled = false;
        Call(c, "OnDisable");
    }

    // A life-cycle message, public or not, inherited too.
    internal static void Call(Component c, string method)
    {
        if (!(c is MonoBehaviour)) return;
        var key = (c.GetType(), method);
        if (!messages.TryGetValue(key, out var m)) messages[key] = m = Find(c.GetType(), method, null, false);
        if (m != null) Invoke(c, m, null);
    }

    // Unity logs what a script throws and goes on.
    static void Invoke(object target, MethodInfo m, object[] args)
    {
        try
        {
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        catch (Exception e)
        {
            LogException(e);
        }
    }

    // The most derived method of that name taking nothing or (withValue) one argument fit for value.
    static MethodInfo Find(Type t, string name, object value, bool withValue)
    {
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo none = null, one = null;
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                var ps = m.GetParameters();
                if (ps.Length == 0) none = m;
                else if (ps.Length == 1 && withValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
            }
            if (one != null && (value != null || none == null)) return one;
            if (none != null) return none;
        }
        return null;
    }

    internal static void SendMessage(GameObject go, string method, object value, SendMessageOptions options)
    {
        if (!go.IsAlive || !go.activeInHierarchy) return;
        bool received = false;
        foreach (var c in go.components.ToArray())
        {
            var m = c is MonoBehaviour && c.IsAlive ? Find(c.GetType(), method, value, true) : null;
            if (m == null) continue;
            received = true;
            Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
        }
        if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
    }

    internal static void QueueDestroy(Object obj, float t)
    {
        if (!obj) return;
        if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
        else pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
    }

    // What OnDestroy handlers destroy meanwhile goes too.
    internal static void RunDestroys()
    {
        List<KeyValuePair<Object, float>> due;
        while ((due = pendingDestroy.FindAll(e => e.Value <= Time.time)).Count > 0)
        {
            pendingDestroy.RemoveAll(e => e.Value <= Time.time);
            foreach (var e in due) DestroyNow(e.Key);
        }
    }

    static void DestroyNow(Object obj)
    {
        if (!obj.IsAlive) return;
        if (obj is GameObject go)
        {
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            Kill(go, true);
        }
        else if (obj is Transform) Debug.LogError("Can't destroy Transform component.");
        else if (obj is Component c)
        {
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            c.go.components.Remove(c);
        }
        else obj.destroyed = true;
    }

    internal static void Kill(GameObject go, bool callbacks)
    {
        if (go.destroyed) return;
        if (callbacks)
        {
            foreach (var c in go.components.ToArray()) Disable(c);
            foreach (var c in go.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
        }
        go.destroyed = true;
        foreach (var c in go.components) c.destroyed = true;
        objects.Remove(go);
        Coroutine.StopOwnedBy(go);
        foreach (var child in go.transform.m_Children.ToArray()) Kill(child.gameObject, callbacks);
    }
}
