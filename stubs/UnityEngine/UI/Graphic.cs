// Stand-in for Unity's UnityEngine.UI.Graphic: a UI element with a colour, a material and a mesh. A change marks
// it dirty; at the end of the frame its mesh is built again (OnPopulateMesh, then the mesh effects beside it) and
// handed to its CanvasRenderer, as Unity's canvas update does. Nothing is drawn. The mesh is always built through a
// VertexHelper, so the mesh-generation switch that graphics set in their constructor is only kept.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        protected static Material s_DefaultUI;
        static readonly HashSet<Graphic> s_Dirty = new HashSet<Graphic>();
        static readonly VertexHelper s_VertexHelper = new VertexHelper();

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        Canvas m_Canvas;
        CanvasRenderer m_CanvasRenderer;
        Mesh m_Mesh;
        bool m_VertsDirty, m_MaterialDirty;


        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        static Material defaultMaterial
        {
            get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")); return s_DefaultUI; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); }
        }

        protected static Texture2D s_WhiteTexture { get { return Texture2D.whiteTexture; } }

        public virtual Texture mainTexture { get { return s_WhiteTexture; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public Canvas canvas
        {
            get { if (m_Canvas == null) m_Canvas = GetComponentInParent<Canvas>(); return m_Canvas; }
        }

        public CanvasRenderer canvasRenderer
        {
            get { if (m_CanvasRenderer == null) m_CanvasRenderer = GetComponent<CanvasRenderer>(); return m_CanvasRenderer; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            m_VertsDirty = true;
            MarkForRebuild(this);
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive()) return;
            m_MaterialDirty = true;
            MarkForRebuild(this);
        }

        static void MarkForRebuild(Graphic g)
        {
            s_Dirty.Add(g);
            EngineLoop.LateUpdated -= RebuildDirty;
            EngineLoop.LateUpdated += RebuildDirty;
        }

        static void RebuildDirty()
        {
            var list = new List<Graphic>(s_Dirty);
            s_Dirty.Clear();
            foreach (var g in list)
                if (g != null && g.IsActive()) g.Rebuild();
        }

        void Rebuild()
        {
            if (m_VertsDirty) { m_VertsDirty = false; UpdateGeometry(); }
            if (m_MaterialDirty) { m_MaterialDirty = false; UpdateMaterial(); }
        }

        protected virtual void UpdateGeometry()
        {
            var vh = s_VertexHelper;
            vh.Clear();
            if (rectTransform != null && rectTransform.rect.width >= 0f && rectTransform.rect.height >= 0f) OnPopulateMesh(vh);
            foreach (var effect in GetComponents<BaseMeshEffect>())
                if (effect.IsActive()) effect.ModifyMesh(vh);
            if (m_Mesh == null) m_Mesh = new Mesh();
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            var positions = new Vector3[stream.Count];
            for (int i = 0; i < stream.Count; ++i) positions[i] = stream[i].position;
            // Only positions reach the mesh; the stream's colours, uvs and triangles are dropped,
            // unlike Unity, which fills the whole mesh.
            m_Mesh.vertices = positions;
            canvasRenderer.SetMesh(m_Mesh);
        }

        protected virtual void UpdateMaterial()
        {
            // Sets the material only, with no texture handed over, unlike Unity, which also passes
            // mainTexture to the renderer.
            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(material, 0);
        }

        // A quad over the rect in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Returns the rect unsnapped, unlike Unity, which rounds it to pixels when the canvas is
        /// pixel perfect.
        /// </summary>
        public Rect GetPixelAdjustedRect()
        {
            return rectTransform.rect;
        }

        public virtual void SetNativeSize() { }

        // True when the screen point is on this graphic and no filter on it or its parents refuses it.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    var group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (group.isActiveAndEnabled && !group.IsRaycastLocationValid(sp, eventCamera)) return false;
                        continue;
                    }
                    var filter = c as ICanvasRaycastFilter;
                    var behaviour = c as Behaviour;
                    if (filter == null || (behaviour != null && !behaviour.isActiveAndEnabled)) continue;
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (t.gameObject.Own<Canvas>() != null && t.gameObject.Own<Canvas>().isActiveAndEnabled) break;
            }
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = null;
            m_Mesh = null;
            GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
            s_Dirty.Remove(this);
            if (canvasRenderer != null) canvasRenderer.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            // Only the vertices are marked, where Unity also marks the layout for rebuild outside
            // a layout pass.
            SetVerticesDirty();
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            if (!IsActive()) return;
            GraphicRegistry.UnregisterGraphicForCanvas(m_Canvas, this);
            m_Canvas = null;
            GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            SetAllDirty();
        }

        protected bool useLegacyMeshGeneration { get; set; }
    }
}
