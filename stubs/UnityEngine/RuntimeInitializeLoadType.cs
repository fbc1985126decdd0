// Stand-in for Unity's UnityEngine.RuntimeInitializeLoadType.
namespace UnityEngine
{
    public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }
}
