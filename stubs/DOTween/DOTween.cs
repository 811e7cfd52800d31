// Stand-in for DOTween (DG.Tweening): tweens advanced on the engine's frames by a hidden runner
// object with scaled time, the eases the scripts use, OnComplete, DOKill and the shortcuts called.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Only these eight eases exist here, and their numbers differ from DOTween's Ease, which also
    /// holds the In, InOut, Back, Elastic and Bounce kinds.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad, OutCubic, OutQuart, OutQuint, OutExpo, OutCirc }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin;
        Action<float> apply;

        /// <summary>Advances by dt (start value taken on the first step); true when the tween has ended.</summary>
        internal bool Step(float dt)
        {
            if (apply == null) apply = begin();
            elapsed += dt;
            float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            apply(Evaluate(t));
            return t >= 1f;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                default: return 1f - (float)Math.Pow(1 - t, 2 + (ease - Ease.OutQuad));
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        static DOTween()
        {
            // DOTween has no such hook. Here every running tween is dropped on reset, and the next
            // Play makes a new runner object.
            Engine.resetHooks.Add(() => { tweens.Clear(); runner = null; });
        }

        /// <summary>Turns through the Euler angles from the current rotation to endValue.</summary>
        public static Tweener To(Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration) =>
            Play(null, duration, () => { var from = getter().eulerAngles; return f => setter(Quaternion.Euler(from + (endValue - from) * f)); });

        internal static Tweener Play(object target, float duration, Func<Action<float>> begin)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
                Object.DontDestroyOnLoad(runner);
            }
            var tween = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener Play(object target, float duration, Func<float> get, Action<float> set, float end) =>
            Play(target, duration, () => { float from = get(); return f => set(from + (end - from) * f); });

        internal static int Kill(object target) => tweens.RemoveAll(t => t.target == target);

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target is Object o && !o) { tweens.Remove(t); continue; }
                try
                {
                    if (!t.Step(dt)) continue;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    tweens.Remove(t);
                    Debug.LogException(e);
                }
            }
        }

        class TweenRunner : MonoBehaviour
        {
            void Update() => DOTween.Update(Time.deltaTime);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Play(target, duration, () => target.alpha, v => target.alpha = v, endValue);

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            DOTween.Play(target, duration, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.Play(target, duration, () => target.volume, v => target.volume = v, endValue);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            DOTween.Play(target, duration, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOTween.Play(target, duration, () => { var from = target.localScale; return f => target.localScale = from + (Vector3.one * endValue - from) * f; });

        /// <summary>
        /// This works only on Component targets; DOTween also offers DOKill on other targets, such
        /// as materials.
        /// </summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
