// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, runtime listeners only. Not the real engine.
using System;

namespace UnityEngine.Events;

public delegate void UnityAction();

public delegate void UnityAction<T0>(T0 arg0);

[Serializable]
public class UnityEvent
{
    // Runtime listeners are not serialized: a copy starts with none.
    UnityAction m_Calls;

    public void AddListener(UnityAction call) => m_Calls += call;
    public void RemoveListener(UnityAction call) => m_Calls -= call;
    public void RemoveAllListeners() => m_Calls = null;
    public void Invoke() => m_Calls?.Invoke();
}

[Serializable]
public class UnityEvent<T0>
{
    UnityAction<T0> m_Calls;

    public void AddListener(UnityAction<T0> call) => m_Calls += call;
    public void RemoveListener(UnityAction<T0> call) => m_Calls -= call;
    public void RemoveAllListeners() => m_Calls = null;
    public void Invoke(T0 arg0) => m_Calls?.Invoke(arg0);
}
