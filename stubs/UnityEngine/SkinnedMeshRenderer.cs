// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer: a renderer of a skinned mesh; keeps mesh, bones and root bone.
using System;

namespace UnityEngine
{
    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public SkinQuality quality { get; set; }
        public Bounds localBounds { get; set; }
        readonly System.Collections.Generic.Dictionary<int, float> m_Weights = new System.Collections.Generic.Dictionary<int, float>();
        public bool useLightProbes { get; set; }
        public void SetBlendShapeWeight(int index, float value) { m_Weights[index] = value; }
        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
        /// <summary>
        /// Copies sharedMesh unposed, ignoring bones and blend-shape weights, unlike Unity, which
        /// bakes the current skinned pose.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh == null) return;
            mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
            mesh.normals = (Vector3[])sharedMesh.normals.Clone();
            mesh.uv = (Vector2[])sharedMesh.uv.Clone();
            mesh.subMeshCount = sharedMesh.subMeshCount;
            for (int i = 0; i < sharedMesh.subMeshCount; i++) mesh.SetTriangles(sharedMesh.GetTriangles(i), i);
        }
    }
}
