// Stand-in for Unity's UnityEngine.AudioVelocityUpdateMode: audio velocity update.
namespace UnityEngine
{
    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }
}
