// Stand-in for the Unity engine (UnityEngine): Time, advanced by the host's frame step. Not the real engine.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds of the current frame.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }
}
