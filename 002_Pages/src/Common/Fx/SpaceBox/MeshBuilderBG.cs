/*
 * Builds a subdivided sphere from six cube faces, each a (div+1)×(div+1) vertex grid whose
 * directions are spaced by equal angles. It then passes positions, triangles, normals and two UV
 * sets to the base class's rebuildCore. Only the first faceNum faces are filled; the arrays are
 * sized for all six, so any unfilled entries stay zero. uv0 is the grid coordinate within each
 * face, and uv1 is a longitude and latitude in a tilted frame, measured relative to each face's
 * centre.
 */
using UnityEngine;

namespace Common.Fx.SpaceBox
{
	/**
	 * 背景用のメッシュビルダクラス。
	 */
	public sealed class MeshBuilderBG : MeshBuilderBase
	{
		public MeshBuilderBG()
		{
		}

		/**
		 * ビルド。
		 */
		public void rebuild(int div, int faceNum, Material mat)
		{
			{
				const float PI = Mathf.PI;
				const float PIh = 0.5f * PI;
				const float PIq = 0.25f * PI;

				// For each face, these tables give the outward axis and the local axes that u and
				// v run along.
				var faceDirTbl = new Vector3[]
				{
					new Vector3(0, 1, 0),   // [0]
					new Vector3(0, -1, 0),  // [1]
					new Vector3(-1, 0, 0),  // [2]
					new Vector3(0, 0, -1),  // [3]
					new Vector3(1, 0, 0),   // [4]
					new Vector3(0, 0, 1),   // [5]
				};
				var faceLocalUDirTbl = new Vector3[]
				{
					new Vector3(1, 0, 0),   // [0]
					new Vector3(1, 0, 0),   // [1]
					new Vector3(0, 0, -1),  // [2]
					new Vector3(1, 0, 0),   // [3]
					new Vector3(0, 0, 1),   // [4]
					new Vector3(-1, 0, 0),  // [5]
				};
				var faceLocalVDirTbl = new Vector3[]
				{
					new Vector3(0, 0, -1),  // [0]
					new Vector3(0, 0, 1),   // [1]
					new Vector3(0, -1, 0),  // [2]
					new Vector3(0, -1, 0),  // [3]
					new Vector3(0, -1, 0),  // [4]
					new Vector3(0, -1, 0),  // [5]
				};

				var vertPosArry = new Vector3[6 * (div + 1) * (div + 1)];
				var vertNrmArry = new Vector3[vertPosArry.Length];
				var vertUv0Arry = new Vector2[vertPosArry.Length];
				var vertUv1Arry = new Vector2[vertPosArry.Length];
				var trgIdxArry = new int[6 * div * div * 6];

				// Flat index of a grid vertex; for example, div 2, face 1, u 2, v 1 gives 1·9 + 2
				// + 1·3 = 14.
				var idxMgr = new int[6, div + 1, div + 1];
				for (int f = 0; f < 6; ++f) for (int u = 0; u < div + 1; ++u) for (int v = 0; v < div + 1; ++v)
						idxMgr[f, u, v] = f * ((div + 1) * (div + 1)) + u + v * (div + 1);

				for (int f = 0; f < faceNum; ++f)
				{
					for (int u = 0; u < div + 1; ++u)
					{
						for (int v = 0; v < div + 1; ++v)
						{
							var i = idxMgr[f, u, v];

							var faceDir = faceDirTbl[f];
							var faceLocalUDir = faceLocalUDirTbl[f];
							var faceLocalVDir = faceLocalVDirTbl[f];
							// u and v map to -1..1 and then to angles of plus or minus π/4, so the
							// face edges meet the cube's edges.
							var rx = u * 2f / div - 1;
							var ry = v * 2f / div - 1;
							var radX = rx * PIq;
							var radY = ry * PIq;
							var vecU = new Vector3(Mathf.Cos(radX), 0, -Mathf.Sin(radX));
							var vecV = new Vector3(0, Mathf.Cos(radY), Mathf.Sin(radY));
							var vz0 = -0.0001f < vecU.z && vecU.z < 0.0001f;
							var vz1 = -0.0001f < vecV.z && vecV.z < 0.0001f;
							Vector3 vec;
							// Every branch yields the unit vector along (tan radX, -tan radY, 1),
							// with the sign chosen so z stays positive. The separate cases avoid
							// dividing by a zero z when an angle is 0: the centre gives (0,0,1),
							// and u=div gives tan(π/4) = 1.
							if (vz0 && vz1)
							{
								vec = new Vector3(0, 0, 1);
							}
							else if (vz0)
							{
								float ratio = vecV.y / vecV.z;
								vec = new Vector3(0, 1, -ratio);
								vec *= Mathf.Sqrt(1 / (1 + ratio * ratio)) * Mathf.Sign(-radY);
							}
							else if (vz1)
							{
								float ratio = vecU.x / vecU.z;
								vec = new Vector3(1, 0, -ratio);
								vec *= Mathf.Sqrt(1 / (1 + ratio * ratio)) * Mathf.Sign(radX);
							}
							else
							{
								float div0 = vecU.x / vecU.z;
								float div1 = div0 * vecV.z / vecV.y;
								vec = new Vector3(1, div1, -div0);
								vec *= Mathf.Sqrt(1 / (1 + div1 * div1 + div0 * div0)) * Mathf.Sign(radX);
							}
							// Placing the local vector in the face frame gives faceDir +
							// tan(radX)·U + tan(radY)·V normalized, a point on the unit sphere, so
							// the normal matches the position.
							vertPosArry[i] = faceDir * vec.z + faceLocalUDir * vec.x - faceLocalVDir * vec.y;
							vertNrmArry[i] = vertPosArry[i].normalized;
							vertUv0Arry[i] = new Vector2((float)u / div, (float)v / div);

							var uv1X = new Vector3(1, -1, 0).normalized;
							var uv1Y = new Vector3(1, 1, 1).normalized;
							var uv1Z = Vector3.Cross(uv1X, uv1Y);
							// Converts a direction into a longitude atan2(d.z,d.x) and a latitude
							// asin(d.y) in the uv1X, uv1Y, uv1Z frame. Near the uv1Y pole the
							// longitude falls back to 0 and the latitude is clamped to plus or
							// minus π/2.
							var calcUv1 = new System.Func<Vector3, Vector2>(dir =>
							{
								var d = new Vector3(Vector3.Dot(dir, uv1X), Vector3.Dot(dir, uv1Y), Vector3.Dot(dir, uv1Z));
								return new Vector2(
									!((d.z * d.z) + (d.x * d.x) < 1e-5f) ? Mathf.Atan2(d.z, d.x) : 0,
									!(0.9999f < d.y) ? (!(d.y < -0.9999f) ? Mathf.Asin(d.y) : -PIh) : PIh); 
							});
							var uv1C = calcUv1(faceDir);
							uv1C.x = PMath.Statics.normalizeRadian(uv1C.x);
							uv1C.y = PMath.Statics.normalizeRadian(uv1C.y);
							var uv1N = calcUv1(vertNrmArry[i]);
							// Each vertex angle is the face centre's angle plus the
							// normalizeRadian of the vertex's offset from it. The result is
							// divided by π, and the latitude is shifted by 0.5.
							vertUv1Arry[i] = new Vector2((PMath.Statics.normalizeRadian(uv1N.x - uv1C.x) + uv1C.x) / PI, 0.5f + (PMath.Statics.normalizeRadian(uv1N.y - uv1C.y) + uv1C.y) / PI);
						}
					}
				}
				
				for (int f = 0; f < faceNum; ++f)
				{
					for (int u = 0; u < div; ++u)
					{
						for (int v = 0; v < div; ++v)
						{
							// Each grid cell takes six indices, laid out face by face.
							var i = (f * div * div + (u + v * div)) * 6;
							var i0 = idxMgr[f, u, v];
							var i1 = idxMgr[f, u, v + 1];
							var i2 = idxMgr[f, u + 1, v];
							var i3 = idxMgr[f, u + 1, v + 1];
							// Splits each cell along its shorter diagonal, either i1–i2 or i0–i3,
							// and both triangles share that edge.
							if ((vertPosArry[i1]-vertPosArry[i2]).sqrMagnitude < (vertPosArry[i0]-vertPosArry[i3]).sqrMagnitude)
							{
								trgIdxArry[i + 0] = i0;
								trgIdxArry[i + 1] = i1;
								trgIdxArry[i + 2] = i2;
								trgIdxArry[i + 3] = i2;
								trgIdxArry[i + 4] = i1;
								trgIdxArry[i + 5] = i3;
							}
							else
							{
								trgIdxArry[i + 0] = i0;
								trgIdxArry[i + 1] = i1;
								trgIdxArry[i + 2] = i3;
								trgIdxArry[i + 3] = i2;
								trgIdxArry[i + 4] = i0;
								trgIdxArry[i + 5] = i3;
							}
						}
					}
				}

				rebuildCore(vertPosArry, trgIdxArry, null, vertNrmArry, vertUv0Arry, vertUv1Arry, null, null, mat);
			}
		}
	}
}
