/*
 * Base for per-screen handlers that each wrap one UI_Prefab. Subclasses implement Init, Open and
 * Close, while the base lets them wire buttons by child path, reparent the prefab and override its
 * canvas sorting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI进程基类
/// </summary>
public abstract class UI_HandlerBase
{
    public UI_Prefab Prefab { get; }
    public UI_HandlerBase(UI_Prefab p) { Prefab = p; }


    /// <summary>
    /// 初始化界面
    /// </summary>
    public abstract void Init();
    public abstract void Open();
    public abstract void Close();

    /// <summary>
    /// 注册按键触发事件
    /// </summary>
    protected void RegisterButtonEvent(string btn, UnityEngine.Events.UnityAction handler)
    {
        // btn is a path relative to the prefab. A missing child or Button makes this throw a
        // NullReferenceException.
        Prefab.transform.Find(btn).GetComponent<Button>().onClick.AddListener(handler);

    }

    /// <summary>
    /// 设置节点
    /// </summary>
    /// <param name="node"></param>
    public void  SetNode(Transform node)
    {
        Prefab.transform.SetParent(node);
    }
    /// <summary>
    /// 设置界面层级
    /// </summary>
    /// <param name="index"></param>
    public void SetSorting(int index)
    {
        Canvas canvas = Prefab.GetComponent<Canvas>();
        // With overrideSorting set, this canvas draws by its own sortingOrder instead of its
        // parent's. ResetSorting turns that off again. The prefab must carry a Canvas.
        canvas.overrideSorting = true;
        canvas.sortingOrder = index;
    }
    /// <summary>
    /// 重置界面层级
    /// </summary>
    public void  ResetSorting()
    {
        Prefab.GetComponent<Canvas>().overrideSorting = false;
    }


}
