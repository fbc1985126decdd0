/*
 * Builds a 1×1 quad mesh at Start and passes the object's local position to its material as the
 * _TargetPosition shader vector, then refreshes that vector every LateUpdate. Start fills the
 * vertex, triangle and UV arrays, assigns the mesh to the MeshFilter and caches the property ID
 * and renderer. LateUpdate skips its work until Start has cached the renderer.
 */
using UnityEngine;

namespace Common.Avatar
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class ModifyLine : MonoBehaviourEx
    {
        Vector3[] vertices_;
        int[] triangles_;
        Color[] colors_;
        Vector2[] uvs_;
        Renderer renderer_;
        int posHash_;

        void Start()
        {
            vertices_ = new Vector3[4];
            // The four corners at ±0.5 on X and Z with Y = 0 give a unit square centred on the
            // origin in the XZ plane.
            vertices_[0] = new Vector3(-0.5f, 0, 0.5f);
            vertices_[1] = new Vector3(0.5f, 0, 0.5f);
            vertices_[2] = new Vector3(-0.5f, 0, -0.5f);
            vertices_[3] = new Vector3(0.5f, 0, -0.5f);

            triangles_ = new int[3 * 2];
            // Two triangles, 0-1-2 and 2-1-3, share the edge from vertex 1 to vertex 2 and
            // together cover the square.
            triangles_[0] = 0;
            triangles_[1] = 1;
            triangles_[2] = 2;
            triangles_[3] = 2;
            triangles_[4] = 1;
            triangles_[5] = 3;

            uvs_ = new Vector2[4];
            uvs_[0] = new Vector2(0, 0);
            uvs_[1] = new Vector2(1, 0);
            uvs_[2] = new Vector2(0, 1);
            uvs_[3] = new Vector2(1, 1);

            var mesh = new Mesh();
            mesh.name = "modify";
            mesh.vertices = vertices_;
            mesh.triangles = triangles_;
            mesh.colors = colors_;
            mesh.uv = uvs_;
            // A unit cube centred at zero encloses the whole quad, which spans ±0.5 on X and Z and
            // is flat on Y.
            mesh.bounds = new Bounds(Vector3.zero, Vector3.one);

            var meshFilter = GetComponent<MeshFilter>();
            meshFilter.sharedMesh = mesh;

            posHash_ = Shader.PropertyToID("_TargetPosition");
            renderer_ = GetComponent<Renderer>();
            // Reading renderer.material gives this renderer its own material instance, so the
            // vector set here does not change other objects using the same material.
            renderer_.material.SetVector(posHash_, transform.localPosition);
        }

        void LateUpdate()
        {
            if (null == renderer_)
            {
                return;
            }

            // The position is taken after Update, so movement made during the current frame is
            // reflected, in parent-relative coordinates.
            renderer_.material.SetVector(posHash_, transform.localPosition);
        }
    }
}
