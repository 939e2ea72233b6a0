// Stand-in for DOTween's entry points and extension methods (DOTween, DOVirtual, shortcuts, settings, DOTweenModuleUI).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds; by default on unscaled time, as DOTween does.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnComplete(callback).SetUpdate(ignoreTimeScale);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete true it first jumps to its end and fires OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) { t.Apply(t.Duration); t.Complete(); }
            t.active = false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration,
                (a, b, p) => new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a,
                a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, snapping ? (float)System.Math.Round(y) : y), endValue, duration, Lerp);
        }

        static float Lerp(float a, float b, float p) => a + (b - a) * p;
    }
}
