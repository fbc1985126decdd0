// Stand-in for Unity's UnityEngine.RenderTexture: GetTemporary with a format, for MergedTex.LocatedBitBltTexture.
namespace UnityEngine
{
    public partial class RenderTexture
    {
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
    }
}
