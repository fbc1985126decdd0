// Stand-in for Unity's UnityEngine.AudioDataLoadState: audio clip load state.
namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
}
