// Stand-in for Unity's UnityEngine.Font: a font asset; there are no glyphs here (see TextGenerator).
namespace UnityEngine
{
    public sealed partial class Font : Object
    {
        public Material material { get; set; }
        public bool dynamic { get; set; }
    }
}
