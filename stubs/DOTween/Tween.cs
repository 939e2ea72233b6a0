// Stand-in for DOTween's core (DG.Tweening): Tween, Tweener, Sequence, Ease and the loop that advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Only the curves the game names, plus OutQuad, DOTween's default ease.</summary>
    public enum Ease { Unset = 0, Linear = 1, InSine = 2, OutQuad = 6, OutQuint = 15 }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal bool isIndependentUpdate;
        internal float delay;
        internal bool active = true;
        internal bool isSequenced;
        internal Ease ease = Ease.OutQuad;
        float elapsed;

        internal abstract float Duration { get; }

        /// <summary>Moves the tween to local time t (0..Duration); false when its target is gone.</summary>
        internal abstract bool Apply(float t);

        /// <summary>Advances a tween that is not nested in a sequence; called by the runner.</summary>
        internal void Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            float t = elapsed - delay;
            if (!Apply(Math.Min(t, Duration))) { active = false; return; }
            if (active && t >= Duration) Complete();
        }

        internal void Complete()
        {
            active = false;
            TweenRunner.SafeInvoke(onComplete);
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutQuint: { float q = p - 1; return q * q * q * q * q + 1; }
                default: return -p * (p - 2); // OutQuad
            }
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>Tweens one value from where it is when the tween first runs to an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        readonly float duration;
        T startValue;
        bool started;

        internal ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter;
            this.endValue = endValue; this.duration = duration; this.lerp = lerp;
            TweenRunner.Add(this);
        }

        internal override float Duration => duration;

        internal override bool Apply(float t)
        {
            if (target == null) return false; // destroyed target (Unity's fake null): DOTween's safe mode kills the tween
            if (!started) { startValue = getter(); started = true; }
            float p = duration <= 0 ? 1 : Math.Min(t / duration, 1);
            setter(lerp(startValue, endValue, Evaluate(ease, p)));
            return true;
        }
    }

    /// <summary>A timeline of tweens and callbacks, advanced as one tween.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { public float start; public Tween tween; public TweenCallback callback; public bool done; }
        readonly List<Item> items = new List<Item>();
        float duration;

        internal Sequence() { ease = Ease.Linear; TweenRunner.Add(this); }

        internal override float Duration => duration;

        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.isSequenced = true;
            items.Add(new Item { start = duration, tween = t });
            duration += t.delay + t.Duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { start = duration, callback = callback });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override bool Apply(float t)
        {
            foreach (var item in items)
            {
                if (!active || t < item.start) break;
                if (item.done) continue;
                if (item.callback != null)
                {
                    item.done = true;
                    TweenRunner.SafeInvoke(item.callback);
                    continue;
                }
                float local = t - item.start - item.tween.delay;
                if (local < 0) continue;
                float d = item.tween.Duration;
                // A nested tween whose target is gone is skipped; the sequence goes on
                // (DOTween's default NestedTweenFailureBehaviour.TryToKeepSequenceAlive).
                if (!item.tween.Apply(Math.Min(local, d)) || local >= d)
                {
                    item.done = true;
                    if (local >= d && item.tween.active) item.tween.Complete();
                }
            }
            return true;
        }
    }

    /// <summary>Hidden object whose Update advances every live tween, as DOTween's own component does.</summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        static readonly List<Tween> live = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                if ((object)instance != null) live.Clear(); // the old runner was destroyed with its world
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<TweenRunner>();
                DontDestroyOnLoad(go);
            }
            live.Add(t);
        }

        internal static void SafeInvoke(TweenCallback callback)
        {
            if (callback == null) return;
            // Like DOTween's safe mode: an error inside a tween callback is logged, not thrown;
            // it is recorded with the engine loop's exceptions so that it shows.
            try { callback(); }
            catch (Exception e) { EngineLoop.Exceptions.Add(e); Debug.LogWarning("DOTween: an error inside a tween callback was silently taken care of: " + e); }
        }

        private void Update()
        {
            float dt = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (var t in live.ToArray())
                if (t.active && !t.isSequenced) t.Advance(t.isIndependentUpdate ? unscaled : dt);
            live.RemoveAll(t => !t.active || t.isSequenced);
        }
    }
}
