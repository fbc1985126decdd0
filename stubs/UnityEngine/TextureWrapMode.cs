// Stand-in for Unity's UnityEngine.TextureWrapMode: texture wrap mode.
namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
}
