// Stand-in for UnityEngine.Audio's mixer (the engine is not available here): exposed parameters keep their values; a snapshot's values (set by the host with SetFloat) are blended in over TransitionTo's time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name and returns true; Unity returns false for a name that is not an exposed
        /// parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        static readonly List<AudioMixerSnapshot> s_Blending = new List<AudioMixerSnapshot>();
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        Dictionary<string, float> m_From;
        float m_Start, m_Duration;

        static AudioMixerSnapshot()
        {
            Engine.OnFrameStart(() => { foreach (var s in s_Blending.ToArray()) s.Blend(); });
            Engine.OnReset(s_Blending.Clear);
        }

        public AudioMixerSnapshot(AudioMixer mixer) { audioMixer = mixer; }

        public AudioMixer audioMixer { get; }

        public void SetFloat(string name, float value) => m_Values[name] = value;

        public void TransitionTo(float timeToReach)
        {
            m_From = m_Values.Keys.ToDictionary(k => k, k => audioMixer.GetFloat(k, out float v) ? v : m_Values[k]);
            m_Start = Time.unscaledTime;
            m_Duration = timeToReach;
            s_Blending.RemoveAll(s => s.audioMixer == audioMixer);
            s_Blending.Add(this);
            Blend();
        }

        void Blend()
        {
            float t = m_Duration <= 0f ? 1f : Mathf.Clamp01((Time.unscaledTime - m_Start) / m_Duration);
            foreach (var p in m_Values) audioMixer.SetFloat(p.Key, Mathf.Lerp(m_From[p.Key], p.Value, t));
            if (t >= 1f) s_Blending.Remove(this);
        }
    }
}
