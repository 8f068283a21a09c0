// Engine stand-in (UnityEngine.EventSystems): the pointer press/release handler interfaces; the host calls them as the event system would.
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
}
