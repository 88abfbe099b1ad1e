/*
 * Forwards begin-drag, click and drag events on an icon square to their delegates with its Grid,
 * and reports 2D trigger enter and exit to Pointer so the pointer tracks which square it is over.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IconGridHandler : GridHandler, IBeginDragHandler, IPointerClickHandler, IDragHandler {
    public DelMessageDelivery DelBegin;
    public DelMessageDelivery DelClick;
    public DelMessageDelivery DelOnDrag;

    public void OnBeginDrag(PointerEventData eventData) {
        DelBegin?.Invoke(Grid);
    }

    public void OnPointerClick(PointerEventData eventData) {

        DelClick?.Invoke(Grid);
    }

    public void OnDrag(PointerEventData eventData) {
        DelOnDrag?.Invoke(Grid,eventData);
    }

    /// <summary>
    /// Entering is driven by trigger enter, and leaving by trigger exit.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        Pointer.Instance.EnterGrid(Grid);
    }

    private void OnTriggerExit2D(Collider2D collision) {
        Pointer.Instance.ExitGrid(Grid);
    }
}
