using UnityEngine;
using System.Collections.Generic;
using PMath;

namespace Common.Fx.ShellPtcl
{
	/// <summary>
	/// Quads of shells in one mesh, laid out as SmokePtcl's: xy is the quad corner scaled by the shell
	/// size, z the shell index; each shell's state (start, velocity, spin, atlas cell, start angle) is in the UVs.
	/// </summary>
	public sealed class MeshBuilder
	{
		private readonly Xorshift rnd_;
		private int particleCnt_;
		private int curUseIdx_;
		private int uvDivX_;
		private int uvDivY_;

		private List<Vector3> vertLst_ = new List<Vector3>();
		private List<Vector4> uv0Lst_ = new List<Vector4>();
		private List<Vector4> uv1Lst_ = new List<Vector4>();
		private List<Vector4> uv2Lst_ = new List<Vector4>();
		private List<Vector2> uv3Lst_ = new List<Vector2>();
		private List<int>[] idxLst_ = new List<int>[] { new List<int>(), new List<int>() };

		public MeshBuilder(uint seed)
		{
			rnd_ = new Xorshift(seed);
		}

		public void setup(int particleCnt, int uvDivX, int uvDivY, Vector2 size, Material mat, Mesh mesh, Renderer renderer)
		{
			vertLst_.Clear();
			uv0Lst_.Clear();
			uv1Lst_.Clear();
			uv2Lst_.Clear();
			uv3Lst_.Clear();
			idxLst_[0].Clear();
			idxLst_[1].Clear();
			particleCnt_ = particleCnt;
			uvDivX_ = uvDivX;
			uvDivY_ = uvDivY;

			var addVert = new System.Action<float, float, float>((sx, sy, idx) =>
			{
				vertLst_.Add(new Vector3(sx, sy, idx));
				uv0Lst_.Add(Vector4.zero);
				uv1Lst_.Add(Vector4.zero);
				uv2Lst_.Add(Vector4.zero);
				uv3Lst_.Add(Vector2.zero);
			});

			for (int i = 0; i < particleCnt; ++i)
			{
				// Corners centred on the shell, so the shader spins the quad about its middle.
				addVert(-size.x / 2, -size.y / 2, i);
				addVert(size.x / 2, -size.y / 2, i);
				addVert(size.x / 2, size.y / 2, i);
				addVert(-size.x / 2, size.y / 2, i);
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
			mesh.SetUVs(3, uv3Lst_);
			mesh.subMeshCount = 2;
			mesh.SetTriangles(idxLst_[0], 0);
			mesh.SetTriangles(idxLst_[1], 1);
			renderer.sharedMaterial = mat;
		}

		/// <summary>
		/// Ejects one shell into the next slot, overwriting the oldest; kindID picks the atlas cell,
		/// row by row, and the start angle is random.
		/// </summary>
		public void shot(int kindID, Vector3 pos, Vector3 v, float omega)
		{
			curUseIdx_ = ++curUseIdx_ % particleCnt_;
			var t0 = Time.timeSinceLevelLoad;
			var cell = kindID % (uvDivX_ * uvDivY_);
			var uv = new Vector4((float)(cell % uvDivX_) / uvDivX_, (float)(cell / uvDivX_) / uvDivY_, 1f / uvDivX_, 1f / uvDivY_);
			var angle0 = rnd_.range(-Mathf.PI, Mathf.PI);
			for (int i = 0; i < 4; ++i)
			{
				uv0Lst_[curUseIdx_ * 4 + i] = new Vector4(pos.x, pos.y, pos.z, t0);
				uv1Lst_[curUseIdx_ * 4 + i] = new Vector4(v.x, v.y, v.z, omega);
				uv2Lst_[curUseIdx_ * 4 + i] = uv;
				uv3Lst_[curUseIdx_ * 4 + i] = new Vector2(angle0, 0);
			}
		}

		/// <summary> Only the UV channels change after setup. </summary>
		public void rebuild(Mesh mesh)
		{
			mesh.SetUVs(0, uv0Lst_);
			mesh.SetUVs(1, uv1Lst_);
			mesh.SetUVs(2, uv2Lst_);
			mesh.SetUVs(3, uv3Lst_);
		}
	}
}
