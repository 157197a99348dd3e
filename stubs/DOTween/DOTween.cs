// Stand-in for DOTween (DG.Tweening; the asset is not available here): float tweens advanced in the frame by deltaTime (unscaled when DOTween.defaultTimeScaleIndependent was set at creation), eases by their formulas, loops and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's Flash, InFlash, OutFlash and InOutFlash eases are not in this stub's enum.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        public static bool defaultTimeScaleIndependent;

        static DOTween()
        {
            Engine.OnTweens(Update);
            Engine.OnReset(() => { s_Tweens.Clear(); defaultTimeScaleIndependent = false; });
        }

        internal static void Add(Tween t) => s_Tweens.Add(t);

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (var t in s_Tweens) if (t.m_Active && ReferenceEquals(t.m_Target, target)) { t.m_Active = false; n++; }
            return n;
        }

        static void Update()
        {
            foreach (var t in s_Tweens.ToArray()) if (t.m_Active) t.Step(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            s_Tweens.RemoveAll(t => !t.m_Active);
        }
    }

    public abstract class Tween
    {
        internal object m_Target;
        internal bool m_Active = true, m_Unscaled = DOTween.defaultTimeScaleIndependent;
        internal float m_Duration, m_Position;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        bool m_Started;

        protected Tween() => DOTween.Add(this);

        protected abstract void Startup();
        protected abstract void Apply(int loop, float eased);

        internal void Step(float dt)
        {
            // A tween whose target was destroyed is killed, as DOTween's safe mode does.
            if (m_Target is UnityEngine.Object o && !o) { m_Active = false; return; }
            if (!m_Started) { m_Started = true; Startup(); }
            m_Position += dt;
            bool done = m_Duration <= 0f || (m_Loops >= 0 && m_Position >= m_Duration * m_Loops);
            int loop = done ? Math.Max(m_Loops, 1) - 1 : (int)(m_Position / m_Duration);
            float t = done ? 1f : (m_Position - loop * m_Duration) / m_Duration;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            Apply(loop, Eases.Evaluate(m_Ease, t));
            if (!done) return;
            m_Active = false;
            m_OnComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<float> m_Getter;
        readonly Action<float> m_Setter;
        readonly float m_End;
        float m_Start;

        internal Tweener(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            m_Target = target; m_Getter = getter; m_Setter = setter; m_End = endValue; m_Duration = duration;
        }

        protected override void Startup() => m_Start = m_Getter();

        protected override void Apply(int loop, float eased)
        {
            float change = m_End - m_Start;
            float from = m_LoopType == LoopType.Incremental ? m_Start + change * loop : m_Start;
            m_Setter(from + change * eased);
        }
    }

    static class Eases
    {
        // Enum values from InSine on come in threes (In, Out, InOut) per curve family.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            int family = ((int)ease - 2) / 3, mode = ((int)ease - 2) % 3;
            if (mode == 0) return In(family, t);
            if (mode == 1) return 1f - In(family, 1f - t);
            return t < 0.5f ? In(family, t * 2f) / 2f : 1f - In(family, 2f - t * 2f) / 2f;
        }

        static float In(int family, float t) => family switch
        {
            0 => 1f - Mathf.Cos(t * Mathf.PI / 2f),
            <= 4 => Mathf.Pow(t, family + 1),
            5 => t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f)),
            6 => 1f - Mathf.Sqrt(1f - t * t),
            7 => t == 0f || t == 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f),
            8 => t * t * (2.70158f * t - 1.70158f),
            _ => 1f - OutBounce(1f - t),
        };

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        /// <summary>
        /// DOTween clamps the end volume of an AudioSource fade to the range 0 to 1. This stub
        /// passes endValue on unchanged.
        /// </summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            new Tweener(target, () => target.volume, v => target.volume = v, endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            new Tweener(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, () => target.localPosition.y, v =>
            {
                var p = target.localPosition;
                p.y = snapping ? Mathf.Round(v) : v;
                target.localPosition = p;
            }, endValue, duration);

        /// <summary>
        /// The complete argument is ignored. Given true, DOTween first completes each tween,
        /// jumping it to its end value, and then kills it. This stub only kills, so the value stays
        /// where the tween left it.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_Loops = loops == 0 ? 1 : loops; t.m_LoopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
    }
}
