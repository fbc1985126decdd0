/*
 * Builds a triangular grid as one mesh with two submeshes: thin strips along every triangle edge
 * use matLine_, and one of the two triangle orientations also gets a matPlane_ fill. Each lattice
 * point gets seven vertices, a centre plus a small hexagon around it, and triangles are stitched
 * between them by lattice index before the builder uploads everything.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/NetMesh")]
	public sealed class NetMesh: MeshBase
	{
		[SerializeField]
		private Material matLine_;
		[SerializeField]
		private Material matPlane_;
		[SerializeField]
		private int triNumR_ = 10;
		[SerializeField]
		private float lineW_ = 0.015f;	// 三角形の辺の長さに対する線の幅

		protected override int UVDataNum { get { return 1; } }

		#region Out function
		public void rebuild(float triW)
		{
			rMBldr_.reset();
			body_.Clear();

			System.Action<Vector3> addPlane = (Vector3 p) =>
			{
				// The six outer vertices lie 0.866 × triW × lineW_ from the centre, in the order
				// top, upper-left, upper-right, lower-left, lower-right, bottom; addTris relies on
				// offsets 1 to 6 following this order.
				float lineW = triW * lineW_ * 0.75f, lineHW =triW * lineW_ * 0.8660254f;
				rMBldr_.addVert(p, Vector2.zero);
				rMBldr_.addVert(p + new Vector3(        0, 0,  lineHW), Vector2.zero);
				rMBldr_.addVert(p + new Vector3(    -lineW, 0,  lineHW / 2), Vector2.zero);
				rMBldr_.addVert(p + new Vector3( lineW, 0,  lineHW / 2), Vector2.zero);
				rMBldr_.addVert(p + new Vector3(    -lineW, 0, -lineHW / 2), Vector2.zero);
				rMBldr_.addVert(p + new Vector3( lineW, 0, -lineHW / 2), Vector2.zero);
				rMBldr_.addVert(p + new Vector3(        0, 0, -lineHW), Vector2.zero);
			};

			// Makes 2N+1 rows of 2N+1 points each, where N is triNumR_, with odd rows shifted half
			// a triangle sideways. Each matching-parity column adds a point on its right, plus one
			// extra on the left for the first column pair, so point x of row z is number
			// z*(2N+1)+x.
			for (int i = 0; i < triNumR_ * 2 + 1; ++i)
				for (int j = 0; j < triNumR_ * 4; ++j)
				{
					Vector3 p = new Vector3(
						triW * 0.5f * (-0.5f * (triNumR_ * 4 + 1) + j),
						0, 
						-triW * 0.8660254f * (-0.5f * (triNumR_ * 2 - 1) + i));
					if (j % 2 != i % 2)
					{
						if (j / 2 == 0) addPlane(p + new Vector3(-triW / 2, 0, triW * 0.4330127f));
						addPlane(p + new Vector3(triW / 2, 0, triW * 0.4330127f));
					}
				}

			// addTri adds posList.Count back to each index, so subtracting the final vertex count
			// here makes the result address vertex 0 of point (x, z) directly.
			System.Func<int, int, int> vIdx = (x, z) => (z * (triNumR_ * 2 + 1) + x) * 7 - rMBldr_.posList.Count;
			// Each edge gets two line triangles reaching the hexagon corner of each end that faces
			// into the triangle: +5, +4 and +1 when dir is true, and +6, +2 and +3 when it is
			// false. Only the dir-true case adds the plane fill.
			System.Action<int, int, int, bool> addTris = (int idx0, int idx1, int idx2, bool dir) =>
			{
				if (dir)
				{
					rMBldr_.addTri(matPlane_, idx0, idx1, idx2);
					rMBldr_.addTri(matLine_, idx0, idx1, idx0 + 5);
					rMBldr_.addTri(matLine_, idx0 + 5, idx1, idx1 + 4);
					rMBldr_.addTri(matLine_, idx1, idx2, idx1 + 4);
					rMBldr_.addTri(matLine_, idx1 + 4, idx2, idx2 + 1);
					rMBldr_.addTri(matLine_, idx2, idx0, idx2 + 1);
					rMBldr_.addTri(matLine_, idx2 + 1, idx0, idx0 + 5);
				}
				else
				{
					rMBldr_.addTri(matLine_, idx0, idx1, idx0 + 6);
					rMBldr_.addTri(matLine_, idx0 + 6, idx1, idx1 + 2);
					rMBldr_.addTri(matLine_, idx1, idx2, idx1 + 2);
					rMBldr_.addTri(matLine_, idx1 + 2, idx2, idx2 + 3);
					rMBldr_.addTri(matLine_, idx2, idx0, idx2 + 3);
					rMBldr_.addTri(matLine_, idx2 + 3, idx0, idx0 + 6);
				}
			};

			// 2N rows of 4N triangles alternate orientation by column parity, and row parity sets
			// which kind comes first. The first kind spans two points of row i and one of row i+1;
			// the second spans one point of row i and two of row i+1.
			for (int i = 0; i < triNumR_ * 2; ++i)
				for (int j = 0; j < triNumR_ * 4; ++j)
				{
					if (j % 2 != i % 2)
						addTris(vIdx(j / 2, i), vIdx(j / 2 + 1, i), vIdx(j / 2 + (i % 2 != 0 ? 0: 1), i + 1), true);
					else
						addTris(vIdx(j / 2 + (i % 2 == 0 ? 0 : 1), i), vIdx(j / 2 + 1, i + 1), vIdx(j / 2, i + 1), false);
				}

			rMBldr_.flash(body_, renderer_);
		}
		#endregion
	}
}
