// Stand-in for the Unity engine (UnityEngine): coroutines and their yield instructions (null, WaitForSeconds,
// a nested IEnumerator or Coroutine, an AsyncOperation). Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        float resumeAt;
        int frame;
        internal bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            all.Add(co);
            co.Step();
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in all)
            {
                if (co.owner == owner && co.routine == routine) co.done = true;
            }
        }

        internal static void StopOwnedBy(GameObject go)
        {
            foreach (var co in all)
            {
                if (ReferenceEquals(co.owner.go, go)) co.done = true;
            }
        }

        void Step()
        {
            frame = Lifecycle.frame;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Lifecycle.LogException(e);
                more = false;
            }
            if (!more) done = true;
            if (done) return;
            wait = routine.Current;
            if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (wait is IEnumerator nested) wait = Start(owner, nested);
        }

        bool Ready
        {
            get
            {
                if (wait is WaitForSeconds) return Time.time >= resumeAt;
                if (wait is Coroutine c) return c.done;
                if (wait is AsyncOperation op) return op.isDone;
                return true;
            }
        }

        /// <summary>One frame's coroutine pass: each live coroutine not stepped this frame resumes when ready.</summary>
        internal static void RunFrame()
        {
            foreach (var co in all.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.IsAlive || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.frame != Lifecycle.frame && co.Ready) co.Step();
            }
            all.RemoveAll(co => co.done);
        }
    }
}
