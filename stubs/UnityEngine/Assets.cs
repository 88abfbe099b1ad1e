// Stand-in for the Unity engine (UnityEngine): the asset types TextAsset, AudioClip, Sprite, Material, GUISkin (names and a text only). Not the real engine.
namespace UnityEngine;

public class TextAsset : Object
{
    public TextAsset(string text)
    {
        this.text = text;
    }

    public string text { get; }
}

public sealed class AudioClip : Object { }

public sealed class Sprite : Object { }

public class Material : Object { }

public sealed class GUISkin : Object { }
