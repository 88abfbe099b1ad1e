// Stand-in for the Unity engine (UnityEngine): AudioSource, whose speakers are standard output: playing writes
// "[audio] <clip name>". Not the real engine.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public void Play()
        {
            if (!Playable()) return;
            if (m_Clip != null) Console.WriteLine("[audio] " + m_Clip.name);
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
}
