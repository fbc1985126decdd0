/*
 * Builds a flat annulus at the constant height zOfs. A grid of (s,t) parameters in [0,1] becomes a
 * radius between minS and maxS and an angle of 2πt plus rot. The raw parameters also serve as UVs
 * before the result goes to rebuildCore.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Fx.SpaceBox;

namespace Common.Fx.Planet
{
  public sealed class MeshBuilderRing : MeshBuilderBase
  {
    private List<Vector2>                 vertLst_    = new List<Vector2>();
    
    private List<int>                     idxLst_     = new List<int>();


    /// <summary>
    /// divCntS splits the width and divCntT the circumference; the defaults 2 and 20 give 63
    /// vertices and 80 triangles. The t=0 and t=1 rows land on the same positions but keep separate
    /// UVs, closing the ring along a seam.
    /// </summary>
    public void rebuild( int divCntS, int divCntT, float minS, float maxS, float zOfs, float rot, Material mat )
    {
      vertLst_.Clear();
      for( int tj = 0; tj <= divCntT; tj++ )
      {
        for( int si = 0; si <= divCntS; si++ )
        {
          var s = (float)si /(float)( divCntS );
          var t = (float)tj /(float)( divCntT );
          vertLst_.Add( new Vector2( s, t ) );
        }
      }

      idxLst_.Clear();
      for( int tj = 0; tj < divCntT; tj++ )
      {
        for( int si = 0; si < divCntS; si++ )
        {
          // Vertices are row-major with s varying fastest, so the row stride is divCntS+1.
          var idx0      =  si     +  tj     *( divCntS +1 );
          var idx1      =  idx0   + 1;
          var idx2      =  idx0   +( divCntS + 1 );
          var idx3      =  idx1   +( divCntS + 1 );
          idxLst_.Add( idx3 );
          idxLst_.Add( idx1 );
          idxLst_.Add( idx2 );
          idxLst_.Add( idx1 );
          idxLst_.Add( idx0 );
          idxLst_.Add( idx2 );
        }
      }

      var idxs    = idxLst_.ToArray();
      var uvs     = vertLst_.ToArray();
      
      var vp      = vertLst_.Select(
        (i) =>
        {
          var r = Mathf.Lerp( minS, maxS, i.x );
          var theta = Mathf.PI *2.0f *i.y;
          var x = Mathf.Cos( theta +rot ) *r;
          var y = Mathf.Sin( theta +rot ) *r;
          return new Vector3( x, y, zOfs );
        } ).ToArray();
      
      rebuildCore(
          vp
        , idxs
        , null
        , null
        , ( UV )uvs
        , null
        , null
        , null
        , mat );
    }
  }
}
