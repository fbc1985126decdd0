// Stand-in for Unity's UnityEngine.EventSystems.IPointerClickHandler: receives OnPointerClick from the event system.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
