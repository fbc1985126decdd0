/*
 * Builds one combined mesh holding an icosphere for every rock and passes it to rebuildCore. Every
 * vertex of a rock is placed at the rock's center. The sphere direction goes in the normal, spin
 * axis and speed in uv0, and radius and colour coordinate in uv1. The lists are reused and cleared
 * on each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;
using Common.Fx.SpaceBox;

namespace Common.Fx.Asteroid
{
	public sealed class MeshBuilderRock : MeshBuilderBase
	{
		//--------------------------------
		public struct OneRockInfo
		{
			public Vector3	pos;
			public float	rMin;
			public float	rMax;
			public float	pressMin;
			public float	pressMax;
			public Vector3 rotAxis;
			public float rotSpd;
			public int colIdx;
		}
		//--------------------------------
		private List<Vector3> vertLst_	= new List<Vector3>();
		private List<Vector3> nmlLst_	= new List<Vector3>();
		private List<Vector4> uv0Lst_	= new List<Vector4>();
		private List<Vector2> uv1Lst_	= new List<Vector2>();
		private List<int> idxLst_		= new List<int>();
		//--------------------------------
		public void rebuild( Xorshift rnd, int div, OneRockInfo[] rockInfos, Material material, int colCnt )
		{
			var divPack = new IcoSphere( div ).Body;
			// The lists are cleared because they are kept between calls.
			vertLst_.Clear();
			nmlLst_.Clear();
			uv0Lst_.Clear();
			uv1Lst_.Clear();
			idxLst_.Clear();
			//-------
			int idxOfs = 0;
			foreach( var v in rockInfos )
			{
				var rInfo = v;
				var pMax = rnd.range( rInfo.pressMin, rInfo.pressMax );
				
				// This is one random axis per rock; vertices lying along it in either direction
				// get flattened the most.
				var rNml = getRandomNormal(rnd);
				foreach( var vp in divPack.vert )
				{
					vertLst_.Add( rInfo.pos );
					nmlLst_.Add( (Vector3)vp.pos );
					uv0Lst_.Add( new Vector4( rInfo.rotAxis.x, rInfo.rotAxis.y, rInfo.rotAxis.z, rInfo.rotSpd ) );
					// The flattening is |cos| of the angle to the axis times pMax; for example,
					// pMax 0.3 on the axis shrinks the radius to 0.7 of its random value.
					var p = Mathf.Abs( Vector3.Dot( rNml, (Vector3)vp.pos ) ) * pMax;
					// The V coordinate is the centre of the colour band; for example, colIdx 1 and
					// colCnt 4 give 3/8.
					uv1Lst_.Add( new Vector2( rnd.range( rInfo.rMin, rInfo.rMax )*(1.0f-p), (float)(rInfo.colIdx*2+1)/(float)(colCnt*2) ) );
				}
				foreach( var vSeq in divPack.tri )
				{
					idxLst_.Add( idxOfs + vSeq.v0.idx);
					idxLst_.Add( idxOfs + vSeq.v1.idx);
					idxLst_.Add( idxOfs + vSeq.v2.idx);
				}
				// The next rock's triangle indices are offset past every vertex added so far.
				idxOfs = vertLst_.Count;
			}
			//--------
			rebuildCore( vertLst_.ToArray(), idxLst_.ToArray(), null, nmlLst_.ToArray(), (Common.Fx.SpaceBox.MeshBuilderBase.UV)uv0Lst_.ToArray(), (Common.Fx.SpaceBox.MeshBuilderBase.UV)uv1Lst_.ToArray(), null, null, material );
		}
		//--------------------------------
		public static Vector3 getRandomNormal( Xorshift rnd )
		{
			// Picking z uniformly and the angle uniformly gives directions spread evenly over the
			// unit sphere, and cos(asin z) is the ring radius.
			var tZ = rnd.range( -0.99999f, 0.99999f );
			var tCos = Mathf.Cos( Mathf.Asin(tZ) );
			var tRad = rnd.range( -Mathf.PI, Mathf.PI );
			return new Vector3( tCos*Mathf.Cos(tRad), tCos*Mathf.Sin(tRad), tZ );
		}
	}
}
