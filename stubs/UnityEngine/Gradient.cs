// Stand-in for UnityEngine's Gradient, GradientColorKey and GradientAlphaKey (the engine is not available here).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable, JsonObject(MemberSerialization.Fields)]
    public class Gradient
    {
        /// <summary>
        /// These are plain arrays shared by reference, so changing an element changes the gradient;
        /// Unity's colorKeys and alphaKeys properties return copies and must be reassigned.
        /// </summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                Span(colorKeys.Length, i => colorKeys[i].time, time, out int lo, out int hi, out float f);
                c = Color.LerpUnclamped(colorKeys[lo].color, colorKeys[hi].color, f);
            }
            c.a = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                Span(alphaKeys.Length, i => alphaKeys[i].time, time, out int lo, out int hi, out float f);
                c.a = Mathf.LerpUnclamped(alphaKeys[lo].alpha, alphaKeys[hi].alpha, f);
            }
            return c;
        }

        static void Span(int count, Func<int, float> timeOf, float t, out int lo, out int hi, out float f)
        {
            lo = -1; hi = -1;
            int first = 0, last = 0;
            for (int i = 0; i < count; i++)
            {
                float ti = timeOf(i);
                if (ti < timeOf(first)) first = i;
                if (ti > timeOf(last)) last = i;
                if (ti <= t && (lo < 0 || ti > timeOf(lo))) lo = i;
                if (ti >= t && (hi < 0 || ti < timeOf(hi))) hi = i;
            }
            if (lo < 0) lo = first;
            if (hi < 0) hi = last;
            float t0 = timeOf(lo), t1 = timeOf(hi);
            f = t1 > t0 ? (t - t0) / (t1 - t0) : 0f;
        }
    }
}
