// Stand-in for the Unity engine (UnityEngine): IMGUI that draws nothing; a Button is true once after Host.PressGUIButton(label). Not the real engine.
namespace UnityEngine;

public static class GUI
{
    public static GUISkin skin { get; set; }
}

public static class GUILayout
{
    public static void Label(string text) { }
    public static bool Button(string text) => Host.ConsumeGUIPress(text);
    public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
    public static void EndScrollView() { }
    public static void BeginVertical() { }
    public static void EndVertical() { }
    public static void BeginArea(Rect screenRect) { }
    public static void EndArea() { }
}
