/*
 * Logs pointer-enter, drag and 2D trigger events with the GameObject's name, and moves the object
 * to the pointer while it is dragged. The EventSystem calls begin once, then drag repeatedly, then
 * end.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragTest : MonoBehaviour, IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("开始拖动" + gameObject.name);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("正在拖动" + gameObject.name);
        //设置物体的坐标
        transform.position = eventData.position;//世界坐标
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("拖动结束" + gameObject.name);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("鼠标进入" + gameObject.name);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //碰撞检测

     public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("进来了2d" + this.name);
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("出去了2d" + this.name);
    }

    /// <summary>
    /// Unity calls this on each physics step while the colliders overlap, so it logs repeatedly.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collision)
    {
        Debug.Log("一直在碰撞2d" + this.name);
    }

}
