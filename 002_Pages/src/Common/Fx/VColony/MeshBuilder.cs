/*
 * Turns an IcoSphere of the given division into a two-submesh mesh for the renderer, which gets
 * the given material. Submesh 0 holds the sphere triangles with z squashed by collapse. Each
 * vertex also gets two unit vectors in UV0 and UV1 built from its direction and world up. Submesh
 * 1 holds eight zero-area triangles at huge positions along the cube diagonals. Because
 * SetVertices includes them, the mesh bounds become enormous.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PMath;
using PLinQ;
using UnityEngine;

namespace Common.Fx.VColony {
  sealed public class MeshBuilder {
    IcoSphere icoSph_;

    List<Vector3> vertLst_= new List<Vector3>();
    List<Vector3> uv0Lst_= new List<Vector3>();
    List<Vector3> uv1Lst_= new List<Vector3>();
    List<int>[] idxLst_= new List<int>[]{
        new List<int>()
      , new List<int>()
    };

    public MeshBuilder() {
    }

    public void setup(int div, float collapse, Material mat, Mesh mesh, Renderer renderer) {
      icoSph_= new IcoSphere(div);

      var addVert= new Action<Vector3>(
        pos => {
          // collapse 0 keeps the sphere and 1 flattens it to z = 0; 0.5 halves z. The UV vectors
          // below use the unflattened position.
          vertLst_.Add(new Vector3(pos.x, pos.y, pos.z * (1f-collapse)));

          var d= Vector3.Cross(Vector3.up, pos);
          // At the poles the position is parallel to up and the cross product vanishes, so the x
          // axis is used instead.
          if (d.sqrMagnitude <= 1e-6) {
            d= new Vector3(1, 0, 0);
          } else {
            d.Normalize();
          }

          // c is perpendicular to both the position and d, so d and c form a tangent frame around
          // each vertex.
          var c= Vector3.Cross(pos, d).normalized;

          uv0Lst_.Add(d);
          uv1Lst_.Add(c);
        });

      vertLst_.Clear();
      uv0Lst_.Clear();
      uv1Lst_.Clear();
      icoSph_.Body.vert.Do(
        i => {
          addVert.Invoke((Vector3)i.pos);
        });

      idxLst_[0]
        = icoSph_.Body.tri
          .SelectMany(i => new[]{i.v0, i.v1, i.v2})
          .Select(i => i.idx).ToList();

      idxLst_[1].Clear();
      var addSmallTri= new Action<float, float, float>(
        (x, y, z) => {
          const float STRENGTH= 3.4028234663852886e+37f * 1;

          addVert.Invoke(new Vector3(x * STRENGTH, y * STRENGTH, z * STRENGTH));

          // All three indices point to the vertex just added, so the triangle has zero area.
          idxLst_[1].Add(vertLst_.Count-1);
          idxLst_[1].Add(vertLst_.Count-1);
          idxLst_[1].Add(vertLst_.Count-1);
        });
      addSmallTri(1, 1, 1);
      addSmallTri(-1, 1, 1);
      addSmallTri(1, -1, 1);
      addSmallTri(-1, -1, 1);
      addSmallTri(1, 1, -1);
      addSmallTri(-1, 1, -1);
      addSmallTri(1, -1, -1);
      addSmallTri(-1, -1, -1);

      mesh.Clear();
      mesh.SetVertices(vertLst_);
      mesh.SetUVs(0, uv0Lst_);
      mesh.SetUVs(1, uv1Lst_);

      // The submesh count must be set to 2 before submesh 1's triangles can be assigned.
      mesh.subMeshCount= 2;
      mesh.SetTriangles(idxLst_[0], 0);
      mesh.SetTriangles(idxLst_[1], 1);

      renderer.sharedMaterial= mat;
    }
  }
}
