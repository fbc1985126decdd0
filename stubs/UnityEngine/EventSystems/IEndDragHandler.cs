// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler: receives OnEndDrag from the event system.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
