// Stand-in for Unity's player loop: EngineLoop.Step() advances one frame by a fixed delta time and runs
// Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines and the queued Destroy calls,
// in Unity's order. Tests and the player both step it. Also Time, Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Unscaled length of one frame, in seconds.</summary>
        public const float FrameTime = 0.02f;

        private static readonly List<MonoBehaviour> s_behaviours = new();
        private static readonly List<Coroutine> s_coroutines = new();
        private static readonly List<Scheduled> s_scheduled = new();
        private static readonly List<Object> s_destroyQueue = new();

        /// <summary>Raised at the start of each frame, before Start and Update (the input stand-in hooks here).</summary>
        public static event Action onBeforeUpdate;
        /// <summary>Raised after the Update messages of each frame (DOTween and other libraries hook here).</summary>
        public static event Action onUpdate;
        public static event Action onLateUpdate;
        /// <summary>Raised at the end of each frame, after destruction and scene loads.</summary>
        public static event Action onEndOfFrame;

        private sealed class Scheduled
        {
            public float due;
            public bool unscaled;
            public Action action;
            public MonoBehaviour owner;
            public string name;
        }

        public static void Step()
        {
            // Each frame adds the fixed FrameTime of 0.02 s to the clocks, where Unity measures
            // the real length of the frame; this loop also sends no FixedUpdate, which Unity calls
            // on its own fixed timestep.
            Time.Advance(FrameTime);
            Guard(onBeforeUpdate);
            foreach (var mb in s_behaviours.ToArray())
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            foreach (var mb in s_behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update");
            Guard(onUpdate);
            RunScheduled();
            ResumeCoroutines(Wait.Frame);
            foreach (var mb in s_behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate");
            Guard(onLateUpdate);
            ResumeCoroutines(Wait.EndOfFrame);
            FlushDestroyQueue();
            Guard(onEndOfFrame);
            FlushDestroyQueue();
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Steps frames until the given unscaled time has passed.</summary>
        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2;
            while (Time.unscaledTime < end) Step();
        }

        private static void Guard(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Register(MonoBehaviour mb) => s_behaviours.Add(mb);

        internal static void Unregister(MonoBehaviour mb)
        {
            s_behaviours.Remove(mb);
            StopCoroutines(mb);
            CancelInvoke(mb, null);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        private static void FlushDestroyQueue()
        {
            while (s_destroyQueue.Count > 0)
            {
                var batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (var obj in batch) Object.DestroyImmediate(obj);
            }
        }

        internal static void Schedule(float delay, bool unscaled, Action action, MonoBehaviour owner = null, string name = null)
        {
            s_scheduled.Add(new Scheduled
            {
                due = (unscaled ? Time.unscaledTime : Time.time) + delay,
                unscaled = unscaled,
                action = action,
                owner = owner,
                name = name
            });
        }

        private static void RunScheduled()
        {
            foreach (var s in s_scheduled.ToArray())
            {
                if ((s.unscaled ? Time.unscaledTime : Time.time) + 1e-5f < s.due) continue;
                if (!s_scheduled.Remove(s)) continue;
                try { s.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            s_scheduled.RemoveAll(s => s.owner == (object)owner && (name == null || s.name == name));

        // ---- coroutines ----

        internal enum Wait { Frame, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            s_coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_coroutines.Where(c => c.owner == (object)owner).ToArray()) StopCoroutine(c);
        }

        private static void ResumeCoroutines(Wait phase)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.done || c.phase != phase || c.startFrame == Time.frameCount && phase == Wait.Frame) continue;
                if (!c.Ready()) continue;
                Advance(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            c.startFrame = Time.frameCount;
            c.phase = Wait.Frame;
            c.waitUntil = null;
            try
            {
                while (c.stack.Count > 0 && !c.done)
                {
                    var top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                    switch (top.Current)
                    {
                        case null:
                            return;
                        case WaitForEndOfFrame:
                            c.phase = Wait.EndOfFrame;
                            return;
                        case WaitForSeconds w:
                            float due = Time.time + w.seconds;
                            c.waitUntil = () => Time.time + 1e-5f >= due;
                            return;
                        case Coroutine other:
                            c.waitUntil = () => other.done;
                            return;
                        case YieldInstruction y:
                            c.waitUntil = () => !y.keepWaiting;
                            return;
                        case IEnumerator nested:
                            c.stack.Push(nested);
                            continue;
                        default:
                            return;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.done = true;
            s_coroutines.Remove(c);
        }

        /// <summary>Destroys every object and clears the loop, so a test can start the program afresh.</summary>
        public static void Reset()
        {
            GameObject.DestroyAll(false);
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_scheduled.Clear();
            s_destroyQueue.Clear();
            onBeforeUpdate = null;
            onUpdate = null;
            onLateUpdate = null;
            onEndOfFrame = null;
            Time.Reset();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// This is the sum of the stepped frame times, so it stands still between steps, unlike
        /// Unity, where it is wall-clock time since the player started.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
        /// <summary>Stand-in hook: a coroutine that yields this waits while it is true.</summary>
        internal virtual bool keepWaiting => false;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done;
        internal int startFrame;
        internal EngineLoop.Wait phase;
        internal Func<bool> waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready() => waitUntil == null || waitUntil();

        internal override bool keepWaiting => !done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            // The end is fixed when the object is made, and a later change to waitTime has no
            // effect, unlike Unity, which sets the end from waitTime at the first keepWaiting
            // check.
            _until = Time.unscaledTime + time;
        }
        public override bool keepWaiting => Time.unscaledTime + 1e-5f < _until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) => _predicate = predicate;
        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) => _predicate = predicate;
        public override bool keepWaiting => _predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Handlers added after Complete are never called in this stub, unlike Unity, which calls a
        /// handler added to an already finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }

        internal override bool keepWaiting => !isDone;
    }
}
