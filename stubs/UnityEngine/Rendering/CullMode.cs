// Stand-in for Unity's UnityEngine.Rendering.CullMode: face culling.
namespace UnityEngine.Rendering
{
    public enum CullMode { Off = 0, Front = 1, Back = 2 }
}
