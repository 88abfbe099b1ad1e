/*
 * Singleton that builds the audio clip table from the Audio folder when constructed and loads
 * prefabs synchronously from Resources by path; LoadPrefabSync returns null when the asset is
 * missing or not a GameObject.
 */
using UnityEngine;

public class ResourceManager : Manager<ResourceManager>
{
    public RscData<AudioClip> audio;
    public RscData<GameObject> prefab;

    public ResourceManager()
    {
        Debug.Log("初始化资源");

        audio=new RscData<AudioClip>("Audio");
    }

    public static GameObject LoadPrefabSync(string path)
    {
        return Singleton<ResourceManager>.Instance.LoadPrefabSyncInner(path) as GameObject;
    }

    Object LoadPrefabSyncInner(string path)
    {
        return Resources.Load(path);
    }
}
