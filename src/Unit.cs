/*
 * An abstract unit with a config-based init, a per-frame Update, a camp and a scene object that
 * ClearPrefab destroys.
 */
using UnityEngine;
/// <summary>
/// 单位基类
/// </summary>
public abstract class Unit
{
    public abstract void OnInit(Config config);
    public abstract void Update();
    public GameObject Prefab { get; set; }
    public eCamp Camp { get; set; }
    public void ClearPrefab()
    {
        GameObject.Destroy(Prefab);
    }
}
