// Stand-in for Unity's UnityEngine.CanvasRenderer: keeps the mesh and materials a UI element hands to the renderer.
namespace UnityEngine
{
    public sealed partial class CanvasRenderer : Component
    {
        Material[] m_Materials = new Material[0];

        public Mesh mesh { get; private set; }

        public int materialCount
        {
            get { return m_Materials.Length; }
            set { System.Array.Resize(ref m_Materials, Mathf.Max(0, value)); }
        }

        public void SetMesh(Mesh mesh)
        {
            this.mesh = mesh;
        }

        public void SetMaterial(Material material, int index)
        {
            m_Materials[index] = material;
        }

        public Material GetMaterial(int index)
        {
            return m_Materials[index];
        }

        public void Clear()
        {
            mesh = null;
        }
    }
}
