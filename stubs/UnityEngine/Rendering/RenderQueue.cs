// Stand-in for Unity's UnityEngine.Rendering.RenderQueue: render queue values.
namespace UnityEngine.Rendering
{
    public enum RenderQueue { Background = 1000, Geometry = 2000, AlphaTest = 2450, Transparent = 3000, Overlay = 4000 }
}
