// Stand-in for Unity's UnityEngine.UI.MaskableGraphic: a Graphic that a Mask may clip; nothing masks here, so the
// stencil material a Mask gives the graphic stays null.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { if (m_Maskable == value) return; m_Maskable = value; SetMaterialDirty(); }
        }

        protected Material m_MaskMaterial;
    }
}
