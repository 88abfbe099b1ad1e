// Stand-in for the Unity engine (UnityEngine): the scene's object list and the life cycle of components
// (Awake, OnEnable, OnDisable, OnDestroy), SendMessage and deferred Destroy. Not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        // While a scene is being built, Awake/OnEnable wait here until the build returns.
        internal static bool building;
        internal static readonly List<Component> pendingWake = new List<Component>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void LogException(Exception e) => Debug.LogError(e.ToString());

        /// <summary>Follows an activation change of go (SetActive, SetParent, creation) through its subtree.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == go.activeCached) return;
            go.activeCached = now;
            foreach (var c in go.components.ToArray())
            {
                if (now) Wake(c);
                else Disable(c);
            }
            if (!now) Coroutine.StopOwnedBy(go);
            foreach (var child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Awake once, then OnEnable if enabled; deferred while a scene is being built.</summary>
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

        /// <summary>Calls a life-cycle message (public or not, inherited too) on a MonoBehaviour.</summary>
        internal static void Call(Component c, string method)
        {
            if (!(c is MonoBehaviour)) return;
            var key = (c.GetType(), method);
            if (!messages.TryGetValue(key, out var m))
            {
                m = Find(c.GetType(), method, null, false);
                messages[key] = m;
            }
            if (m != null) Invoke(c, m, null);
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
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

        /// <summary>The most derived method of that name taking nothing, or (withValue) one argument fit for value.</summary>
        static MethodInfo Find(Type t, string name, object value, bool withValue)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) none = m;
                    else if (ps.Length == 1 && withValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
                if (one != null && value != null) return one;
                if (none != null) return none;
                if (one != null) return one;
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string method, object value, SendMessageOptions options)
        {
            if (!go.IsAlive || !go.activeInHierarchy) return;
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || !c.IsAlive) continue;
                var m = Find(c.GetType(), method, value, true);
                if (m == null) continue;
                received = true;
                Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive) return;
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>End of frame: destroys what is due, including what OnDestroy handlers destroy meanwhile.</summary>
        internal static void RunDestroys()
        {
            while (true)
            {
                var due = pendingDestroy.FindAll(e => e.Value <= Time.time);
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(e => e.Value <= Time.time);
                foreach (var e in due) DestroyNow(e.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj.IsAlive) return;
            if (obj is GameObject go)
            {
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                Kill(go, true);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Destroys go and its children, with OnDisable/OnDestroy when callbacks is set.</summary>
        internal static void Kill(GameObject go, bool callbacks)
        {
            if (go.destroyed) return;
            if (callbacks)
            {
                foreach (var c in go.components.ToArray()) Disable(c);
                foreach (var c in go.components.ToArray())
                {
                    if (c.awoken) Call(c, "OnDestroy");
                }
            }
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
            Coroutine.StopOwnedBy(go);
            foreach (var child in go.transform.m_Children.ToArray()) Kill(child.gameObject, callbacks);
        }
    }
}
