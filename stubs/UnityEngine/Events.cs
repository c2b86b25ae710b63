// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): runtime listeners plus the inspector's persistent calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    /// <summary>
    /// Event objects hold runtime delegates and a serialized list of calls named by target and
    /// method; each Invoke first runs the named calls through reflection, then the runtime
    /// delegates as they stood before those calls began.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        List<Delegate> listeners = new List<Delegate>();

        /// <summary>Adds a call as the inspector sets one: a method (by name) of a scene object, given <paramref name="argument"/>
        /// (an object of the scene) in place of the event's arguments when one is set.</summary>
        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            // Unity has no such method on UnityEventBase at runtime; its editor adds persistent
            // calls through UnityEventTools.AddPersistentListener, which takes a UnityAction
            // rather than a method name.
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public Object GetPersistentTarget(int index) { return m_PersistentCalls[index].target; }
        public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].methodName; }

        public void RemoveAllListeners() { listeners.Clear(); }
        protected void Add(Delegate d) { listeners.Add(d); }
        protected void Remove(Delegate d) { listeners.RemoveAll(x => x.Equals(d)); }

        protected Delegate[] Prepare(object[] args)
        {
            Delegate[] runtime = listeners.ToArray();
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object[] callArgs = call.argument != null ? new object[] { call.argument } : args;
                MethodInfo m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == call.methodName && (x.GetParameters().Length == callArgs.Length || x.GetParameters().Length == 0))
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (m == null) continue;
                try { m.Invoke(call.target, m.GetParameters().Length == 0 ? null : callArgs); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            return runtime;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Prepare(new object[0])) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Prepare(new object[] { arg0 })) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Prepare(new object[] { arg0, arg1 })) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (Delegate d in Prepare(new object[] { arg0, arg1, arg2 })) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
    }
}
