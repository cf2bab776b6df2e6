// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Persistent (inspector) listeners are serialized, so Instantiate copies them and points a
    /// target inside the copied hierarchy at its copy; runtime listeners are not copied.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        private class PersistentCall
        {
            [SerializeField] public Delegate call;
        }

        [SerializeField] private List<PersistentCall> persistentCalls = new();
        [NonSerialized] private List<Delegate> runtimeCalls = new();

        public int GetPersistentEventCount() => persistentCalls.Count;

        internal void AddPersistent(Delegate call) => persistentCalls.Add(new PersistentCall { call = call });

        protected void AddCall(Delegate call) => runtimeCalls.Add(call);

        /// <summary>
        /// Persistent listeners run first, then runtime ones, from a snapshot taken before the
        /// first call; a listener whose target object was destroyed is skipped. A persistent
        /// listener may take no argument, as an inspector listener may.
        /// </summary>
        protected void InvokeCalls(object[] args)
        {
            var calls = new List<Delegate>();
            foreach (var p in persistentCalls)
                calls.Add(p.call);
            calls.AddRange(runtimeCalls);
            foreach (var call in calls)
            {
                if (call == null || call.Target is Object target && target == null)
                    continue;
                try
                {
                    call.DynamicInvoke(call.Method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke() => InvokeCalls(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0) => InvokeCalls(new object[] { arg0 });
    }
}
