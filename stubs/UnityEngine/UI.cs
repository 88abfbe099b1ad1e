// Stand-in for the Unity engine's UI (UnityEngine.UI): Graphic, Text, Image, Selectable, Button, Toggle, Slider; nothing is drawn. Not the real engine.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class Text : Graphic
{
    public string text { get; set; } = "";
}

public class Image : Graphic
{
    public Sprite sprite { get; set; }
}

public class Selectable : MonoBehaviour
{
    public bool interactable { get; set; } = true;
}

public class Button : Selectable
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
}

public class Toggle : Selectable
{
    [Serializable]
    public class ToggleEvent : UnityEvent<bool>
    {
    }

    [SerializeField] bool m_IsOn;

    public ToggleEvent onValueChanged = new();

    /// <summary>Setting a new value raises onValueChanged.</summary>
    public bool isOn
    {
        get { return m_IsOn; }
        set
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            onValueChanged.Invoke(value);
        }
    }
}

/// <summary>
/// Unity's Slider raises onValueChanged when its value changes and can round to whole numbers; this
/// one has neither.
/// </summary>
public class Slider : Selectable
{
    [SerializeField] float m_MinValue;
    [SerializeField] float m_MaxValue = 1;
    [SerializeField] float m_Value;

    public float minValue { get { return m_MinValue; } set { m_MinValue = value; m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue); } }
    public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue); } }

    /// <summary>Clamped to minValue..maxValue.</summary>
    public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
}
