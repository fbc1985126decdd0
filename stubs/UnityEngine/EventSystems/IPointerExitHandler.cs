// Stand-in for Unity's UnityEngine.EventSystems.IPointerExitHandler: receives OnPointerExit from the event system.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
