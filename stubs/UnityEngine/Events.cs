// Stand-in for UnityEngine.Events (UnityEvent with the persistent listeners set in prefab files).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>A listener set in a prefab: method (by name) of target, with an optional argument.</summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string methodName, object argument, bool hasArgument)
        {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = methodName;
            call.argument = argument;
            call.hasArgument = hasArgument;
            m_PersistentCalls.Add(call);
        }

        // Calls the persistent listeners whose target still exists.
        internal void InvokePersistent()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null || string.IsNullOrEmpty(call.methodName)) continue;
                object[] args;
                MethodInfo m = Messages.Pick(call.target.GetType(), call.methodName, call.argument, call.hasArgument, out args);
                if (m == null)
                {
                    Debug.LogError("UnityEvent: no method " + call.methodName + " fitting its argument on " + call.target.GetType().Name);
                    continue;
                }
                try
                {
                    m.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>Calls the persistent listeners (exceptions reach the caller).</summary>
        public void Invoke()
        {
            InvokePersistent();
        }
    }
}
