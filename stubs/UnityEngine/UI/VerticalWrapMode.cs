// Stand-in for Unity's UnityEngine.VerticalWrapMode: whether text past its rect's height is cut.
namespace UnityEngine
{
    public enum VerticalWrapMode { Truncate, Overflow }
}
