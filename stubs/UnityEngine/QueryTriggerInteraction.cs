// Stand-in for Unity's UnityEngine.QueryTriggerInteraction: physics query option.
namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
}
