// Stand-in for the Unity engine (UnityEngine): Transform (position, rotation, scale, hierarchy) and RectTransform. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    [NonSerialized] internal Transform m_Parent;
    [NonSerialized] internal readonly List<Transform> m_Children = new();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    /// <summary>
    /// Only the per-axis product of local scales, ignoring rotation; Unity's public lossyScale
    /// comes from the world matrix. Example: a child rotated 90° about y under a parent scaled
    /// (2,1,1) gets (2,1,1) here and about (1,1,2) in Unity.
    /// </summary>
    internal Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

    public Vector3 position
    {
        get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
        set { localPosition = m_Parent == null ? value : Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale); }
    }

    public Quaternion rotation
    {
        get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
        set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
    }

    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public Transform parent { get { return m_Parent; } set { SetParent(value); } }
    public Transform root => m_Parent == null ? this : m_Parent.root;
    public int childCount => m_Children.Count;
    public Transform GetChild(int index) => m_Children[index];
    public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

    public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

    static Vector3 Divide(Vector3 v, Vector3 s) => new(s.x == 0 ? v.x : v.x / s.x, s.y == 0 ? v.y : v.y / s.y, s.z == 0 ? v.z : v.z / s.z);

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (!parent) parent = null;
        if (parent == m_Parent) return;
        Vector3 p = position, s = lossyScale;
        Quaternion r = rotation;
        m_Parent?.m_Children.Remove(this);
        m_Parent = parent;
        parent?.m_Children.Add(this);
        if (worldPositionStays)
        {
            position = p;
            rotation = r;
            localScale = parent == null ? s : Divide(s, parent.lossyScale);
        }
        Lifecycle.Refresh(gameObject);
    }

    public Transform Find(string n)
    {
        Transform t = this;
        foreach (var part in n.Split('/'))
        {
            t = t.m_Children.Find(c => c.name == part);
            if (t == null) return null;
        }
        return t;
    }

    public void LookAt(Transform target) => LookAt(target.position);

    public void LookAt(Vector3 worldPosition)
    {
        Vector3 d = worldPosition - position;
        if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
    }

    public void Translate(Vector3 translation) => Translate(translation, Space.Self);
    public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;

    internal void CopyPlacement(Transform other)
    {
        localPosition = other.localPosition;
        localRotation = other.localRotation;
        localScale = other.localScale;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; }
}
