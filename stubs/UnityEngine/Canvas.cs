// Stand-in for the Unity engine (UnityEngine): Canvas (sorting only) and RectTransformUtility for screen-pixel UI. Not the real engine.
namespace UnityEngine;

public sealed class Canvas : Behaviour
{
    public bool overrideSorting { get; set; }
    public int sortingOrder { get; set; }
}

public static class RectTransformUtility
{
    /// <summary>The screen point minus the rect's position.</summary>
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        localPoint = screenPoint - (Vector2)rect.position;
        return true;
    }
}
