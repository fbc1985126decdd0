// Stand-in for Unity's UnityEngine.MeshFilter: holds the mesh of a renderer.
using System;

namespace UnityEngine
{
    public partial class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set { m_Mesh = value; } }
    }
}
