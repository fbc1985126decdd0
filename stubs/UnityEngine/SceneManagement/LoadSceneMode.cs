// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode: how a scene is loaded.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
