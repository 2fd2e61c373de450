// Stand-in for DOTween's core: DOTween, Tween, Tweener, Sequence and Ease. Tweens advance with the frame
// loop (EngineLoop.onUpdate, scaled time), reach their exact end value after their duration (loops
// included), then run OnComplete and are killed; a Sequence plays its children and callbacks on its own
// timeline; Kill stops a tween where it is (Kill(true) completes it first). A tween whose target object
// was destroyed is killed, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    /// <summary>The eases this project uses (OutQuad is DOTween's default).</summary>
    public enum Ease
    {
        Linear = 1,
        OutQuad,
        OutCubic,
        InBack,
        OutBack
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_tweens = new();
        private static int s_lastFrame;

        public static Sequence Sequence() => Register(new Sequence());

        /// <summary>Kills every running tween with this target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in s_tweens.ToArray())
            {
                if (!t.active || !Equals(t.target, targetOrId)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        internal static T Register<T>(T t) where T : Tween
        {
            // A frame count that went back means EngineLoop.Reset: drop the old world's tweens.
            if (Time.frameCount < s_lastFrame) s_tweens.Clear();
            s_lastFrame = Time.frameCount;
            s_tweens.Add(t);
            EngineLoop.onUpdate -= Update;
            EngineLoop.onUpdate += Update;
            return t;
        }

        internal static void Remove(Tween t) => s_tweens.Remove(t);

        private static void Update()
        {
            s_lastFrame = Time.frameCount;
            foreach (var t in s_tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.isSequenced) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                t.Goto(t.elapsed + Time.deltaTime);
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back once after the delay.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback) => DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
    }

    public abstract class Tween
    {
        internal object target;
        internal TweenCallback onComplete;

        internal float duration;
        internal int loops = 1;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isSequenced;
        internal bool isComplete;
        internal float elapsed;
        private bool m_StartupDone;

        internal float fullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Captures start values the first time the tween plays.</summary>
        internal virtual void Startup() { }

        /// <summary>Moves the tween to the given time on its timeline (loops included).</summary>
        internal void Goto(float to)
        {
            if (!active) return;
            if (!m_StartupDone)
            {
                m_StartupDone = true;
                Startup();
            }
            if (duration <= 0 && loops < 0) loops = 1;
            bool done = to >= fullDuration - 1e-5f;
            if (done) to = fullDuration;
            float from = elapsed;
            elapsed = to;
            ApplyRange(from, to, done);
            if (!done || !active) return;
            isComplete = true;
            isPlaying = false;
            onComplete?.Invoke();
            if (!isSequenced) Kill();
        }

        /// <summary>Applies the tween between two timeline times; done means the end was reached.</summary>
        internal abstract void ApplyRange(float from, float to, bool done);

        /// <summary>Back to the start of the timeline, start values applied.</summary>
        internal virtual void Rewind()
        {
            elapsed = 0;
            isComplete = false;
        }

        internal float Eased(float loopTime) =>
            EaseManager.Evaluate(easeType, null, loopTime, duration, easeOvershootOrAmplitude, 0);

        internal void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !isComplete && loops >= 0) Goto(fullDuration);
            active = false;
            isPlaying = false;
            OnKill();
            DOTween.Remove(this);
        }

        internal virtual void OnKill() { }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweens one value from its value at start-up to an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> m_Getter;
        private readonly Action<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly T m_EndValue;
        private T m_StartValue;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Lerp = lerp;
            this.duration = duration;
        }

        internal override void Startup() => m_StartValue = m_Getter();

        internal override void ApplyRange(float from, float to, bool done)
        {
            if (done || duration <= 0)
            {
                Set(m_EndValue);
                return;
            }
            float loopTime = to % duration;
            Set(m_Lerp(m_StartValue, m_EndValue, Eased(loopTime)));
        }

        internal override void Rewind()
        {
            base.Rewind();
            Set(m_StartValue);
        }

        private void Set(T value)
        {
            if (target is UnityEngine.Object o && o == null) return;
            m_Setter(value);
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> m_Items = new();
        private float m_LastInsert;
        private int m_Loop;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void Insert(float atPosition, Tween t)
        {
            t.isSequenced = true;
            t.isPlaying = false;
            if (t.loops < 0) t.loops = 1;
            DOTween.Remove(t);
            m_Items.Add(new Item { start = atPosition, tween = t });
            m_LastInsert = atPosition;
            duration = Math.Max(duration, atPosition + t.fullDuration);
        }

        internal void InsertCallback(float atPosition, TweenCallback callback)
        {
            m_Items.Add(new Item { start = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
        }

        internal float lastInsert => m_LastInsert;

        internal void AddInterval(float interval) => duration += interval;

        internal override void ApplyRange(float from, float to, bool done)
        {
            if (duration <= 0)
            {
                Run(0);
                return;
            }
            int toLoop = done ? Math.Max(loops, 1) - 1 : (int)(to / duration);
            float toTime = done ? duration : to - toLoop * duration;
            if (toLoop > m_Loop)
            {
                Run(duration);
                if (!active) return;
                RewindItems();
                m_Loop = toLoop;
            }
            Run(toTime);
        }

        private void Run(float time)
        {
            foreach (var item in m_Items.OrderBy(i => i.start))
            {
                if (!active || item.start > time + 1e-5f) return;
                if (item.callback != null)
                {
                    if (item.fired) continue;
                    item.fired = true;
                    item.callback();
                }
                else if (!item.tween.isComplete)
                    item.tween.Goto(Math.Min(time - item.start, item.tween.fullDuration));
            }
        }

        // Later children first, so the earliest child's start value is the one that stays.
        private void RewindItems()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                m_Items[i].fired = false;
                if (m_Items[i].tween is { } t && (t.elapsed > 0 || t.isComplete)) t.Rewind();
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            RewindItems();
            m_Loop = 0;
        }

        internal override void OnKill()
        {
            foreach (var item in m_Items)
                if (item.tween != null) item.tween.active = false;
        }
    }

    /// <summary>A coroutine yielding this waits until the tween completes or is killed.</summary>
    internal sealed class TweenCompletion : YieldInstruction
    {
        private readonly Tween m_Tween;
        public TweenCompletion(Tween t) => m_Tween = t;
        internal override bool keepWaiting => m_Tween.active && !m_Tween.isComplete;
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>Eased progress (0 to 1, overshooting for Back eases) at a time within a duration.</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration,
            float overshootOrAmplitude, float period)
        {
            if (customEase != null) return customEase(time, duration, overshootOrAmplitude, period);
            if (duration <= 0) return 1f;
            float t = Mathf.Clamp01(time / duration);
            float s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
