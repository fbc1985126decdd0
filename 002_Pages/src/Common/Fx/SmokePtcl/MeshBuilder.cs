/*
 * Holds a fixed pool of particle quads in one mesh and writes each particle's launch data into
 * per-vertex UV channels, not into positions. setup builds the geometry once. shot overwrites the
 * next pool slot in the CPU-side UV lists, and rebuild re-uploads those lists, so a shot reaches
 * the mesh only after the next rebuild.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

namespace Common.Fx.SmokePtcl
{
	public sealed class MeshBuilder
	{
		/** パーティクルの数。 */
		private int particleCnt_;

		/** 使用済インデックス。 */
		private int curUseIdx_;

		private List<Vector3> vertLst_ = new List<Vector3>();
		private List<Vector4> uv0Lst_ = new List<Vector4>();
		private List<Vector4> uv1Lst_ = new List<Vector4>();
		private List<Vector2> uv2Lst_ = new List<Vector2>();
		private List<int>[] idxLst_ = new List<int>[]
		{
			new List<int>(), // submesh 0 = particles.
			new List<int>()  // submesh 1 = bounding box.
		};

		public void setup(int particleCnt, Material mat, Mesh mesh, Renderer renderer)
		{
			vertLst_.Clear();
			uv0Lst_.Clear();
			uv1Lst_.Clear();
			uv2Lst_.Clear();
			idxLst_[0].Clear();
			idxLst_[1].Clear();
			particleCnt_ = particleCnt;

			// The position carries the quad corner in x and y and the particle index in z, not a
			// world position; every UV channel stays zero until a shot fills that slot.
			var addVert = new System.Action<float, float, float>((sx, sy, idx) =>
			{
				vertLst_.Add(new Vector3(sx, sy, idx));
				uv0Lst_.Add(Vector4.zero);
				uv1Lst_.Add(Vector4.zero);
				uv2Lst_.Add(Vector2.zero);
			});

			for (int i = 0; i < particleCnt; ++i)
			{
				addVert(0, 0, i);
				addVert(1, 0, i);
				addVert(1, 1, i);
				addVert(0, 1, i);

				// Corners are added in the order (0,0), (1,0), (1,1), (0,1), and the triangles
				// (0,1,3) and (1,2,3) cover the quad.
				int vertLast = vertLst_.Count - 4;
				idxLst_[0].Add(vertLast + 0);
				idxLst_[0].Add(vertLast + 1);
				idxLst_[0].Add(vertLast + 3);
				idxLst_[0].Add(vertLast + 1);
				idxLst_[0].Add(vertLast + 2);
				idxLst_[0].Add(vertLast + 3);
			}

			// The eight corners sit at plus or minus Max on each axis. Each is indexed three times
			// in submesh 1, so the triangles have zero area while the vertex extent becomes a huge
			// box.
			var addBoundsVert = new System.Action<float, float, float>((x, y, z) =>
			{
				float Max = 3.4028235e+37f;
				addVert(x * Max, y * Max, z * Max);
				idxLst_[1].Add(vertLst_.Count - 1);
				idxLst_[1].Add(vertLst_.Count - 1);
				idxLst_[1].Add(vertLst_.Count - 1);
			});

			addBoundsVert(1, 1, 1);
			addBoundsVert(-1, 1, 1);
			addBoundsVert(1, -1, 1);
			addBoundsVert(-1, -1, 1);
			addBoundsVert(1, 1, -1);
			addBoundsVert(-1, 1, -1);
			addBoundsVert(1, -1, -1);
			addBoundsVert(-1, -1, -1);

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

		/** パーティクルを射出する。 */
		public void shot(Vector3 pos0, Vector3 v0, float scale0, float gradPos, float lifespan)
		{
			// Ring buffer over the slots: with 128 slots the counter starts at 0, so the first
			// shot writes slot 1, and slot 127 is followed by slot 0.
			curUseIdx_ = ++curUseIdx_ % particleCnt_;

			setParticleData(curUseIdx_, Time.timeSinceLevelLoad, pos0, v0, scale0, gradPos, lifespan);
		}

		/** パーティクルジオメトリを再構築する。 */
		public void rebuild(Mesh mesh)
		{
			// Only the UVs are sent again; vertex positions and indices stay as setup built them.
			mesh.SetUVs(0, uv0Lst_);
			mesh.SetUVs(1, uv1Lst_);
			mesh.SetUVs(2, uv2Lst_);
		}

		private void setParticleData(int idx, float t0, Vector3 pos0, Vector3 v0, float scale0, float gradPos, float lifespan)
		{
			{
				// All four corners of the particle get the same values: uv0 holds pos0+v0 and the
				// shot time, uv1 the velocity and gradient position, and uv2 the lifespan and
				// scale.
				uv0Lst_[idx * 4 + 0]
				= uv0Lst_[idx * 4 + 1]
				= uv0Lst_[idx * 4 + 2]
				= uv0Lst_[idx * 4 + 3]
				= new Vector4(pos0.x + v0.x, pos0.y + v0.y, pos0.z + v0.z, t0);
			}

			{
				uv1Lst_[idx * 4 + 0]
				= uv1Lst_[idx * 4 + 1]
				= uv1Lst_[idx * 4 + 2]
				= uv1Lst_[idx * 4 + 3]
				= new Vector4(v0.x, v0.y, v0.z, gradPos);
			}

			{
				uv2Lst_[idx * 4 + 0]
				= uv2Lst_[idx * 4 + 1]
				= uv2Lst_[idx * 4 + 2]
				= uv2Lst_[idx * 4 + 3]
				= new Vector2(lifespan, scale0);
			}
		}
	}
}
