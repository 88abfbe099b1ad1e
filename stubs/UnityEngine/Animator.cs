// Stand-in for the Unity engine (UnityEngine): Animator with float parameters, a current state and clip events as data, sent by SendMessage. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>An animation event of a state's clip: when the state has played time seconds, method(argument)
/// is sent to the animator's GameObject.</summary>
[Serializable]
public class AnimationEventData
{
    public string state;
    public float time;
    public string method;
    public string argument;
}

public class Animator : Behaviour
{
    public string defaultState;
    public List<AnimationEventData> events = new();

    [NonSerialized] readonly Dictionary<string, float> floats = new();
    [NonSerialized] readonly List<AnimationEventData> fired = new();
    [NonSerialized] string m_State;
    [NonSerialized] float m_StateTime;
    [NonSerialized] int m_Entries;

    public string currentState => m_State;

    public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;

    public void SetFloat(string name, float value) => floats[name] = value;

    public void Play(string stateName) => Enter(stateName);

    // Entered anew, its events armed again.
    public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Enter(stateName);

    void Enter(string stateName)
    {
        m_State = stateName;
        m_StateTime = 0;
        m_Entries++;
        fired.Clear();
    }

    internal override void OnEngineEnable() => Enter(string.IsNullOrEmpty(defaultState) ? null : defaultState);

    internal void Tick(float deltaTime)
    {
        if (m_State == null) return;
        m_StateTime += deltaTime;
        int entry = m_Entries;
        foreach (var e in events.ToArray())
        {
            if (e.state != m_State || e.time > m_StateTime || fired.Contains(e)) continue;
            fired.Add(e);
            Lifecycle.SendMessage(gameObject, e.method, e.argument, SendMessageOptions.RequireReceiver);
            if (entry != m_Entries || !ActiveAndEnabled) return;
        }
    }
}
