// Stand-in for UnityEngine's AudioClip and AudioSource (the engine is not available here): nothing is heard; a source plays for its clip's length in real (unscaled) time.
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float m_Start, m_PausedAt = -1f;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>
        /// Playback runs at one second per second whatever pitch is; in Unity, pitch changes how
        /// fast the clip plays.
        /// </summary>
        float Position => Time.unscaledTime - m_Start;

        public bool isPlaying => m_Playing && clip != null && Position >= 0f && (loop || Position < clip.length);

        public float time => isPlaying ? (loop ? Position % clip.length : Position) : m_PausedAt > 0f ? m_PausedAt : 0f;

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_Start = Time.unscaledTime + delay - (m_PausedAt > 0f ? m_PausedAt : 0f);
            m_PausedAt = -1f;
            m_Playing = true;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_PausedAt = time;
            m_Playing = false;
        }

        public void Stop() { m_Playing = false; m_PausedAt = -1f; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip.length);
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }
}
