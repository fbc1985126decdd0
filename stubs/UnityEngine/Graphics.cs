// Stand-in for Unity's UnityEngine.Graphics: GPU copies; a texture copy keeps the size only.
namespace UnityEngine
{
    public sealed partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }
}
