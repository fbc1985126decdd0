// Stand-in for Unity's UnityEngine.UI.VertexHelper: the vertices and triangles a Graphic builds its mesh from.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class VertexHelper : System.IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            AddVert(v);
        }

        public void AddVert(UIVertex v)
        {
            m_Verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        // One vertex a triangle corner, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            // A null stream throws here, unlike Unity, which returns without doing anything.
            stream.Clear();
            foreach (var i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            // A null list throws here, unlike Unity, which returns.
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                int start = m_Verts.Count;
                m_Verts.Add(verts[i]);
                m_Verts.Add(verts[i + 1]);
                m_Verts.Add(verts[i + 2]);
                AddTriangle(start, start + 1, start + 2);
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
