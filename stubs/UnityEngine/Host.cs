// Stand-in for the Unity engine (UnityEngine): Host, the host-only entry points (not Unity API) for scenes, frame steps and input. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine;

public static class Host
{
    static readonly List<KeyValuePair<string, Action>> scenes = new();
    static readonly List<string> guiPresses = new();
    static readonly HashSet<KeyCode> keysPending = new();
    static bool pressPending, releasePending;
    static int pendingScene = -1;
    static AsyncOperation pendingSceneOp;
    internal static readonly List<AsyncOperation> asyncOps = new();

    // host-only: set by Application.Quit; the host loop ends on it.
    public static bool QuitRequested { get; set; }

    // host-only: the live GameObjects of the scene (active or not), in creation order.
    public static IReadOnlyList<GameObject> AllObjects => Lifecycle.objects.AsReadOnly();

    // host-only: build index = order of registration.
    public static void RegisterScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

    // host-only: loads now: every object that is not DontDestroyOnLoad goes, build runs with Awake/OnEnable
    // deferred until it returns, then they are woken.
    public static void LoadScene(int index) => MainThread.Scheduler.Run(() => DoLoadScene(index));

    // host-only: one frame: Start, Update, coroutines, animator events, OnGUI, async operations, pending
    // destroys, pending scene load.
    public static void Step(float deltaTime) => MainThread.Scheduler.Run(() => DoStep(deltaTime));

    // host-only
    public static void SetMousePosition(Vector3 position) => Input.mouse = position;

    // host-only: GetMouseButtonDown(0) is true for the next frame; the button is held until ReleaseMouse.
    public static void PressMouse() => pressPending = true;

    // host-only: GetMouseButtonUp(0) is true for the next frame.
    public static void ReleaseMouse() => releasePending = true;

    // host-only: GetKeyDown(key) is true for the next frame.
    public static void PressKey(KeyCode key) => keysPending.Add(key);

    // host-only: the next GUILayout.Button(label) returns true.
    public static void PressGUIButton(string label) => guiPresses.Add(label);

    // host-only: destroys every object (no callbacks), clears scenes, input and time: for in-process tests.
    public static void Reset()
    {
        foreach (var go in Lifecycle.objects.ToArray()) Lifecycle.Kill(go, false);
        Lifecycle.pendingWake.Clear();
        Lifecycle.pendingDestroy.Clear();
        Lifecycle.building = false;
        Lifecycle.frame = 0;
        Coroutine.all.Clear();
        scenes.Clear();
        asyncOps.Clear();
        (pendingScene, pendingSceneOp) = (-1, null);
        guiPresses.Clear();
        keysPending.Clear();
        Input.keysDown.Clear();
        Input.mouse = Vector3.zero;
        Input.down = Input.up = Input.held = pressPending = releasePending = false;
        Time.time = Time.deltaTime = 0;
        Time.timeScale = 1;
        QuitRequested = false;
    }

    internal static bool ConsumeGUIPress(string label) => guiPresses.Remove(label);

    internal static int SceneIndex(string name)
    {
        int i = scenes.FindIndex(s => s.Key == name);
        if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        return i;
    }

    /// <summary>Loads the scene at the end of the frame (then completes op, if any).</summary>
    internal static void RequestScene(int index, AsyncOperation op)
    {
        if (index < 0 || index >= scenes.Count)
        {
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return;
        }
        pendingScene = index;
        pendingSceneOp = op;
    }

    static void DoLoadScene(int index)
    {
        if (index < 0 || index >= scenes.Count) throw new ArgumentOutOfRangeException(nameof(index), "no scene registered at " + index);
        foreach (var go in Lifecycle.objects.ToArray()) if (go.transform.parent == null && !go.dontDestroy) Lifecycle.Kill(go, true);
        Lifecycle.building = true;
        try
        {
            scenes[index].Value();
        }
        finally
        {
            Lifecycle.WakePending();
        }
    }

    static void Each<T>(Action<T> action)
    {
        foreach (var c in Lifecycle.objects.SelectMany(go => go.components).ToList()) if (c is T t) action(t);
    }

    static void DoStep(float deltaTime)
    {
        Lifecycle.frame++;
        Time.deltaTime = deltaTime * Time.timeScale;
        Time.time += Time.deltaTime;
        (Input.down, Input.up) = (pressPending, releasePending);
        Input.held = (Input.held || pressPending) && !releasePending;
        pressPending = releasePending = false;
        Input.keysDown.UnionWith(keysPending);
        keysPending.Clear();

        Each<MonoBehaviour>(b =>
        {
            if (b.started || !b.awoken || !b.ActiveAndEnabled) return;
            b.started = true;
            Lifecycle.Call(b, "Start");
        });
        Each<MonoBehaviour>(b => { if (b.started && b.ActiveAndEnabled) Lifecycle.Call(b, "Update"); });
        Coroutine.RunFrame();
        Each<Animator>(a => { if (a.enabledCalled && a.ActiveAndEnabled) a.Tick(Time.deltaTime); });
        Each<MonoBehaviour>(b => { if (b.awoken && b.ActiveAndEnabled) Lifecycle.Call(b, "OnGUI"); });
        MainThread.Scheduler.Drain();
        foreach (var op in asyncOps.ToArray()) op.Tick();
        asyncOps.RemoveAll(op => op.isDone);
        Lifecycle.RunDestroys();
        if (pendingScene >= 0)
        {
            var (index, op) = (pendingScene, pendingSceneOp);
            (pendingScene, pendingSceneOp) = (-1, null);
            DoLoadScene(index);
            op?.Complete();
        }
        Input.down = Input.up = false;
        Input.keysDown.Clear();
    }

    /// <summary>Runs the engine's work as a task on this scheduler, so task continuations the game schedules
    /// (ContinueWith) run on the main thread in the frame's async phase.</summary>
    sealed class MainThread : TaskScheduler
    {
        internal static readonly MainThread Scheduler = new();
        readonly List<Task> queue = new();
        int mainThread;

        internal void Run(Action action)
        {
            mainThread = Environment.CurrentManagedThreadId;
            var task = new Task(action);
            task.RunSynchronously(this);
            if (task.Exception != null) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }

        internal void Drain()
        {
            Task[] tasks;
            while ((tasks = GetScheduledTasks().ToArray()).Length > 0)
            {
                lock (queue) queue.RemoveRange(0, tasks.Length);
                foreach (var task in tasks) TryExecuteTask(task);
            }
        }

        protected override void QueueTask(Task task)
        {
            lock (queue) queue.Add(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
            Environment.CurrentManagedThreadId == mainThread && TryExecuteTask(task);

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (queue) return queue.ToArray();
        }
    }
}
