// Stand-in for the Unity engine (UnityEngine): AudioSource, whose speakers are standard output ("[audio] <clip name>"). Not the real engine.
using System;

namespace UnityEngine;

public class AudioSource : Behaviour
{
    public AudioClip clip { get; set; }

    public void Play()
    {
        if (!Playable()) return;
        if (clip != null) Console.WriteLine("[audio] " + clip.name);
    }

    public void PlayOneShot(AudioClip clip)
    {
        if (clip == null)
        {
            Debug.LogError("PlayOneShot was called with a null AudioClip.");
            return;
        }
        if (Playable()) Console.WriteLine("[audio] " + clip.name);
    }

    bool Playable()
    {
        if (ActiveAndEnabled) return true;
        Debug.LogWarning("Can not play a disabled audio source");
        return false;
    }
}
