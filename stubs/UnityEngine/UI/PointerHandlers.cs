// Engine stand-in (UnityEngine.EventSystems): the pointer press/release and drag handler interfaces; the host calls them as the event system would.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
