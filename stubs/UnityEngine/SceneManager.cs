// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager over the host's registered scenes,
// and AsyncOperation. Not the real engine.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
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

        /// <summary>Raised once the scene is loaded; a handler added later is called at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value?.Invoke(this);
                else onCompleted += value;
            }
            remove { onCompleted -= value; }
        }

        /// <summary>Progress climbs to 0.9 over three frames, then waits for allowSceneActivation.</summary>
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
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: every object not DontDestroyOnLoad is replaced.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex, null);

        public static void LoadScene(string sceneName)
        {
            int index = Host.SceneIndex(sceneName);
            if (index >= 0) Host.RequestScene(index, null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation(sceneBuildIndex);
            Host.asyncOps.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Host.SceneIndex(sceneName);
            return index < 0 ? null : LoadSceneAsync(index);
        }
    }
}
