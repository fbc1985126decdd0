// Stand-in for Unity's UnityEngine.Graphics: GPU copies; a texture copy keeps the size only; no GPU, so a copy through a
// material's pass draws nothing.
namespace UnityEngine
{
    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }
}
