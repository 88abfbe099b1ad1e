using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 属性组
/// </summary>
public class PropertyGroup
{
    private Role role;
    private Dictionary<ePropertyType, Action<float>> listeners;

    /// <summary>
    /// 基础属性（来自配置）
    /// </summary>
    public Dictionary<ePropertyType, float> Propertys { get; set; }
    /// <summary>
    /// 当前属性
    /// </summary>
    public Dictionary<ePropertyType, float> DynamicPropertys { get; set; }

    public Role Target { get; set; }
    public float TargetRange { get; set; }

    public bool IsDead
    {
        get { return DynamicPropertys[ePropertyType.Health] <= 0; }
    }

    public PropertyGroup(Role role)
    {
        this.role = role;
        listeners = new Dictionary<ePropertyType, Action<float>>();
        Propertys = new Dictionary<ePropertyType, float>();
        DynamicPropertys = new Dictionary<ePropertyType, float>();
        ResetPropertys();
        ResetDynamicPropertys();
    }

    /// <summary>
    /// Base values read again from the role's config columns.
    /// </summary>
    public void ResetPropertys()
    {
        foreach (ePropertyType type in Enum.GetValues(typeof(ePropertyType)))
        {
            float value;
            float.TryParse(role.Config.GetData(type.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            Propertys[type] = value;
        }
    }

    /// <summary>
    /// Current values back to the base ones, power to 0, no target; listeners get the new values.
    /// </summary>
    public void ResetDynamicPropertys()
    {
        foreach (ePropertyType type in Enum.GetValues(typeof(ePropertyType)))
        {
            DynamicPropertys[type] = type == ePropertyType.Power ? 0 : Propertys[type];
        }
        Target = null;
        TargetRange = 0;
        foreach (ePropertyType type in Enum.GetValues(typeof(ePropertyType)))
        {
            Notify(type);
        }
    }

    public void ReceiveMessage(ePropertyType type, Action<float> action)
    {
        if (listeners.ContainsKey(type))
        {
            listeners[type] += action;
        }
        else
        {
            listeners[type] = action;
        }
    }

    public void RemoveMessage(ePropertyType type, Action<float> action)
    {
        if (listeners.ContainsKey(type))
        {
            listeners[type] -= action;
        }
    }

    /// <summary>
    /// Adds delta to the current value.
    /// </summary>
    public void ChangeProperty(ePropertyType type, float delta)
    {
        SetProperty(type, DynamicPropertys[type] + delta);
    }

    /// <summary>
    /// Sets the current value and tells the type's listeners. Health and power stay between 0 and
    /// their base value; health reaching 0 sets the role Dead.
    /// </summary>
    public void SetProperty(ePropertyType type, float value)
    {
        float old = DynamicPropertys[type];
        if (type == ePropertyType.Health || type == ePropertyType.Power)
        {
            if (value > Propertys[type]) value = Propertys[type];
            if (value < 0) value = 0;
        }
        DynamicPropertys[type] = value;
        Notify(type);

        if (type == ePropertyType.Health && old > 0 && value <= 0)
        {
            role.SetState(eActionState.Dead);
        }
    }

    private void Notify(ePropertyType type)
    {
        Action<float> action;
        if (listeners.TryGetValue(type, out action) && action != null)
        {
            action(DynamicPropertys[type]);
        }
    }
}
