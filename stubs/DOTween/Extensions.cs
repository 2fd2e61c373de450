// Stand-in for DOTween's extension methods: tween control (TweenExtensions), settings and sequence building
// (TweenSettingsExtensions), and the shortcuts this project calls (DOKill; DOTweenModuleUI's DOFade, DOColor,
// DOAnchorPos/X/Y).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.isComplete) t.isPlaying = true;
            return t;
        }

        public static bool IsPlaying(this Tween t) => t.active && t.isPlaying;

        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenCompletion(t);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween's setters return a null or killed tween unchanged, but this stub sets the ease
        /// with no such check, so a null tween throws here.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.easeType = ease;
            t.easeOvershootOrAmplitude = overshoot;
            return t;
        }

        /// <summary>Loops (-1 for infinite); has no effect once the tween has started, as in DOTween.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t.elapsed <= 0 && !t.isSequenced) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// DOTween's Append skips a null tween, an inactive one or one already in a sequence, but
        /// this stub inserts whatever tween it is given.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        /// <summary>Inserts at the position of the last tween added with Append or Join.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.lastInsert, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(s.duration, callback);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.LerpUnclamped);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Make(target, () => target.color.a, v =>
            {
                var c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration, Mathf.LerpUnclamped);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Make(target, () => target.color, v => target.color = v, endValue, duration, (a, b, k) =>
                new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                Vector2.LerpUnclamped);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Make(target, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration,
                Mathf.LerpUnclamped);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Make(target, () => target.anchoredPosition.y,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration,
                Mathf.LerpUnclamped);

        private static Tweener Make<T>(object target, System.Func<T> getter, System.Action<T> setter, T endValue,
            float duration, System.Func<T, T, float, T> lerp) =>
            DOTween.Register(new ValueTweener<T>(target, getter, setter, endValue, duration, lerp));
    }
}
