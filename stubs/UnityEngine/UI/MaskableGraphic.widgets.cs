// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (more of it): the stencil material a Mask gives the graphic;
// nothing masks here, so it stays null.
namespace UnityEngine.UI
{
    public abstract partial class MaskableGraphic
    {
        protected Material m_MaskMaterial;
    }
}
