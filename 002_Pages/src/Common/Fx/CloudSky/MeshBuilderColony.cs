/*
 * Generates vertex data for particleCnt flat quads. Each quad sits at a random offset and gets one
 * uniform color, a random cell of a uvDivX by uvDivY texture atlas, and a per-particle value in
 * the third UV set; all of it then goes to rebuildCore. The generator is reseeded from the stored
 * seed on every rebuild, so repeated rebuilds with the same arguments give the same quads.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;

namespace Common.Fx.CloudSky
{
	// ===========================================================================
	// ===========================================================================
	public sealed class MeshBuilderColony : SpaceBox.MeshBuilderBase
	{
		private uint    rndSeed_;

		// =======================================================================
		// =======================================================================
		public	MeshBuilderColony(uint rndSeed)
		{
			rndSeed_		= rndSeed;
		}
		
		// ---------------------------------------------------
		public void	rebuild(
			  int			particleCnt
			, int			uvDivX
			, int			uvDivY
			, Vector2		size
			, Vector3		range
			, Color			color
			, Material		mat
		)
		{
			Xorshift        rnd  = new Xorshift(rndSeed_);

			List<Vector3>	verts				= new List<Vector3>();
			List<Color>		cols				= new List<Color>();
			List<Vector2>	uvs					= new List<Vector2>();
			List<Vector2>	drvs				= new List<Vector2>();
			List<int>		idxs				= new List<int>();

			for( int pi = 0; pi < particleCnt; pi++ ) {
				// The centre is drawn uniformly in a box spanning ±range on each axis; x, y, z,
				// ix, iy and f are drawn in that order for each particle.
				Vector3 ofs = new Vector3(
					rnd.range(-1f,1f) * range.x,
					rnd.range(-1f,1f) * range.y,
					rnd.range(-1f,1f) * range.z
				);
				// size holds half extents, so each quad in the XY plane is 2*size.x wide and
				// 2*size.y tall.
				verts.Add( ofs + new Vector3( -size.x, -size.y, 0 ));
				verts.Add( ofs + new Vector3(  size.x, -size.y, 0 ));
				verts.Add( ofs + new Vector3(  size.x,  size.y, 0 ));
				verts.Add( ofs + new Vector3( -size.x,  size.y, 0 ));

				cols.Add( color );
				cols.Add( color );
				cols.Add( color );
				cols.Add( color );

				int ix = rnd.range(0,uvDivX-1);
				int iy = rnd.range(0,uvDivY-1);
				// Chooses one atlas cell: with uvDivX 1, uvDivY 2 and iy 1, the quad maps v from
				// 0.5 to 1.0 and the whole u range.
				float umin = (float)ix / (float)uvDivX;
				float vmin = (float)iy / (float)uvDivY;
				float umax = umin + (1f / (float)uvDivX);
				float vmax = vmin + (1f / (float)uvDivY);
				uvs .Add( new Vector2(umin,vmin));
				uvs .Add( new Vector2(umax,vmin));
				uvs .Add( new Vector2(umax,vmax));
				uvs .Add( new Vector2(umin,vmax));

				var vi = verts.Count - 4;
				// Two triangles (0,1,3) and (1,2,3) cover the quad, both using the shared diagonal
				// from corner 1 to corner 3.
				idxs.Add( vi + 0);
				idxs.Add( vi + 1);
				idxs.Add( vi + 3);
				idxs.Add( vi + 1);
				idxs.Add( vi + 2);
				idxs.Add( vi + 3);

				// drv.xは、配列昇順に増えていく値ではない。drv.xの昇順に配列を生成してはならない
				float f = (pi + rnd.range(0f,0.8f)) / (float)particleCnt;	// max呈示時間
				drvs.Add(new Vector2(f, 0));
				drvs.Add(new Vector2(f, 0));
				drvs.Add(new Vector2(f, 0));
				drvs.Add(new Vector2(f, 0));
			}

			Vector3[] aVerts			= verts.ToArray();
			Color[] aCols				= cols.ToArray();
			UV aUvs						= uvs .ToArray();
			UV aDrvs					=
			  drvs.ToArray();
			
			// The atlas UVs go to the first UV set and the per-particle values to the third.
			rebuildCore(
				  aVerts
				, idxs.ToArray()
				, colors:aCols
				, uvs0:aUvs
				, uvs2:aDrvs
				, mat:mat
			);
		}
	}
}
