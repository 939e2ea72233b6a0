// Stand-in for Unity's coroutine scheduler and yield instructions: Coroutine, YieldInstruction,
// WaitForSeconds(Realtime), WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction,
// WaitUntil/WaitWhile and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done, m_stopped;
        internal object m_wait;
        internal Coroutines.Phase m_phase;
        internal int m_resumeFrame;
        internal double m_until;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_WaitUntilTime = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0) m_WaitUntilTime = Time.s_unscaledTime + waitTime;
                bool wait = Time.s_unscaledTime < m_WaitUntilTime - 1e-6;
                if (!wait) m_WaitUntilTime = -1;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntilTime = -1; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        internal float m_progress;
        internal bool m_allowSceneActivation = true;
        Action<AsyncOperation> m_completed;
        public bool isDone { get { if (!m_done) Poll(); return m_done; } }
        public float progress { get { return m_done ? 1f : m_progress; } }
        /// <summary>
        /// Priority is only stored in this stub and has no effect on when an operation completes,
        /// whereas in Unity it orders pending asynchronous operations.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get { return m_allowSceneActivation; } set { m_allowSceneActivation = value; } }
        public event Action<AsyncOperation> completed
        {
            add { if (m_done) value(this); else m_completed += value; }
            remove { m_completed -= value; }
        }
        /// <summary>
        /// The base Poll does nothing, so an AsyncOperation created directly only finishes when
        /// Complete is called; in Unity the engine itself advances the operation.
        /// </summary>
        internal virtual void Poll() { }
        internal void Complete()
        {
            if (m_done) return;
            m_done = true; m_progress = 1f;
            var c = m_completed; m_completed = null;
            c?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, FixedUpdate, EndOfFrame }
        static readonly List<Coroutine> s_all = new List<Coroutine>();
        static int s_fixedSteps;
        static bool s_inEndOfFrame;

        internal static void ResetAll() { s_all.Clear(); s_fixedSteps = 0; s_inEndOfFrame = false; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            owner.m_coroutines.Add(co);
            s_all.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in owner.m_coroutines.Where(which).ToList())
            {
                co.m_stopped = true;
                owner.m_coroutines.Remove(co);
                s_all.Remove(co);
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_owner.m_coroutines.Remove(co);
            s_all.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.m_routine.MoveNext(); }
            catch (Exception e) { EngineLoop.Exceptions.Add(e); Debug.LogException(e); Finish(co); return; }
            if (!more || co.m_stopped) { if (!co.m_stopped) Finish(co); return; }
            SetWait(co, co.m_routine.Current);
        }

        static void SetWait(Coroutine co, object y)
        {
            int frame = Time.frameCount;
            co.m_wait = y; co.m_phase = Phase.Update; co.m_resumeFrame = frame + 1;
            switch (y)
            {
                case WaitForSeconds w: co.m_until = Time.s_time + w.m_Seconds; break;
                case WaitForEndOfFrame _:
                    co.m_phase = Phase.EndOfFrame;
                    co.m_resumeFrame = Engine.s_inFrame && !s_inEndOfFrame ? frame : frame + 1;
                    break;
                case WaitForFixedUpdate _: co.m_phase = Phase.FixedUpdate; co.m_until = s_fixedSteps; break;
                case CustomYieldInstruction _: break;
                case IEnumerator e:
                    var child = Start(co.m_owner, e, null);
                    co.m_wait = child;
                    break;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_wait)
            {
                case WaitForSeconds _: return Time.s_time >= co.m_until - 1e-6;
                case WaitForFixedUpdate _: return s_fixedSteps > co.m_until;
                case Coroutine c: return c.m_done;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Resume(Phase phase)
        {
            if (phase == Phase.FixedUpdate) s_fixedSteps++;
            s_inEndOfFrame = phase == Phase.EndOfFrame;
            try
            {
                foreach (var co in s_all.ToList())
                {
                    if (co.m_done || co.m_stopped) continue;
                    if (co.m_owner.m_destroyed) { co.m_stopped = true; s_all.Remove(co); continue; }
                    if (co.m_phase != phase || Time.frameCount < co.m_resumeFrame) continue;
                    if (!Ready(co)) continue;
                    Advance(co);
                }
            }
            finally { s_inEndOfFrame = false; }
        }
    }
}
