// Stand-in for UnityEngine's AnimationCurve and Keyframe (the engine is not available here).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable, JsonObject(MemberSerialization.Fields)]
    public class AnimationCurve
    {
        /// <summary>
        /// Writing an element changes the curve here; Unity's keys returns a copy that must be
        /// assigned back.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public int length => keys.Length;

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < keys.Length && keys[index].time < key.time) index++;
            if (index < keys.Length && keys[index].time == key.time) return -1;
            var list = new System.Collections.Generic.List<Keyframe>(keys);
            list.Insert(index, key);
            keys = list.ToArray();
            return index;
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            int lo = -1, hi = -1, first = 0, last = 0;
            for (int i = 0; i < keys.Length; i++)
            {
                float ti = keys[i].time;
                if (ti < keys[first].time) first = i;
                if (ti > keys[last].time) last = i;
                if (ti <= time && (lo < 0 || ti > keys[lo].time)) lo = i;
                if (ti > time && (hi < 0 || ti < keys[hi].time)) hi = i;
            }
            // Outside the keys it holds the end values; there are no wrap modes, which in Unity
            // can also loop the curve.
            if (lo < 0) return keys[first].value;
            if (hi < 0) return keys[last].value;
            Keyframe k0 = keys[lo], k1 = keys[hi];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }
    }
}
