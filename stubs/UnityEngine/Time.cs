// Stand-in for the Unity engine (UnityEngine): Time, advanced by the host's frame step. Not the real engine.
namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1;
}
