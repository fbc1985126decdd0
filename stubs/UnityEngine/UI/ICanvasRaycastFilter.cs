// Stand-in for Unity's UnityEngine.ICanvasRaycastFilter: lets a UI element refuse a pointer at a screen point.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
