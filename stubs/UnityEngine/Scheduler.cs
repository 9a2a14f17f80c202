// Engine internals (no Unity counterpart of its own): running coroutines and Invoke timers frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        internal enum WaitKind
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            Child,
            Operation
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
            public bool Cancelled;
        }

        private static readonly List<Coroutine> s_Running = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static bool s_InEndOfFrame;

        internal static void Reset()
        {
            foreach (Coroutine co in s_Running) co.m_Done = true;
            s_Running.Clear();
            s_Invokes.Clear();
            s_InEndOfFrame = false;
        }

        // ---- coroutines ----

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        private static void Advance(Coroutine co)
        {
            int steps = 0;
            while (true)
            {
                if (co.m_Done) return;
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    World.ReportException(e);
                    more = false;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.m_Routine.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_Wait = WaitKind.NextFrame;
                co.m_Child = null;
                co.m_Operation = null;
                if (++steps > 100000) return; // a loop of sub-coroutines that end at once: go on next frame

                WaitForSeconds seconds = y as WaitForSeconds;
                if (seconds != null)
                {
                    co.m_Wait = WaitKind.Seconds;
                    co.m_ResumeTime = Time.time + seconds.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = WaitKind.EndOfFrame;
                    co.m_YieldInEndOfFrame = s_InEndOfFrame;
                    return;
                }
                Coroutine other = y as Coroutine;
                if (other != null)
                {
                    if (other.m_Done) continue;
                    WaitFor(co, other);
                    return;
                }
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    Coroutine child = new Coroutine();
                    child.m_Owner = co.m_Owner;
                    child.m_Routine = nested;
                    child.m_ImplicitChild = true;
                    s_Running.Add(child);
                    Advance(child);
                    if (child.m_Done) continue;
                    WaitFor(co, child);
                    return;
                }
                AsyncOperation op = y as AsyncOperation;
                if (op != null)
                {
                    if (op.isDone) continue;
                    co.m_Wait = WaitKind.Operation;
                    co.m_Operation = op;
                    return;
                }
                return; // null or anything else: next frame
            }
        }

        private static void WaitFor(Coroutine co, Coroutine child)
        {
            co.m_Wait = WaitKind.Child;
            co.m_Child = child;
            child.m_Waiter = co;
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine waiter = co.m_Waiter;
            co.m_Waiter = null;
            if (waiter != null && !waiter.m_Done && waiter.m_Wait == WaitKind.Child && ReferenceEquals(waiter.m_Child, co))
            {
                waiter.m_Child = null;
                waiter.m_Wait = WaitKind.None;
                Advance(waiter);
            }
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null || co.m_Done) return;
            co.m_Done = true;
            if (co.m_Child != null && co.m_Child.m_ImplicitChild) Stop(co.m_Child);
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (!co.m_Done && ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName) Stop(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (!co.m_Done && ReferenceEquals(co.m_Owner, owner)) Stop(co);
            }
        }

        private static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour owner = co.m_Owner;
            return !owner.m_Destroyed && owner.gameObject.activeInHierarchy;
        }

        /// <summary>After Update: resumes coroutines waiting for the next frame, for seconds or for a finished operation.</summary>
        internal static void RunCoroutines()
        {
            s_Running.RemoveAll(c => c.m_Done);
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (!OwnerAlive(co))
                {
                    Stop(co);
                    continue;
                }
                bool resume = false;
                switch (co.m_Wait)
                {
                    case WaitKind.NextFrame:
                        resume = Time.frameCount > co.m_YieldFrame;
                        break;
                    case WaitKind.Seconds:
                        resume = Time.frameCount > co.m_YieldFrame && Time.time >= co.m_ResumeTime;
                        break;
                    case WaitKind.Operation:
                        resume = co.m_Operation.isDone;
                        break;
                }
                if (resume) Advance(co);
            }
        }

        /// <summary>End of the frame: resumes coroutines that yielded WaitForEndOfFrame.</summary>
        internal static void RunEndOfFrame()
        {
            s_InEndOfFrame = true;
            try
            {
                foreach (Coroutine co in s_Running.ToArray())
                {
                    if (co.m_Done || co.m_Wait != WaitKind.EndOfFrame) continue;
                    if (co.m_YieldInEndOfFrame && co.m_YieldFrame == Time.frameCount) continue;
                    if (!OwnerAlive(co))
                    {
                        Stop(co);
                        continue;
                    }
                    Advance(co);
                }
            }
            finally
            {
                s_InEndOfFrame = false;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            if (Messages.FindMessage(owner.GetType(), methodName, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.Owner = owner;
            e.Method = methodName;
            e.Due = Time.time + Math.Max(0f, time);
            e.Rate = repeatRate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) e.Cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName)) return true;
            }
            return false;
        }

        /// <summary>After Update: calls the due Invoke timers (each at most once per frame). Calls due while the
        /// object is inactive are skipped.</summary>
        internal static void RunInvokes()
        {
            s_Invokes.RemoveAll(e => e.Cancelled);
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.time < e.Due) continue;
                if (e.Rate > 0f) e.Due += e.Rate;
                else e.Cancelled = true;
                Messages.CallByName(e.Owner, e.Method);
            }
        }
    }
}
