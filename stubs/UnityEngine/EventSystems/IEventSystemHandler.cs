// Stand-in for Unity's UnityEngine.EventSystems.IEventSystemHandler: the base of every event handler interface.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
