// Stand-in for Unity's UnityEngine.TextureFormat: texture pixel format.
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }
}
