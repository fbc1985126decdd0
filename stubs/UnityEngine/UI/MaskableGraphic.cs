// Stand-in for Unity's UnityEngine.UI.MaskableGraphic: a Graphic that a Mask may clip.
namespace UnityEngine.UI
{
    public abstract partial class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { if (m_Maskable == value) return; m_Maskable = value; SetMaterialDirty(); }
        }
    }
}
