/*
 * Builds a unit-sphere mesh held in Body: vertices are numbered by insertion order, and triangles
 * refer to Vert objects. A div of 1 or less leaves the 20 base faces on 12 vertices, and each
 * further level multiplies the triangle count by four; for example, div 3 gives 320 triangles on
 * 162 vertices.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PMath
{
	/// <summary>
	/// Unit sphere built from an icosahedron; div 1 is the icosahedron itself and each step above
	/// splits every triangle into four, sharing the new edge midpoints.
	/// </summary>
	public sealed class IcoSphere
	{
		public sealed class Vert
		{
			public Vector3 pos;
			public int idx;
		}

		public sealed class Tri
		{
			public Vert v0, v1, v2;
		}

		public sealed class Pack
		{
			public readonly List<Vert> vert = new List<Vert>();
			public readonly List<Tri> tri = new List<Tri>();
		}

		public Pack Body { get; private set; }

		public IcoSphere(int div)
		{
			Body = new Pack();
			// The golden ratio; these twelve points are put onto the unit sphere by addVert.
			var t = (1f + Mathf.Sqrt(5f)) / 2f;
			var p = new[] {
				new Vector3(-1, t, 0), new Vector3(1, t, 0), new Vector3(-1, -t, 0), new Vector3(1, -t, 0),
				new Vector3(0, -1, t), new Vector3(0, 1, t), new Vector3(0, -1, -t), new Vector3(0, 1, -t),
				new Vector3(t, 0, -1), new Vector3(t, 0, 1), new Vector3(-t, 0, -1), new Vector3(-t, 0, 1),
			};
			foreach (var v in p) addVert(v);
			var f = new[] {
				0, 11, 5,  0, 5, 1,  0, 1, 7,  0, 7, 10,  0, 10, 11,
				1, 5, 9,  5, 11, 4,  11, 10, 2,  10, 7, 6,  7, 1, 8,
				3, 9, 4,  3, 4, 2,  3, 2, 6,  3, 6, 8,  3, 8, 9,
				4, 9, 5,  2, 4, 11,  6, 2, 10,  8, 6, 7,  9, 8, 1,
			};
			for (int i = 0; i < f.Length; i += 3)
				Body.tri.Add(new Tri { v0 = Body.vert[f[i]], v1 = Body.vert[f[i + 1]], v2 = Body.vert[f[i + 2]] });

			for (int d = 1; d < div; ++d)
			{
				// Created fresh for each level, so an edge shared by two triangles gets exactly
				// one midpoint and the mesh stays closed.
				var mids = new Dictionary<long, Vert>();
				var tris = new List<Tri>();
				foreach (var tr in Body.tri)
				{
					var a = mid(mids, tr.v0, tr.v1);
					var b = mid(mids, tr.v1, tr.v2);
					var c = mid(mids, tr.v2, tr.v0);
					tris.Add(new Tri { v0 = tr.v0, v1 = a, v2 = c });
					tris.Add(new Tri { v0 = tr.v1, v1 = b, v2 = a });
					tris.Add(new Tri { v0 = tr.v2, v1 = c, v2 = b });
					tris.Add(new Tri { v0 = a, v1 = b, v2 = c });
				}
				Body.tri.Clear();
				Body.tri.AddRange(tris);
			}
		}

		private Vert addVert(Vector3 pos)
		{
			var v = new Vert { pos = pos.normalized, idx = Body.vert.Count };
			Body.vert.Add(v);
			return v;
		}

		private Vert mid(Dictionary<long, Vert> mids, Vert a, Vert b)
		{
			// Orders the pair by idx so edges (a,b) and (b,a) map to one key: the lower index goes
			// in the high 32 bits and the higher index in the low bits.
			long key = a.idx < b.idx ? ((long)a.idx << 32) | (uint)b.idx : ((long)b.idx << 32) | (uint)a.idx;
			Vert v;
			if (!mids.TryGetValue(key, out v))
			{
				// The edge midpoint lies inside the sphere; addVert normalizes it back onto the
				// surface.
				v = addVert((a.pos + b.pos) * 0.5f);
				mids.Add(key, v);
			}
			return v;
		}
	}
}
