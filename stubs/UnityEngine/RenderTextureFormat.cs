// Stand-in for Unity's UnityEngine.RenderTextureFormat: render texture format.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, RGB565 = 4, Default = 7 }
}
