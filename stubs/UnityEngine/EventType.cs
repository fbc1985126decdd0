// Stand-in for Unity's UnityEngine.EventType: kind of an immediate-mode GUI event.
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8 }
}
