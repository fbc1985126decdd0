// Stand-in for Unity's UnityEngine.CanvasRenderer: keeps the mesh and materials a UI element hands to the renderer.
namespace UnityEngine
{
    public sealed partial class CanvasRenderer : Component
    {
        Material[] m_Materials = new Material[0];

        Mesh m_Mesh;

        public int materialCount
        {
            get { return m_Materials.Length; }
            set { System.Array.Resize(ref m_Materials, Mathf.Max(0, value)); }
        }

        public void SetMesh(Mesh mesh)
        {
            m_Mesh = mesh;
        }

        public void SetMaterial(Material material, int index)
        {
            m_Materials[index] = material;
        }

        public void Clear()
        {
            m_Mesh = null;
        }
    }
}
