// Stand-in for the Unity engine (UnityEngine): coroutines and their yields (null, WaitForSeconds, nested IEnumerator/Coroutine, AsyncOperation). Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction
{
    internal static readonly List<Coroutine> all = new();
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal bool done;
    object wait;
    float resumeAt;
    int frame;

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

    internal static void StopOwnedBy(GameObject go) => all.ForEach(c => c.done |= ReferenceEquals(c.owner.go, go));

    void Step()
    {
        frame = Lifecycle.frame;
        try
        {
            done |= !routine.MoveNext();
        }
        catch (Exception e)
        {
            Lifecycle.LogException(e);
            done = true;
        }
        if (done) return;
        wait = routine.Current;
        if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        else if (wait is IEnumerator nested) wait = Start(owner, nested);
    }

    bool Ready => wait is WaitForSeconds ? Time.time >= resumeAt : wait is Coroutine c ? c.done : !(wait is AsyncOperation op) || op.isDone;

    internal static void RunFrame()
    {
        foreach (var co in all.ToArray())
        {
            if (co.done) continue;
            if (!co.owner.IsAlive || !co.owner.gameObject.activeInHierarchy) co.done = true;
            else if (co.frame != Lifecycle.frame && co.Ready) co.Step();
        }
        all.RemoveAll(co => co.done);
    }
}
