// Stand-in for Unity's UnityEngine.AnimatorCullingMode: animator culling.
namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
}
