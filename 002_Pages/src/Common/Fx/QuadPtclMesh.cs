using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Fx
{
	/// <summary>
	/// The geometry that ShellPtcl's and SparkPtcl's builders share, laid out as SmokePtcl's: one quad a
	/// particle in submesh 0 (xy the corner from lo to hi, z the particle index), then eight degenerate
	/// triangles near float max in submesh 1 so the mesh bounds never let it be culled.
	/// </summary>
	static class QuadPtclMesh
	{
		/// <summary> addVert adds one vertex with its blank UVs. </summary>
		public static void build(int particleCnt, Vector2 lo, Vector2 hi, List<Vector3> verts, List<int>[] idx, Action<Vector3> addVert)
		{
			idx[0].Clear();
			idx[1].Clear();
			for (int i = 0; i < particleCnt; ++i)
			{
				addVert(new Vector3(lo.x, lo.y, i));
				addVert(new Vector3(hi.x, lo.y, i));
				addVert(new Vector3(hi.x, hi.y, i));
				addVert(new Vector3(lo.x, hi.y, i));
				int vertLast = verts.Count - 4;
				idx[0].AddRange(new[] { vertLast + 0, vertLast + 1, vertLast + 3, vertLast + 1, vertLast + 2, vertLast + 3 });
			}
			foreach (var c in new[] { 1f, -1f })
			foreach (var b in new[] { 1f, -1f })
			foreach (var a in new[] { 1f, -1f })
			{
				addVert(new Vector3(a, b, c) * 3.4028235e+37f);
				idx[1].AddRange(new[] { verts.Count - 1, verts.Count - 1, verts.Count - 1 });
			}
		}

		/// <summary> Vertices, the two submeshes and the material; the caller sets the UVs. </summary>
		public static void apply(Mesh mesh, List<Vector3> verts, List<int>[] idx, Material mat, Renderer renderer)
		{
			mesh.Clear();
			mesh.SetVertices(verts);
			mesh.subMeshCount = 2;
			mesh.SetTriangles(idx[0], 0);
			mesh.SetTriangles(idx[1], 1);
			renderer.sharedMaterial = mat;
		}
	}
}
