// Stand-in for Unity's audio (UnityEngine: AudioSource, AudioClip, AudioListener), not the engine itself:
// nothing is heard; a source "plays" from Play until its clip's length has passed, and holds the values set on it.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Linear = 1 }

    public sealed class AudioClip : Object
    {
        public float length { get { return frequency > 0 && channels > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (loop || Time.time < m_Start) return true;
                return clip != null && Time.time - m_Start <= clip.length;
            }
        }

        public void Play() { m_Playing = true; m_Start = Time.time; }
        public void PlayDelayed(float delay) { m_Playing = true; m_Start = Time.time + delay; }
        public void Stop() { m_Playing = false; }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
