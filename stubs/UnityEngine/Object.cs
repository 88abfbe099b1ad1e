// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad. Not the real engine.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    [NonSerialized] internal bool destroyed;
    public virtual string name { get; set; }

    internal virtual bool IsAlive => !destroyed;

    static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.IsAlive;

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, default, default);
    public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, default, default);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

    // At the end of the frame, or t seconds later.
    public static void Destroy(Object obj, float t = 0) => Lifecycle.QueueDestroy(obj, t);

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go == null) return;
        if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        else go.dontDestroy = true;
    }
}
