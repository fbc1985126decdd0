// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler: receives OnBeginDrag from the event system.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
