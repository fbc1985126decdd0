using UnityEngine;
using System.Collections.Generic;

namespace Common.Fx.SparkPtcl
{
	/// <summary>
	/// Quads of sparks in one mesh, laid out as SmokePtcl's: xy is the quad corner, z the spark index,
	/// and each spark's state is carried in the UV channels for the shader.
	/// </summary>
	public sealed class MeshBuilder
	{
		private int particleCnt_;
		private int curUseIdx_;

		private List<Vector3> vertLst_ = new List<Vector3>();
		private List<Vector4> uv0Lst_ = new List<Vector4>();
		private List<Vector4> uv1Lst_ = new List<Vector4>();
		private List<Vector4> uv2Lst_ = new List<Vector4>();
		private List<int>[] idxLst_ = new List<int>[] { new List<int>(), new List<int>() };

		public void setup(int particleCnt, Material mat, Mesh mesh, Renderer renderer)
		{
			vertLst_.Clear();
			uv0Lst_.Clear();
			uv1Lst_.Clear();
			uv2Lst_.Clear();
			idxLst_[0].Clear();
			idxLst_[1].Clear();
			particleCnt_ = particleCnt;

			var addVert = new System.Action<float, float, float>((sx, sy, idx) =>
			{
				vertLst_.Add(new Vector3(sx, sy, idx));
				uv0Lst_.Add(Vector4.zero);
				uv1Lst_.Add(Vector4.zero);
				uv2Lst_.Add(Vector4.zero);
			});

			for (int i = 0; i < particleCnt; ++i)
			{
				addVert(0, 0, i);
				addVert(1, 0, i);
				addVert(1, 1, i);
				addVert(0, 1, i);
				int vertLast = vertLst_.Count - 4;
				idxLst_[0].AddRange(new[] { vertLast + 0, vertLast + 1, vertLast + 3, vertLast + 1, vertLast + 2, vertLast + 3 });
			}

			// Degenerate corner triangles near float max keep the mesh from being culled.
			foreach (var c in new[] { 1f, -1f })
			foreach (var b in new[] { 1f, -1f })
			foreach (var a in new[] { 1f, -1f })
			{
				addVert(a * 3.4028235e+37f, b * 3.4028235e+37f, c * 3.4028235e+37f);
				idxLst_[1].AddRange(new[] { vertLst_.Count - 1, vertLst_.Count - 1, vertLst_.Count - 1 });
			}

			mesh.Clear();
			mesh.SetVertices(vertLst_);
			mesh.SetUVs(0, uv0Lst_);
			mesh.SetUVs(1, uv1Lst_);
			mesh.SetUVs(2, uv2Lst_);
			mesh.subMeshCount = 2;
			mesh.SetTriangles(idxLst_[0], 0);
			mesh.SetTriangles(idxLst_[1], 1);
			renderer.sharedMaterial = mat;
		}

		/// <summary> Fires one spark into the next slot, overwriting the oldest. </summary>
		public void shot(Vector3 pos, Vector3 v, float sparkWidth, float tailLenT, float gradPos, float gravity, float lifespan)
		{
			curUseIdx_ = ++curUseIdx_ % particleCnt_;
			var t0 = Time.timeSinceLevelLoad;
			for (int i = 0; i < 4; ++i)
			{
				uv0Lst_[curUseIdx_ * 4 + i] = new Vector4(pos.x, pos.y, pos.z, t0);
				uv1Lst_[curUseIdx_ * 4 + i] = new Vector4(v.x, v.y, v.z, gravity);
				uv2Lst_[curUseIdx_ * 4 + i] = new Vector4(sparkWidth, tailLenT, gradPos, lifespan);
			}
		}

		/// <summary> Only the UV channels change after setup. </summary>
		public void rebuild(Mesh mesh)
		{
			mesh.SetUVs(0, uv0Lst_);
			mesh.SetUVs(1, uv1Lst_);
			mesh.SetUVs(2, uv2Lst_);
		}
	}
}
