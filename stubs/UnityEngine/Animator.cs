// Stand-in for UnityEngine's Animator (the engine is not available here): no clips; it keeps its parameters and the state last played, and sends OnAnimatorMove after Update. stateTags (state name to tag) is the host's part.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name, m_Tag;
        public bool IsName(string name) => m_Name == name;
        public bool IsTag(string tag) => m_Tag == tag;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
        public readonly Dictionary<string, string> stateTags = new Dictionary<string, string>();

        static Animator()
        {
            Engine.OnTweens(() =>
            {
                foreach (var a in Engine.s_Components.OfType<Animator>().ToArray())
                    if (a.IsAlive && a.isActiveAndEnabled)
                        foreach (var c in a.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                            if (c.isActiveAndEnabled && !c.m_Destroyed) Engine.Call(c, "OnAnimatorMove");
            });
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char ch in name) h = (h ^ ch) * 16777619;
                return h;
            }
        }

        public Vector3 rootPosition => transform.position;

        public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : null;

        /// <summary>
        /// Only records the name for that layer; normalizedTime is ignored, and layer -1, which
        /// Unity takes as the first layer holding the state, is kept as its own key.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => m_States[layer] = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            m_States.TryGetValue(layerIndex, out var state);
            return new AnimatorStateInfo { m_Name = state, m_Tag = state != null && stateTags.TryGetValue(state, out var tag) ? tag : null };
        }

        T Get<T>(int id) => m_Parameters.TryGetValue(id, out var v) && v is T t ? t : default;

        public bool GetBool(int id) => Get<bool>(id);
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public void SetBool(int id, bool value) => m_Parameters[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public float GetFloat(int id) => Get<float>(id);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public void SetFloat(int id, float value) => m_Parameters[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, dampTime <= 0f ? value : Mathf.Lerp(GetFloat(id), value, deltaTime / dampTime));
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(StringToHash(name), value, dampTime, deltaTime);
        public int GetInteger(int id) => Get<int>(id);
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public void SetInteger(int id, int value) => m_Parameters[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        /// <summary>
        /// Stays true until set again; no transitions consume it as Unity's do.
        /// </summary>
        public void SetTrigger(int id) => m_Parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
    }
}
