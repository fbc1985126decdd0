// Stand-in for Unity's UnityEngine.RenderTexture: the GetTemporary form that names a format.
namespace UnityEngine
{
    public partial class RenderTexture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
    }
}
