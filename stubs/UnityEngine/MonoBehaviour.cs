// Stand-in for UnityEngine.MonoBehaviour (script base: coroutines, Invoke timers, print).
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the IEnumerator method of this script named methodName (StopCoroutine(methodName) stops it).</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.CallForEnumerator(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            // Unity also has StopCoroutine overloads that take an IEnumerator or a Coroutine
            // handle. This stub lacks them, so only the method-name form is available.
            Scheduler.StopByName(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Scheduler.StopAll(this);
        }

        // ---- Invoke (scaled time) ----

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Scheduler.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Scheduler.IsInvoking(this, methodName);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Handle of a running coroutine; yield it to wait until that coroutine ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Coroutine m_Waiter;      // coroutine waiting for this one to finish
        internal Coroutine m_Child;       // nested coroutine this one waits for
        internal bool m_ImplicitChild;    // started by yielding an IEnumerator (stops with its parent)
        internal Scheduler.WaitKind m_Wait;
        internal float m_ResumeTime;
        internal int m_YieldFrame;
        internal bool m_YieldInEndOfFrame;
        internal AsyncOperation m_Operation;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
