// Stand-in for Unity's UnityEngine.Texture2D (snap mode part): reads back the kept pixels.
namespace UnityEngine
{
    public partial class Texture2D
    {
        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
    }
}
