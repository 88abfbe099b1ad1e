// Stand-in for the Unity engine (UnityEngine): GameObject, a node of components with activation, tag, layer, Find and SendMessage. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// A node that keeps its components in a list, with the Transform added first. Unless built as a
/// prefab asset, it registers in Lifecycle.objects, and it passes activation changes on to
/// Lifecycle.Refresh. Lookups, Find and SendMessage search that list and the transform tree. A
/// RectTransform takes the Transform's place, children, parent slot and placement.
/// </summary>
public sealed class GameObject : Object
{
    [NonSerialized] internal readonly List<Component> components = new();
    [NonSerialized] internal bool m_ActiveSelf = true;
    // Activation as last seen by the life cycle (Awake/OnEnable/OnDisable follow its changes).
    [NonSerialized] internal bool activeCached;
    // A prefab asset is never in the scene: no life cycle, no updates.
    [NonSerialized] internal bool isAsset;
    [NonSerialized] internal bool dontDestroy;

    public Transform transform { get; private set; }
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }

    public GameObject() : this("New Game Object") { }

    public GameObject(string name) : this(name, PrefabLoader.building) { Lifecycle.Refresh(this); }

    internal GameObject(string name, bool asset)
    {
        this.name = name;
        isAsset = asset;
        Attach(new Transform());
        if (!asset) Lifecycle.objects.Add(this);
    }

    internal void Attach(Component c)
    {
        c.go = this;
        if (c is Transform t) transform = t;
        components.Add(c);
    }

    public bool activeSelf => m_ActiveSelf;
    public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (m_ActiveSelf == value) return;
        m_ActiveSelf = value;
        Lifecycle.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
        }
        if (typeof(Transform).IsAssignableFrom(componentType))
        {
            // A RectTransform replaces the Transform, keeping hierarchy and position.
            if (!componentType.IsInstanceOfType(transform)) ReplaceTransform((Transform)Activator.CreateInstance(componentType, true));
            return transform;
        }
        var c = (Component)Activator.CreateInstance(componentType, true);
        Attach(c);
        if (!isAsset && activeCached) Lifecycle.Wake(c);
        return c;
    }

    internal void ReplaceTransform(Transform t)
    {
        Transform old = transform;
        t.CopyPlacement(old);
        t.m_Parent = old.m_Parent;
        if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
        t.m_Children.AddRange(old.m_Children);
        foreach (var child in t.m_Children) child.m_Parent = t;
        t.go = this;
        components[components.IndexOf(old)] = t;
        transform = t;
        old.destroyed = true;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components) if (c is T t) return t;
        return default;
    }

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

    public T[] GetComponents<T>()
    {
        var list = new List<T>();
        foreach (var c in components) if (c is T t) list.Add(t);
        return list.ToArray();
    }

    public T GetComponentInChildren<T>()
    {
        if (!activeInHierarchy) return default;
        T found = GetComponent<T>();
        for (int i = 0; found == null && i < transform.m_Children.Count; i++) found = transform.m_Children[i].gameObject.GetComponentInChildren<T>();
        return found;
    }

    public void SendMessage(string methodName) => Lifecycle.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => Lifecycle.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => Lifecycle.SendMessage(this, methodName, value, options);

    // An active object by name or path end ("Parent/Child"; a leading '/' means from a root).
    public static GameObject Find(string name)
    {
        string[] parts = name.Trim('/').Split('/');
        foreach (var go in Lifecycle.objects)
        {
            if (!go.activeInHierarchy) continue;
            Transform t = go.transform;
            int i = parts.Length - 1;
            for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
            if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
        }
        return null;
    }

    /// <summary>
    /// Any tag string is accepted here, and a tag that is not defined just matches nothing and
    /// gives null. Unity throws for a tag missing from the tag manager, both in FindWithTag and
    /// when the tag property is set.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Lifecycle.objects.Find(go => go.activeInHierarchy && go.tag == tag);
}
