// Stand-in for UnityEngine (Unity engine): Coroutine and the yield instructions, with the scheduler that resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame; // of the yield
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Game time too: time never follows the wall clock.
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    }

    internal static class Coroutines
    {
        sealed record Call(MonoBehaviour owner, MethodInfo method, double due, int frame);

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Call> calls = new List<Call>();
        static bool endOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive owner gives null silently here, while Unity also logs an error that the
            // coroutine couldn't be started.
            if (routine == null || !owner || !owner.gameObject.activeInHierarchy)
                return null;
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine up to its next wait that is not over yet.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    World.Report(ex);
                    Stop(co);
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        Stop(co);
                    continue;
                }
                var y = co.wait = e.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.frame = Engine.frameCount;
                co.until = Engine.now + (y is WaitForSeconds s ? s.seconds : y is WaitForSecondsRealtime r ? r.seconds : 0f);
                if (y is WaitForEndOfFrame && (!Engine.inFrame || endOfFrame))
                    co.frame++;
                if (!(y is WaitUntil || y is WaitWhile || y is Coroutine) || !Ready(co))
                    return;
            }
        }

        static bool Ready(Coroutine co)
        {
            try
            {
                switch (co.wait)
                {
                    case WaitUntil u:
                        return u.predicate();
                    case WaitWhile w:
                        return !w.predicate();
                    case Coroutine other:
                        return other.done;
                    case WaitForEndOfFrame _:
                        return endOfFrame && co.frame <= Engine.frameCount;
                    default:
                        return Engine.frameCount > co.frame && Engine.now + 1e-6 >= co.until;
                }
            }
            catch (Exception ex)
            {
                World.Report(ex);
                Stop(co);
                return false;
            }
        }

        // After the scripts' Update; Invoke calls too.
        internal static void Tick()
        {
            foreach (var co in running.ToArray())
                if (!co.done && Ready(co))
                    Step(co);
            foreach (var call in calls.ToArray())
            {
                if (Engine.frameCount <= call.frame || Engine.now + 1e-6 < call.due || !calls.Remove(call))
                    continue;
                try
                {
                    call.method.Invoke(call.owner, null);
                }
                catch (TargetInvocationException e)
                {
                    World.Report(e.InnerException);
                }
            }
        }

        internal static void EndOfFrame()
        {
            endOfFrame = true;
            foreach (var co in running.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame && Ready(co))
                    Step(co);
            endOfFrame = false;
        }

        internal static void Stop(Coroutine co)
        {
            if (co is null)
                return;
            co.done = true;
            running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner) => running.FindAll(co => co.owner == (object)owner).ForEach(Stop);

        // Kept when the object is deactivated; dropped when it is destroyed.
        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            var m = World.Method(owner.GetType(), name);
            if (m is null)
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            else
                calls.Add(new Call(owner, m, Engine.now + delay, Engine.frameCount));
        }

        internal static void CancelInvokes(MonoBehaviour owner) => calls.RemoveAll(c => c.owner == (object)owner);
    }
}
