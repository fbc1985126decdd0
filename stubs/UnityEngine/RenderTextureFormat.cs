// Stand-in for Unity's UnityEngine.RenderTextureFormat: render texture format.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
}
