// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and the UnityEvent family (runtime listeners).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_calls = new List<Delegate>();
        internal void Add(Delegate d) { if (d != null) m_calls.Add(d); }
        internal void Remove(Delegate d)
        {
            // removes every registration of that delegate (same target and method), as Unity does
            m_calls.RemoveAll(x => x.Equals(d));
        }
        internal Delegate[] Snapshot() { return m_calls.ToArray(); }
        public void RemoveAllListeners() { m_calls.Clear(); }
        /// <summary>
        /// Always 0 in this stub, which keeps no persistent listeners; in Unity it counts the
        /// listeners set up in the Inspector, and Invoke calls those too.
        /// </summary>
        public int GetPersistentEventCount() { return 0; }
        public string GetPersistentMethodName(int index) { return ""; }
        public Object GetPersistentTarget(int index) { return null; }
        /// <summary>
        /// Empty in this stub; in Unity it sets when that persistent listener gets called.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        /// <summary>
        /// This stub makes one GetMethod call, which finds only public methods with exactly those
        /// parameter types; Unity also finds non-public ones.
        /// </summary>
        public static MethodInfo GetValidMethodInfo(object obj, string functionName, Type[] argumentTypes) { return obj?.GetType().GetMethod(functionName, argumentTypes); }
        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Snapshot()) d(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in Snapshot()) d(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> d in Snapshot()) d(arg0, arg1, arg2); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (UnityAction<T0, T1, T2, T3> d in Snapshot()) d(arg0, arg1, arg2, arg3); }
    }
}
