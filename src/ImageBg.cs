/*
 * Turns pointer drags into calls on Arrow.Instance: start at this object's position, report
 * distance and angle to the mouse each drag event, then end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ImageBg : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public void OnBeginDrag(PointerEventData eventData)
    {
        Arrow.Instance.StartDrag(transform.position);
    }
    public void OnDrag(PointerEventData eventData)
    {
        float dis = Vector2.Distance(transform.position, Input.mousePosition);
        var dir = (Vector2)(Input.mousePosition - transform.position).normalized;
        // Degrees measured counter-clockwise from +x. A mouse directly above gives 90, and one to
        // the left gives 180.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Arrow.Instance.OnDraging(dis, angle);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Arrow.Instance.EndDrag();
    }
}
