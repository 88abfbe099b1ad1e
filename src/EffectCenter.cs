using UnityEngine;

/// <summary>
/// 特效中心
/// </summary>
public class EffectCenter : MonoBehaviour
{
    public static EffectCenter Instance { get; private set; }

    public Transform Node;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Puts Prefab/Effect/id at the target's position; the effect removes itself through its
    /// Action_Straight Delay.
    /// </summary>
    public void NewEffect(string id, GameObject target)
    {
        if (target == null)
            return;
        Instantiate(ResourceManager.LoadPrefabSync("Prefab/Effect/" + id), target.transform.position, Quaternion.identity, Node);
    }
}
