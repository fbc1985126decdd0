/*
 * Builds a single-triangle mesh in code and assigns it to its MeshFilter. The renderer stays
 * hidden until the mesh is in place.
 */
using UnityEngine;

namespace Sandbox.GfxTest
{
[RequireComponent (typeof (MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
public class GfxTestDynamicMesh : MonoBehaviour
{
    private Mesh mesh_ = null;
    private MeshFilter meshFilter_;
    private Vector3[] vertices_;
    private int[] triangles_;
    private Vector2[] uvs_;

    /// <summary>
    /// Static, so all instances share it. Each apply call rotates the vertex order by one.
    /// </summary>
    private static int count_g = 0;

    // Use this for initialization
    void Start()
    {
        mesh_ = new Mesh();
        meshFilter_ = (MeshFilter)GetComponent("MeshFilter");
        GetComponent<Renderer>().enabled = false;
        apply();
    }

    public void apply()
    {

        // Clearing first lets new vertices be set without clashing with the old triangle indices.
        mesh_.Clear();

        vertices_ = new Vector3[3];
        // With count 0 the array is [A, B, C]. With count 1, A goes to slot 1, B to slot 2 and C
        // to slot 0, giving [C, A, B]. Triangle 0,1,2 keeps the same winding, while the fixed UVs
        // shift one corner per call.
        int tri0 = (count_g + 0) % 3;
        int tri1 = (count_g + 1) % 3;
        int tri2 = (count_g + 2) % 3;
        vertices_[tri0] = new Vector3(0.0f, 0.0f, 0.0f);
        vertices_[tri1] = new Vector3(0.0f, 100f, 10.0f);
        vertices_[tri2] = new Vector3(100.0f, 0.0f, 10.0f);
        count_g++;

        triangles_ = new int[3];
        triangles_[0] = 0;
        triangles_[1] = 1;
        triangles_[2] = 2;

        uvs_ = new Vector2[3];
        uvs_[0] = Vector2.zero;
        uvs_[1] = Vector2.right;
        uvs_[2] = Vector2.up;

        mesh_.vertices = vertices_;
        mesh_.triangles = triangles_;
        mesh_.uv = uvs_;
        mesh_.RecalculateNormals();

        mesh_.RecalculateBounds();

        meshFilter_.sharedMesh = mesh_;
        meshFilter_.sharedMesh.name = "SimpleMesh";
        GetComponent<Renderer>().enabled = true;

    }
}
}
