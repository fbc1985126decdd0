/*
 * Builds a latitude band of a unit sphere between minPhi and maxPhi, divided into divThetaCnt
 * columns around the Y axis and divPhiCnt rows. When the band reaches either pole, that ring
 * collapses into one shared vertex. UVs are either a top-down disc projection (ProjectY) or a
 * plain grid (PolarCoord). getVertIdx maps grid coordinates to a compact vertex array and is used
 * both to fill the vertices and to build the triangle list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Fx.CloudSky
{
	// ===========================================================================
	// ===========================================================================
	public sealed class MeshBuilderSphericalBG : SpaceBox.MeshBuilderBase
	{
		public enum UVType
		{
			ProjectY,
			PolarCoord
		};
		
		/// <summary>
		/// vertLst_ and uvLst_ are never filled here; only idxLst_ is reused across rebuilds.
		/// </summary>
		private List<Vector3>		vertLst_		= new List<Vector3>();
		private List<Vector2>		uvLst_			= new List<Vector2>();
		private List<int>			idxLst_			= new List<int>();
		private int					divThetaCnt_;
		private int					divPhiCnt_;
		private float				minPhi_;
		private float				maxPhi_;
		private UVType				uvType_;
		private float				uvSwing_;

		// ------------------------------------------
		public				MeshBuilderSphericalBG()
		{
		}
		
		// ---------------------------------------------------
		public void			rebuild(
			  int			divThetaCnt
			, int			divPhiCnt
			, float			minPhi
			, float			maxPhi
			, UVType		uvType
			, float			uvSwing
			, Material		mat
		)
		{
			// The settings are stored first because getVertIdx and the merge properties read them
			// while the arrays are being filled.
			divThetaCnt_	= divThetaCnt;
			divPhiCnt_		= divPhiCnt;
			minPhi_			= minPhi;
			maxPhi_			= maxPhi;
			uvType_			= uvType;
			uvSwing_		= uvSwing;

			float topCos;
			float standardMinPhi;
			// Picks the band edge nearest the equator (or the equator itself when the band spans
			// it), where cos(phi) is largest, so the ProjectY radius below is 1 at that edge and
			// smaller toward a pole.
			if( maxPhi_ < 0.0f ) {
				topCos = Mathf.Cos( standardMinPhi = maxPhi_);
			}
			else if( 0.0f < minPhi_ ) {
				topCos = Mathf.Cos( standardMinPhi = minPhi_);
			}
			else {
				topCos			= 1.0f;
				standardMinPhi	= 0.0f;
			}

			int bottomDivCnt	= IsBottomMerged ? 1 : 0;
			int topDivCnt		= IsTopMerged    ? 1 : 0;
			// Example: theta 12, phi 4, bottom merged, top not, ProjectY gives 1 + (-1 + 1 + 4) *
			// 12 = 49 vertices. PolarCoord adds a seam column, making each row hold divThetaCnt +
			// 1 vertices.
			int vertsSz			= bottomDivCnt + topDivCnt
								 + (-bottomDivCnt - topDivCnt + 1 + divPhiCnt_) * (divThetaCnt_ + (uvType_ == UVType.PolarCoord ? 1 : 0));
			Vector3[] verts		= new Vector3[vertsSz];
			Vector2[] uvs      	= new Vector2[vertsSz];
			
			for( int ti = 0; ti < divThetaCnt_ + 1;  ti++ ) {
				for( int pi = 0; pi < divPhiCnt_ + 1; pi++ ) {
					float fti	= (float)ti / (float)divThetaCnt_;
					float fpi	= (float)pi / (float)divPhiCnt_;
					float theta	= Mathf.Lerp( 0.0f            , 2.0f * Mathf.PI, fti);
					float phi	= Mathf.Lerp( minPhi_         , maxPhi_        , fpi);
					int   vi	= getVertIdx( ti, pi);
					verts[ vi]	= new Vector3(
										 Mathf.Cos(theta) * Mathf.Cos(phi)
										, Mathf.Sin(phi)
										, Mathf.Sin(theta) * Mathf.Cos(phi)
									);

					if( uvType_ == UVType.ProjectY) {
						// uvSwing_ blends the cosine projection with one linear in latitude: at
						// phi -π/4 with standardMinPhi 0, that is 0.707 versus 0.5, and a swing of
						// 0.5 gives about 0.604.
						float r 	= Mathf.Lerp( Mathf.Cos(phi) / topCos, (Mathf.PI / 2.0f - Mathf.Abs(phi)) / (Mathf.PI / 2.0f - Mathf.Abs(standardMinPhi)), uvSwing_ );
						uvs[vi]		= new Vector2(
										  Mathf.Cos(theta) * r / 2.0f + 0.5f
										, Mathf.Sin(theta) * r / 2.0f + 0.5f
										);
					}
					else {
						// At a merged pole every column writes the same index, so the pole keeps
						// the values from the last column (u = 1).
						uvs[vi]		= new Vector2(
										  fti
										, fpi
										);
					}
				}
			}

			// -------------------------
			idxLst_.Clear();
			for( int ti = 0; ti < divThetaCnt_; ti++ ) {
				for( int pi = 0; pi < divPhiCnt_; pi++ ) {
					// Two triangles per grid cell; in cells touching a merged pole two of the
					// corners share an index, so one triangle has zero area.
					idxLst_.Add( getVertIdx(ti  ,pi  ));
					idxLst_.Add( getVertIdx(ti+1,pi  ));
					idxLst_.Add( getVertIdx(ti  ,pi+1));
					idxLst_.Add( getVertIdx(ti+1,pi  ));
					idxLst_.Add( getVertIdx(ti+1,pi+1));
					idxLst_.Add( getVertIdx(ti  ,pi+1));
				}
			}
			int[]    indexes	= idxLst_.ToArray();

			rebuildCore(
				  verts
				, indexes
				, uvs0: uvs
				, mat: mat
			);
		}
		
		// -------------------------------------------
		private bool		IsBottomMerged	{ get{ return minPhi_ <= -1.5707; } }
		private bool		IsTopMerged		{ get{ return  1.5707f <= maxPhi_; } }
		
		private int			getVertIdx(
			  int thetaIdx, int phiIdx
		)
		{
			if( IsBottomMerged && phiIdx == 0 ) {
				return 0;
			}
			if( IsTopMerged && phiIdx == divPhiCnt_ ) {
				return IsBottomMerged ? 1 : 0;
			}
			int otherMergedCnt = (IsBottomMerged ? 1 : 0) + (IsTopMerged ? 1 : 0);

			// Example with bottom merged, divPhi 4 and ProjectY: (ti, pi) maps to pi + (ti % 12) *
			// 4, so ti 12 wraps onto column 0 and the highest index is 4 + 11*4 = 48.
			return otherMergedCnt + phiIdx - (IsBottomMerged ? 1 : 0) + (uvType_ == UVType.PolarCoord ? thetaIdx : thetaIdx % divThetaCnt_) * (1 - otherMergedCnt + divPhiCnt_);
		}
	}
}
