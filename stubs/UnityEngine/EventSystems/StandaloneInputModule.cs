// Stand-in for Unity's UnityEngine.EventSystems.StandaloneInputModule: sends UI events for touches, or else the mouse when there is one;
// modules derived from it process the mouse button's press and release through it.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : PointerInputModule
    {
        public override void Process()
        {
            if (ProcessTouches() || !input.mousePresent) return;
            var left = GetMousePointerEventData(0).GetButtonState(PointerEventData.InputButton.Left).eventData;
            ProcessPress(left.buttonData, left.PressedThisFrame(), left.ReleasedThisFrame());
            ProcessMove(left.buttonData);
            ProcessDrag(left.buttonData);
        }

        protected void ProcessMousePress(MouseButtonEventData data)
        {
            ProcessPress(data.buttonData, data.PressedThisFrame(), data.ReleasedThisFrame());
        }
    }
}
