// Stands in for the Unity engine: the coroutine and Invoke scheduler of the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        const int WaitFrame = 0, WaitTime = 1, WaitEndOfFrame = 2, WaitRoutine = 3;

        sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Rate;   // < 0: once
        }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static bool s_InEndOfFrame;

        // Runs the routine at once up to its first yield, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_GameObject == null || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        // Done: the coroutines that yielded it go on at once.
                        Finish(c);
                        foreach (Coroutine waiter in s_Running.ToArray())
                            if (waiter.m_Kind == WaitRoutine && waiter.m_WaitOn == c && !waiter.m_Done) Step(waiter);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                int frame = Time.frameCount;
                c.m_ReadyFrame = frame + 1;
                c.m_WaitOn = null;
                // Any other yielded object, null included, waits one frame here. In Unity some
                // such objects wait on something else, such as WaitForFixedUpdate, which waits for
                // the next physics step.
                if (y is WaitForSeconds w) { c.m_Kind = WaitTime; c.m_ReadyTime = Time.time + w.m_Seconds; }
                else if (y is WaitForEndOfFrame) { c.m_Kind = WaitEndOfFrame; c.m_ReadyFrame = s_InEndOfFrame ? frame + 1 : frame; }
                else if (y is Coroutine other) { c.m_Kind = WaitRoutine; c.m_WaitOn = other; }
                else c.m_Kind = WaitFrame;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Running.Remove(c);
        }

        // Resumes the coroutines whose wait is over (after Update, or at the end of the frame).
        internal static void Resume(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            int frame = Time.frameCount;
            float now = Time.time;
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                bool ready;
                if (endOfFrame) ready = c.m_Kind == WaitEndOfFrame && c.m_ReadyFrame <= frame;
                else if (c.m_Kind == WaitFrame) ready = c.m_ReadyFrame <= frame;
                else if (c.m_Kind == WaitTime) ready = c.m_ReadyFrame <= frame && now >= c.m_ReadyTime;
                else if (c.m_Kind == WaitRoutine) ready = c.m_WaitOn.m_Done;
                else ready = false;
                if (ready) Step(c);
            }
            s_InEndOfFrame = false;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            if (s_Running.Count == 0) return;
            foreach (Coroutine c in s_Running.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && match(c)) Finish(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            s_Invokes.Add(new Invocation { Owner = owner, Name = name, Time = UnityEngine.Time.time + time, Rate = rate });
        }

        internal static void RunInvokes()
        {
            float now = Time.time;
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv)) continue;
                if (inv.Owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
                if (now < inv.Time) continue;
                if (inv.Rate >= 0f) inv.Time += inv.Rate;
                else s_Invokes.Remove(inv);
                object result;
                if (!Messages.TryCall(inv.Owner, inv.Name, null, out result))
                    Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.");
            }
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            if (s_Invokes.Count == 0) return;
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (name == null || i.Name == name));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.Owner, owner) && (name == null || i.Name == name));
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_Running) c.m_Done = true;
            s_Running.Clear();
            s_Invokes.Clear();
        }
    }
}
