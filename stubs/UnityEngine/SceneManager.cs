// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager over the host's registered scenes. Not the real engine.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // At the end of the frame every object not DontDestroyOnLoad is replaced.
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
