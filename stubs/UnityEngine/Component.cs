// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines, print). Not the real engine.
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    [NonSerialized] internal GameObject go;
    [NonSerialized] internal bool awoken, enabledCalled, started;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get { return go.name; } set { go.name = value; } }
    public string tag { get { return go.tag; } set { go.tag = value; } }

    internal override bool IsAlive => !destroyed && go != null && !go.destroyed;

    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public void SendMessage(string methodName) => go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

    // Engine work on enable (an Animator enters its default state).
    internal virtual void OnEngineEnable() { }
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;

    public bool enabled
    {
        get { return m_Enabled; }
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (go == null || go.isAsset || !go.activeCached) return;
            if (value) Lifecycle.Wake(this);
            else Lifecycle.Disable(this);
        }
    }

    internal bool ActiveAndEnabled => IsAlive && m_Enabled && !go.isAsset && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }

    public void StopCoroutine(IEnumerator routine) => Coroutine.all.ForEach(c => c.done |= c.owner == this && c.routine == routine);

    // Only coroutines started by that name stop, as in Unity: none, since there is no StartCoroutine(string).
    public void StopCoroutine(string methodName) { }

    public static void print(object message) => Debug.Log(message);
}
