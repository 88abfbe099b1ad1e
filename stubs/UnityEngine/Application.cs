// Stand-in for the Unity engine (UnityEngine): Application (language from LANG, persistent-data folder, Quit) and a 1920x1080 Screen. Not the real engine.
using System;
using System.IO;

namespace UnityEngine;

public enum SystemLanguage { ChineseSimplified, English }

public static class Application
{
    public static SystemLanguage systemLanguage =>
        (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh", StringComparison.OrdinalIgnoreCase)
            ? SystemLanguage.ChineseSimplified : SystemLanguage.English;

    public static string persistentDataPath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData") : path;
        }
    }

    public static void Quit() => Host.QuitRequested = true;
}

public struct Resolution
{
    public int width { get; set; }
    public int height { get; set; }
}

public static class Screen
{
    /// <summary>
    /// Screen size is fixed at 1920 by 1080 in this stub, unlike Unity, which reports the actual
    /// window or display.
    /// </summary>
    public static int width => 1920;
    public static int height => 1080;
    public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
}
