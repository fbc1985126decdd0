// Stand-in for Unity's UnityEngine.FilterMode: texture filtering.
namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
}
