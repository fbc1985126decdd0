// Stand-in for Unity's UnityEngine.Graphics (more of it): a copy through a material's pass; no GPU, so nothing is drawn.
namespace UnityEngine
{
    public sealed partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }
}
