// Replacement for the DOTween tween library (DG.Tweening): a small working tween engine, ticked by
// Host every frame, with the eases and shortcuts the scripts call. A tween whose target object was
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InSine, InCubic, OutCubic, OutBounce }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal bool unscaled, killed;
        internal Ease ease;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onUpdate, onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        /// <summary>New tweens run on unscaled time while this is set.</summary>
        public static bool defaultTimeScaleIndependent;
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Init() { }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, Mathf.Lerp);
        }

        /// <summary>The start value is read when the tween starts, after its delay.</summary>
        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tweener { target = target, duration = duration, unscaled = defaultTimeScaleIndependent };
            t.begin = () =>
            {
                T from = getter();
                t.apply = k => setter(lerp(from, endValue, k));
            };
            tweens.Add(t);
            return t;
        }

        internal static void Kill(object target)
        {
            foreach (Tween t in tweens) if (t.target == target) t.killed = true;
        }

        internal static void Step()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.target is UnityEngine.Object o && !o)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (t.elapsed >= t.delay && !Host.Run(() => Advance(t))) tweens.Remove(t);
            }
        }

        static void Advance(Tween t)
        {
            if (t.apply == null) t.begin();
            float k = t.duration <= 0 ? 1 : Mathf.Clamp01((t.elapsed - t.delay) / t.duration);
            t.apply(Evaluate(t.ease, k));
            if (t.onUpdate != null) t.onUpdate();
            if (k < 1) return;
            tweens.Remove(t);
            if (t.onComplete != null) t.onComplete();
        }

        static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(k * Math.PI / 2);
                case Ease.InCubic: return k * k * k;
                case Ease.OutCubic: return 1 - (1 - k) * (1 - k) * (1 - k);
                case Ease.OutBounce:
                    if (k < 1 / 2.75f) return 7.5625f * k * k;
                    if (k < 2 / 2.75f) return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
                    if (k < 2.5f / 2.75f) return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
                    return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
                default: return 1 - (1 - k) * (1 - k);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Lerp);
        }

        public static Tweener DOFloat(this Material m, float endValue, string property, float duration)
        {
            return DOTween.Make(m, () => m.GetFloat(property), v => m.SetFloat(property, v), endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.Make(g, () => g.alpha, v => g.alpha = v, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOFade(this AudioSource s, float endValue, float duration)
        {
            return DOTween.Make(s, () => s.volume, v => s.volume = v, endValue, duration, Mathf.Lerp);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.Make(g, () => g.color.a, v => g.color.a = v, endValue, duration, Mathf.Lerp);
        }

        public static void DOKill(this UnityEngine.Object target) { DOTween.Kill(target); }
    }
}
