// Stand-in for Unity's UnityEngine.GradientMode: gradient blending.
namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }
}
