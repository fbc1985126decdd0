// Stand-in for Unity's UnityEngine.AnimatorUpdateMode: animator update mode.
namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
}
