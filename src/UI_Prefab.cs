using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// UI脚本
/// </summary>
public class UI_Prefab : MonoBehaviour, IBeginDragHandler
{
    public List<UI_ListManager> Lists;
    public List<GameObject_ListGroup> ListGroups;
    public List<GameObject> Prefabs;
    public List<Component> Components;

    //用于绑定与Form通讯的信息传递链
    public StrDelegate MsgDeli;
    public DelMessageDelivery Delivery;


    /// <summary>
    /// 通过下标获取已绑定到List的View上的组件
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public T GetComponentByIndex<T>(int index) where T : Component
    {
        // Throws if the entry at index is not a T.
        return (T)Components[index];

    }
    /// <summary>
    /// 获取节点
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Transform GetNode(int index) { return Components[index].transform; }
    /// <summary>
    /// 获取并实例化预制体对象
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject GetListIns(int index) { return Lists[index].NewObj(); }

    /// <summary>
    /// 获取预制体（只获取预制体）
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject GetPrefab(int index) { return Prefabs[index]; }

    /// <summary>
    /// 获取列表管理器
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject_ListGroup GetListGroup(int index) { return ListGroups[index]; }

    /// <summary>
    /// 信息监听传递（通向Form）
    /// </summary>
    /// <param name="msg"></param>
    public void OnMsg(string msg)
    {
        // Nothing happens when no listener is bound.
        MsgDeli?.Invoke(msg);
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        Delivery?.Invoke();
    }
}


/// <summary>
/// 若 UI基类中需要输出物体，则只能输出预制体，不能反序列化Xml并装到基类中
/// </summary>
[System.Serializable]
public class UI_ListManager
{
    public Transform Node;
    public GameObject Prefab;
    /// <summary>
    /// 生成出来的实例列表
    /// </summary>
    List<GameObject> List;
    public UI_ListManager()
    {
        List = new List<GameObject>();
    }

    public GameObject NewObj()
    {
        var obj = GameObject.Instantiate(Prefab, Node);
        List.Add(obj);
        return obj;
    }
    public void Clear()
    {

        foreach (var item in List)
        {
            // Destroy is deferred, so the copies still exist until the frame ends.
            GameObject.Destroy(item);
        }
        // Copies removed elsewhere leave destroyed entries until this runs.
        List.Clear();
    }




}


[System.Serializable]
public class GameObject_ListGroup
{
    public Transform Node;
    public List<GameObject> List;



}
