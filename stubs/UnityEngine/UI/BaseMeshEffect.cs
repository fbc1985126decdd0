// Stand-in for Unity's UnityEngine.UI.BaseMeshEffect: a component that rewrites the mesh of the Graphic beside it.
namespace UnityEngine.UI
{
    [ExecuteInEditMode]
    public abstract partial class BaseMeshEffect : EventSystems.UIBehaviour
    {
        Graphic m_Graphic;

        protected Graphic graphic
        {
            get { if (m_Graphic == null) m_Graphic = gameObject.Own<Graphic>(); return m_Graphic; }
        }

        public abstract void ModifyMesh(VertexHelper vh);

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }
    }
}
