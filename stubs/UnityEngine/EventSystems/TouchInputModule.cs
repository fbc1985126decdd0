// Stand-in for Unity's UnityEngine.EventSystems.TouchInputModule: sends UI events for touches only.
namespace UnityEngine.EventSystems
{
    public partial class TouchInputModule : PointerInputModule
    {
        public override bool ShouldActivateModule()
        {
            return base.ShouldActivateModule() && input.touchCount > 0;
        }

        public override void Process()
        {
            ProcessTouches();
        }
    }
}
