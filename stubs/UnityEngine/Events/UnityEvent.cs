// Stand-in for the Unity engine's events (UnityEngine.Events): UnityEvent and UnityAction. Persistent calls
// (bound in the editor; in a view description: see Resources.cs) are serialized, so Instantiate copies them
// with their targets remapped to the copy; the listeners added at runtime are not. Invoke calls the
// persistent calls first, then the runtime listeners, in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>An editor-bound call: target.method(), target.method(argument) or target.method(the event's argument).</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public bool hasArgument;
        public object argument;

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                if (m != null) return m;
            }
            return null;
        }

        internal void Invoke(object[] eventArgs)
        {
            if (!target) return;
            MethodInfo m = Find(target.GetType(), method, hasArgument ? 1 : 0) ?? Find(target.GetType(), method, eventArgs.Length);
            m.Invoke(target, hasArgument ? new[] { argument } : m.GetParameters().Length == 0 ? new object[0] : eventArgs);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        protected void InvokePersistent(params object[] eventArgs) { foreach (var c in m_PersistentCalls.ToArray()) c.Invoke(eventArgs); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { InvokePersistent(); foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (var c in calls.ToArray()) c(arg0); }
    }
}
