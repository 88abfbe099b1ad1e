using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 角色棋子ui
/// </summary>
public class DragTarget_UI : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public DelMessageDelivery DragBegin;
    public DelMessageDelivery DragEnd;

    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("ui开始拖动");
        // With no subscriber, drag start and end are ignored.
        DragBegin?.Invoke();
    }
    /// <summary>
    /// 正在拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
         Debug.Log("正在拖动"+gameObject.name);


    }

    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        DragEnd?.Invoke();
    }


}
