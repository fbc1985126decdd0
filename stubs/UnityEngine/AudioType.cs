// Stand-in for Unity's UnityEngine.AudioType: audio file type.
namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, OGGVORBIS = 14, WAV = 20, MPEG = 13 }
}
