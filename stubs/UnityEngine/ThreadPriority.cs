// Stand-in for Unity's UnityEngine.ThreadPriority (background loading priority).
namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
