// Stand-in for Unity's UnityEngine.EventSystems.StandaloneInputModule (part): the mouse button's press and release,
// for modules derived from it.
namespace UnityEngine.EventSystems
{
    public partial class StandaloneInputModule
    {
        protected void ProcessMousePress(MouseButtonEventData data)
        {
            ProcessPress(data.buttonData, data.PressedThisFrame(), data.ReleasedThisFrame());
        }
    }
}
