// Stand-in for Unity's UnityEngine.CameraClearFlags: camera clear mode.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
}
