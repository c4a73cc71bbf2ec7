// Stand-in for Unity's coroutines (Coroutine, WaitForSeconds) and MonoBehaviour.Invoke (headless engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A running coroutine: a stack of nested enumerators, resumed after Update each frame.
    /// </summary>
    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double wakeTime;
        Coroutine waitFor;
        int lastFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
                if (co.owner == owner) co.done = true;
        }

        /// <summary>
        /// Resumes every coroutine whose wait is over, once a frame.
        /// </summary>
        internal static void RunFrame()
        {
            for (int i = 0, n = running.Count; i < n; i++)
            {
                Coroutine co = running[i];
                if (co.done || co.lastFrame == Time.frameCount || Time.timeD < co.wakeTime) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                co.waitFor = null;
                co.Advance();
            }
            running.RemoveAll(co => co.done);
        }

        void Advance()
        {
            lastFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count > 0) continue;
                    done = true;
                    foreach (Coroutine waiting in running.ToArray())
                        if (waiting.waitFor == this && !waiting.done)
                        {
                            waiting.waitFor = null;
                            waiting.Advance();
                        }
                    return;
                }
                // Any yielded value other than these three kinds, null or not, resumes on the next
                // frame that passes the checks in RunFrame; Unity waits out yields such as an
                // AsyncOperation or WaitForEndOfFrame by their own rules.
                object y = top.Current;
                if (y is WaitForSeconds w) wakeTime = Time.timeD + w.seconds;
                else if (y is Coroutine c) waitFor = c;
                else if (y is IEnumerator e)
                {
                    stack.Push(e);
                    continue;
                }
                return;
            }
        }
    }

    /// <summary>
    /// A pending MonoBehaviour.Invoke.
    /// </summary>
    sealed class Invocation
    {
        static readonly List<Invocation> pending = new List<Invocation>();

        MonoBehaviour owner;
        string method;
        double time;

        internal static void Add(MonoBehaviour owner, string method, float delay)
        {
            pending.Add(new Invocation { owner = owner, method = method, time = Time.timeD + delay });
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            pending.RemoveAll(i => i.owner == (object)owner);
        }

        internal static void RunDue()
        {
            List<Invocation> due = pending.FindAll(i => i.time <= Time.timeD);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (Invocation i in due)
            {
                if (!pending.Remove(i) || i.owner.destroyed) continue;
                MethodInfo m = EngineLoop.FindMessage(i.owner.GetType(), i.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                EngineLoop.Call(m, i.owner);
            }
        }
    }
}
