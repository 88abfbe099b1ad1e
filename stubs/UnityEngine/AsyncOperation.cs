// Stand-in for the Unity engine (UnityEngine): AsyncOperation of a scene load: progress to 0.9, allowSceneActivation, completed. Not the real engine.
using System;

namespace UnityEngine;

public class AsyncOperation : YieldInstruction
{
    readonly int sceneIndex;
    bool requested;
    Action<AsyncOperation> onCompleted;

    internal AsyncOperation(int sceneIndex)
    {
        this.sceneIndex = sceneIndex;
    }

    public float progress { get; private set; }
    public bool isDone { get; private set; }
    public bool allowSceneActivation { get; set; } = true;

    // A handler added after completion is called at once.
    public event Action<AsyncOperation> completed
    {
        add
        {
            if (isDone) value?.Invoke(this);
            else onCompleted += value;
        }
        remove { onCompleted -= value; }
    }

    // Progress climbs to 0.9 over three frames, then waits for allowSceneActivation.
    internal void Tick()
    {
        if (requested || isDone) return;
        if (progress < 0.9f) progress = Mathf.Min(0.9f, progress + 0.3f);
        else if (allowSceneActivation)
        {
            requested = true;
            Host.RequestScene(sceneIndex, this);
        }
    }

    internal void Complete()
    {
        progress = 1;
        isDone = true;
        var handlers = onCompleted;
        onCompleted = null;
        handlers?.Invoke(this);
    }
}
