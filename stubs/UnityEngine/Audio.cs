// Stand-in for Unity's audio (UnityEngine: AudioSource, AudioClip, AudioListener), not the engine itself:
// nothing is heard; a source "plays" from Play until its clip's length has passed, and holds the values set on it.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23 }
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];

        public float length { get { return frequency > 0 && channels > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public bool isReadyToPlay { get { return true; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, false, stream);
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && offsetSamples * channels + i < m_Data.Length; i++) data[i] = m_Data[offsetSamples * channels + i];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && offsetSamples * channels + i < m_Data.Length; i++) m_Data[offsetSamples * channels + i] = data[i];
            return true;
        }

        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool bypassEffects { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float panStereo { get; set; }
        public float pan { get; set; }
        public float spatialBlend { get; set; }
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

        public float time
        {
            get { return m_Playing && clip != null && clip.length > 0 ? (Time.time - m_Start) % clip.length : 0f; }
            set { m_Start = Time.time - value; }
        }

        public void Play() { m_Playing = true; m_Start = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { m_Playing = true; m_Start = Time.time + delay; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 44100;
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }
}
