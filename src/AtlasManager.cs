using UnityEngine;

/// <summary>
/// 图集管理器：从图集预制体Prefab/UI/Atlas中按名字获取图片
/// </summary>
public class AtlasManager : Manager<AtlasManager>
{
    private Atlas atlas;

    public static Sprite GetSprite(string name)
    {
        return Singleton<AtlasManager>.Instance.GetSpriteInner(name);
    }

    Sprite GetSpriteInner(string name)
    {
        // Loaded and indexed once; loaded again only if the asset has been destroyed.
        if (atlas == null)
        {
            atlas = ResourceManager.LoadPrefabSync("Prefab/UI/Atlas").GetComponent<Atlas>();
            atlas.Init();
        }
        return atlas.GetSpriteByName(name);
    }
}
