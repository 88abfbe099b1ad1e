// Stand-in for the Unity engine (UnityEngine): the attributes and small enums the scripts use. Not the real engine.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public readonly Type m_Type0;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public enum Space { World, Self }
