// Stand-in for Unity's UnityEngine.Mesh: keeps vertices, triangles and the other arrays set on it.
using System;

namespace UnityEngine
{
    public partial class Mesh : Object
    {
        /// <summary>
        /// Both set and get use the array itself, so later changes to it show in the mesh; Unity
        /// copies the array both ways.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        /// <summary>
        /// Setting this leaves the submesh lists alone, so GetTriangles(0) does not see it; in
        /// Unity this assignment also makes it the only submesh.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public int vertexCount { get { return vertices.Length; } }
        public Bounds bounds { get; set; }
        /// <summary>
        /// Unlike Unity's Clear, this keeps uv2, uv3, uv4, tangents, bone weights, bind poses and
        /// the submesh lists.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// Does nothing here; Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        readonly System.Collections.Generic.List<int[]> m_SubMeshes = new System.Collections.Generic.List<int[]> { new int[0] };
        readonly System.Collections.Generic.List<string> m_BlendShapes = new System.Collections.Generic.List<string>();
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv3 { get; set; } = new Vector2[0];
        public Vector2[] uv4 { get; set; } = new Vector2[0];
        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); if (value < m_SubMeshes.Count) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
        }
        public void SetTriangles(int[] triangles, int submesh)
        {
            // An index past the end grows subMeshCount here; Unity logs an error and sets nothing.
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            m_SubMeshes[submesh] = (int[])triangles.Clone();
            if (submesh == 0) this.triangles = m_SubMeshes[0];
        }
        public void SetTriangles(System.Collections.Generic.List<int> triangles, int submesh) { SetTriangles(triangles.ToArray(), submesh); }
        public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }
        public void SetVertices(System.Collections.Generic.List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetUVs(int channel, System.Collections.Generic.List<Vector2> uvs)
        {
            switch (channel) { case 0: uv = uvs.ToArray(); break; case 1: uv2 = uvs.ToArray(); break; case 2: uv3 = uvs.ToArray(); break; default: uv4 = uvs.ToArray(); break; }
        }
        // Only x and y of wider coordinates are kept.
        public void SetUVs(int channel, System.Collections.Generic.List<Vector3> uvs) { SetUVs(channel, uvs.ConvertAll(v => (Vector2)v)); }
        public void SetUVs(int channel, System.Collections.Generic.List<Vector4> uvs) { SetUVs(channel, uvs.ConvertAll(v => (Vector2)v)); }
        public int blendShapeCount { get { return m_BlendShapes.Count; } }
        public string GetBlendShapeName(int shapeIndex) { return m_BlendShapes[shapeIndex]; }
        public void UploadMeshData(bool markNoLongerReadable) { }
        // Joins the meshes' vertices and triangles, each moved by its matrix, into this mesh.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new System.Collections.Generic.List<Vector3>();
            var subs = new System.Collections.Generic.List<int[]>();
            var all = new System.Collections.Generic.List<int>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                int baseIndex = verts.Count;
                foreach (var v in ci.mesh.vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                var tris = Array.ConvertAll(ci.mesh.GetTriangles(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)), i => i + baseIndex);
                if (mergeSubMeshes) all.AddRange(tris); else subs.Add(tris);
            }
            // Normals, UVs, colors and the parts' other arrays are not joined, whereas Unity
            // combines them too.
            vertices = verts.ToArray();
            if (mergeSubMeshes) subs.Add(all.ToArray());
            subMeshCount = Math.Max(1, subs.Count);
            for (int i = 0; i < subs.Count; i++) SetTriangles(subs[i], i);
            RecalculateBounds();
        }
    }
}
