// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer and drag handler interfaces and PointerEventData, delivered by the host. Not the real engine.
namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour { }

public class PointerEventData
{
    public PointerEventData(EventSystem eventSystem) { }

    public Vector2 position { get; set; }
}

public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
public interface IDragHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
