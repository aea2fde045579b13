// Stand-in for Unity's engine: coroutines, the yield instructions and Invoke, run by the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's WaitWhile, which is a CustomYieldInstruction and so an IEnumerator, this one
    /// is a plain class that only Resume recognises.
    /// </summary>
    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;    // set when started by method name
        internal object wait;    // what the last yield returned
        internal int frame;      // frame of that yield
        internal int phase;      // resume pass of that yield
        internal double until;   // WaitForSeconds: scaled time to resume at
        internal Coroutine waiter; // the coroutine waiting for this one to end
        internal bool done;
    }

    internal sealed class Invocation
    {
        internal readonly MonoBehaviour owner;
        internal readonly string method;
        internal readonly float repeat;
        internal double time;

        internal Invocation(MonoBehaviour owner, string method, float delay, float repeat)
        {
            this.owner = owner; this.method = method; this.repeat = repeat; time = Time.now + delay;
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static int phase;
        const double Epsilon = 1e-6; // so that 60 frames of 1/60 s make one second

        internal static bool CanStart(MonoBehaviour owner)
        {
            if (owner.gameObject.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return false;
        }

        // Runs the routine to its first yield at once.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null || !CanStart(owner)) return null;
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
                if (c.done) return; // stopped while it ran
                if (!more) { Finish(c); return; }
                object y = c.routine.Current;
                if (y is IEnumerator nested) y = Start(c.owner, nested, null);
                c.wait = y;
                c.frame = World.frame;
                c.phase = phase;
                if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
                if (y is Coroutine child && !child.done) { child.waiter = c; return; }
                if (!(y is Coroutine)) return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            if (c.waiter != null) Step(c.waiter);
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running) if (match(c)) c.done = true;
            running.RemoveAll(c => c.done);
        }

        internal static void Clear() { running.Clear(); invokes.Clear(); }

        // After Update: null, WaitForSeconds and WaitWhile from an earlier frame. After LateUpdate: WaitForEndOfFrame.
        internal static void Resume(bool endOfFrame)
        {
            int now = ++phase;
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.phase >= now || c.wait is Coroutine) continue;
                bool due;
                if (c.wait is WaitForEndOfFrame) due = endOfFrame;
                else if (endOfFrame || c.frame >= World.frame) due = false;
                else if (c.wait is WaitForSeconds) due = Time.now >= c.until - Epsilon;
                else if (c.wait is WaitWhile ww) due = !Check(ww.predicate);
                else due = true;
                if (due) Step(c);
            }
        }

        static bool Check(Func<bool> predicate)
        {
            try { return predicate(); }
            catch (Exception e) { Debug.LogError(e.ToString()); return false; }
        }

        // Invoke and InvokeRepeating that are due, in scaled time; the owner only has to exist.
        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.now < i.time - Epsilon) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
                MethodInfo m = World.FindMethod(i.owner.GetType(), i.method);
                if (m == null || m.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else World.Call(i.owner, m);
            }
        }
    }
}
