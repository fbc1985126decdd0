/*
 * Generates a domed mesh from a flat 2D point layout. The layout is either a regular grid covering
 * [-1,1] on both axes or concentric rings around the origin that start from a triangle. Both
 * rebuild methods clear and refill the shared vertex and index lists, then call buildCore.
 * buildCore bends the layout radially, derives UVs from it and lifts each point to a height of
 * scale times radius to the power pow. It then passes the result to rebuildCore.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Fx.SpaceBox;

namespace Common.Fx.Planet
{
  public sealed class MeshBuilderParabola : MeshBuilderBase
  {
    /// <summary>
    /// Shape of the dome: buildCore uses swingRate to bend radii, and scale and pow to set the
    /// height.
    /// </summary>
    public struct CurveParam
    {
      public float                          scale;
      public float                          pow;
      public float                          swingRate;
    }

    private List<Vector2>                 vertLst_    = new List<Vector2>();
    
    private List<int>                     idxLst_     = new List<int>();
    
    /// <summary>
    /// Angles of the vertices on the ring being built in triangle mode; edgeLstSub_ holds the
    /// previous ring's angles, and the two lists swap roles each ring.
    /// </summary>
    private List<float>                   edgeLst_    = new List<float>();

    private List<float>                   edgeLstSub_ = new List<float>();

    /// <summary>
    /// The grid has (divCnt+1)^2 vertices and 2*divCnt^2 triangles; divCnt 4 gives 25 vertices and
    /// 32 triangles.
    /// </summary>
    public void rebuild_ModeSquare( int divCnt, CurveParam curveParam, Material mat )
    {
      vertLst_.Clear();
      for( int dj = 0; dj <= divCnt; dj++ )
      {
        for( int di = 0; di <= divCnt; di++ )
        {
          var x = (float)di /(float)divCnt * 2.0f - 1.0f;
          var y = (float)dj /(float)divCnt * 2.0f - 1.0f;
          vertLst_.Add( new Vector2( x, y ) );
        }
      }

      idxLst_.Clear();
      for( int dj = 0; dj < divCnt; dj++ )
      {
        for( int di = 0; di < divCnt; di++ )
        {
          // Indices treat di as the row with stride divCnt+1 and dj as the column: idx0B is the
          // next row, idx1T the next column and idx1B the diagonal corner.
          var idx0T =  dj      + di      *( divCnt + 1 );
          var idx0B = idx0T    +        ( divCnt + 1 );
          var idx1T = idx0T    + 1;
          var idx1B = idx0B    + 1;
          // Cells whose di and dj fall on the same side of divCnt/2 split along one diagonal and
          // the rest along the other, so the diagonals mirror across the middle; with divCnt 4,
          // cell di=1,dj=1 takes the first split and di=3,dj=1 the second, and an odd divCnt such
          // as 5 splits at 2.
          if( ( di < divCnt /2 ) == ( dj < divCnt /2 ) )
          {
            idxLst_.Add( idx0T );
            idxLst_.Add( idx0B );
            idxLst_.Add( idx1T );
            idxLst_.Add( idx1T );
            idxLst_.Add( idx0B );
            idxLst_.Add( idx1B );
          }
          else
          {
            idxLst_.Add( idx0T );
            idxLst_.Add( idx1B );
            idxLst_.Add( idx1T );
            idxLst_.Add( idx0T );
            idxLst_.Add( idx0B );
            idxLst_.Add( idx1B );
          }
        }
      }

      buildCore( curveParam, mat );
    }

    /// <summary>
    /// Starts with a triangle of radius 1/divCntS and adds divCntS-1 rings out to radius 1; each of
    /// the first divCntT added rings has twice as many vertices as the one inside it, and later
    /// rings keep the count, so divCntS 3 with divCntT 1 gives 3, 6 and 6 vertices, 15 in all.
    /// </summary>
    public void rebuild_ModeTriangle( int divCntS, int divCntT, CurveParam curveParam, Material mat )
    {
      vertLst_.Clear();
      idxLst_.Clear();
      edgeLst_.Clear();
      
      var divR  = 1.0f /divCntS;
      // The lambda reads divR when it is called, so reassigning divR in the ring loop sets the
      // radius of every later point.
      var pointsCreator = new System.Action<float>( (theta) =>
      {
        vertLst_.Add( new Vector2( Mathf.Cos( theta ), Mathf.Sin( theta ) ) *divR );
        edgeLst_.Add( theta );
      } );

      pointsCreator( 0.0f );
      pointsCreator( Mathf.PI *2.0f /3.0f );
      pointsCreator( Mathf.PI *4.0f /3.0f );

      idxLst_.Add( 0 );
      idxLst_.Add( 2 );
      idxLst_.Add( 1 );

      //mid points
      var firstPtCnt     = 0;
      // dstLinkPtCnt walks the previous ring's vertex indices and firstPtCnt marks where that ring
      // starts; rings are appended contiguously, so the new ring begins right after the previous
      // ring's last vertex.
      var dstLinkPtCnt   = 0;
      for( int i = 1; i < divCntS; i++ )
      {
        divR              = ( 1.0f +i )/divCntS;
        // Clearing before the swap empties the list that becomes edgeLst_ for the new ring, while
        // edgeLstSub_ keeps the previous ring's angles.
        edgeLstSub_.Clear();
        {
          var wk = edgeLst_;
          edgeLst_    = edgeLstSub_;
          edgeLstSub_ = wk;
        }
        var edgeLstSubCnt = edgeLstSub_.Count;
        for( int ei =0; ei < edgeLstSubCnt; ei++ )
        {
          var modeLast      = ( ei == edgeLstSubCnt -1 );
          // Midpoint angle to the next vertex; the last vertex pairs with the first one plus 2π,
          // so on the first ring 4π/3 gives 5π/3.
          var theta         = ( edgeLstSub_[ei] +( modeLast ? Mathf.PI *2.0f : edgeLstSub_[ei +1] ) )*0.5f;
          var idx0T         =   dstLinkPtCnt;
          var idx0B         =   modeLast ? firstPtCnt : dstLinkPtCnt +1;
         
          if( divCntT <= 0 )
          {
            pointsCreator( edgeLstSub_[ei] );

            var srcLinkPt   =   vertLst_.Count -1;
            // For the last edge the next new-ring vertex wraps to the new ring's first one, which
            // is the index right after the previous ring's last vertex dstLinkPtCnt.
            var dstNextPt   =   modeLast ? ( dstLinkPtCnt +1 ) : ( vertLst_.Count );
            idxLst_.Add( dstNextPt );
            idxLst_.Add( idx0T );
            idxLst_.Add( idx0B );
            idxLst_.Add( dstNextPt );
            idxLst_.Add( srcLinkPt );
            idxLst_.Add( idx0T );
          }
          else
          {
            // A vertex at the old angle plus one at the midpoint doubles the ring; the midpoint
            // vertex fans three triangles to the two old vertices and its new neighbours.
            pointsCreator( edgeLstSub_[ei] );
            pointsCreator( theta );

            var srcLinkPt   =   vertLst_.Count -2;
            var srcCenter   =   vertLst_.Count -1;
            var dstNextPt   =   modeLast ? ( dstLinkPtCnt +1 ) : ( vertLst_.Count );
            idxLst_.Add( srcCenter );
            idxLst_.Add( idx0B );
            idxLst_.Add( dstNextPt );
            idxLst_.Add( srcCenter );
            idxLst_.Add( idx0T );
            idxLst_.Add( idx0B );
            idxLst_.Add( srcCenter );
            idxLst_.Add( srcLinkPt );
            idxLst_.Add( idx0T );
          }
          dstLinkPtCnt++;
        }
        
        firstPtCnt = dstLinkPtCnt;
       
        // Counting down means only the first divCntT rings are subdivided.
        divCntT--;
      }

      buildCore( curveParam, mat );
    }

    private void buildCore( CurveParam curveParam, Material mat )
    {
      var idxs    = idxLst_.ToArray();
      var uvs     = vertLst_.Select(
        ( i ) =>
        {
          // Scales each point by r2^swingRate, moving radius r to r^(1+2*swingRate): swingRate 0.5
          // turns r 0.5 into 0.25, while r 1 stays put; points at the centre are returned
          // unchanged because Pow of zero with a negative exponent is infinite.
          var r2 = i.x * i.x +i.y * i.y;
          if( r2 < 1e-6f ) return i;
          return i *Mathf.Pow( r2, curveParam.swingRate );
        } ).ToArray();

      var uvs2    = uvs.Select(
        (i) =>
        {
          // Maps the bent positions from [-1,1] to [0,1] for the UVs.
          return ( i +new Vector2( 1, 1 ) ) *0.5f;
        } ).ToArray();

      var vp      = uvs.Select(
        (i) =>
        {
          // Height is scale*r^pow from the bent positions; scale 1 and pow 2 give z = r², so z is
          // 1 at radius 1.
          return new Vector3( i.x, i.y, curveParam.scale *Mathf.Pow( i.x * i.x + i.y * i.y, curveParam.pow / 2.0f ) );
        } ).ToArray();
      
      rebuildCore(
          vp
        , idxs
        , null
        , null
        , ( UV )uvs2
        , null
        , null
        , null
        , mat );
    }
  }
}
