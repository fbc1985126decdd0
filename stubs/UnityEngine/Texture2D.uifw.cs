// Stand-in for Unity's UnityEngine.Texture2D (overload used by Fx.Statics): pixels live on the CPU here, so applying
// them to the GPU does nothing.
namespace UnityEngine
{
    public partial class Texture2D
    {
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }
}
