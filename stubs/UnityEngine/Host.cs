// Stand-in for the Unity engine (UnityEngine): Host, the host-only entry points (not Unity's API) through which
// a host program plays the player's part: scenes, frame steps, input. Not the real engine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<string> guiPresses = new List<string>();
        static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        static bool pressPending, releasePending;
        static int pendingScene = -1;
        static AsyncOperation pendingSceneOp;
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();

        // host-only: set by Application.Quit; the host loop ends on it.
        public static bool QuitRequested { get; set; }

        // host-only: the live GameObjects of the scene (active or not), in creation order.
        public static ReadOnlyCollection<GameObject> AllObjects => Lifecycle.objects.AsReadOnly();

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
            Lifecycle.objects.Clear();
            Lifecycle.pendingWake.Clear();
            Lifecycle.pendingDestroy.Clear();
            Lifecycle.building = false;
            Lifecycle.frame = 0;
            Coroutine.all.Clear();
            scenes.Clear();
            asyncOps.Clear();
            pendingScene = -1;
            pendingSceneOp = null;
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
            foreach (var go in Lifecycle.objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroy) Lifecycle.Kill(go, true);
            }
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

        static List<Component> Snapshot()
        {
            var list = new List<Component>();
            foreach (var go in Lifecycle.objects.ToArray()) list.AddRange(go.components);
            return list;
        }

        static void DoStep(float deltaTime)
        {
            Lifecycle.frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = pressPending;
            Input.up = releasePending;
            if (pressPending) Input.held = true;
            if (releasePending) Input.held = false;
            pressPending = releasePending = false;
            Input.keysDown.UnionWith(keysPending);
            keysPending.Clear();

            foreach (var c in Snapshot())
            {
                if (c is MonoBehaviour b && !b.started && b.awoken && b.ActiveAndEnabled)
                {
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
            }
            foreach (var c in Snapshot())
            {
                if (c is MonoBehaviour b && b.started && b.ActiveAndEnabled) Lifecycle.Call(b, "Update");
            }
            Coroutine.RunFrame();
            foreach (var c in Snapshot())
            {
                if (c is Animator a && a.enabledCalled && a.ActiveAndEnabled) a.Tick(Time.deltaTime);
            }
            foreach (var c in Snapshot())
            {
                if (c is MonoBehaviour b && b.awoken && b.ActiveAndEnabled) Lifecycle.Call(b, "OnGUI");
            }
            MainThread.Scheduler.Drain();
            foreach (var op in asyncOps.ToArray()) op.Tick();
            asyncOps.RemoveAll(op => op.isDone);
            Lifecycle.RunDestroys();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                var op = pendingSceneOp;
                pendingScene = -1;
                pendingSceneOp = null;
                DoLoadScene(index);
                op?.Complete();
            }
            Input.down = Input.up = false;
            Input.keysDown.Clear();
        }

        /// <summary>Runs the engine's work as a task on this scheduler, so that task continuations the game
        /// schedules (e.g. ContinueWith) run on the main thread in the frame's async phase, as a dispatcher would.</summary>
        sealed class MainThread : TaskScheduler
        {
            internal static readonly MainThread Scheduler = new MainThread();
            readonly List<Task> queue = new List<Task>();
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
                for (int guard = 0; guard < 10000; guard++)
                {
                    Task task;
                    lock (queue)
                    {
                        if (queue.Count == 0) return;
                        task = queue[0];
                        queue.RemoveAt(0);
                    }
                    TryExecuteTask(task);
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
}
