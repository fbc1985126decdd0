// Stand-in for Unity's UnityEngine.Canvas: the root of a UI; keeps its camera (nothing is drawn).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
