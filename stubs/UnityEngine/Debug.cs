// Stand-in for the Unity engine (UnityEngine): Debug, writing each message as a line on standard output. Not the real engine.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
    public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
    public static void LogError(object message) => Console.WriteLine("[error] " + message);
}
