// Stand-in for Unity's UnityEngine.Event: the immediate-mode GUI event; only layout passes happen here.
namespace UnityEngine
{
    public sealed partial class Event
    {
        static readonly Event s_Layout = new Event();
        public static Event current { get { return s_Layout; } }
        public EventType type { get { return EventType.Layout; } }
    }
}
