// Stand-in for the Unity engine (UnityEngine): Input as set by the host (mouse, one-frame button and key presses, no touches). Not the real engine.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    internal static Vector3 mouse;
    internal static bool down, up, held;
    internal static readonly HashSet<KeyCode> keysDown = new();

    public static Vector3 mousePosition => mouse;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    public static int touchCount => 0;
    public static Touch[] touches => new Touch[0];
}

public struct Touch
{
    public TouchPhase phase { get; set; }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public enum KeyCode
{
    None = 0,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
}
