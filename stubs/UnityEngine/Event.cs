// Stand-in for Unity's UnityEngine.Event: the immediate-mode GUI event; none happens here.
namespace UnityEngine
{
    public sealed partial class Event
    {
        public static Event current { get { return null; } }
    }
}
