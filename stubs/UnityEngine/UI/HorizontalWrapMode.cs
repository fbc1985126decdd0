// Stand-in for Unity's UnityEngine.HorizontalWrapMode: whether text wraps at its rect's width.
namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
}
