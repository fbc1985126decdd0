/*
 * Runs in edit mode as well and assembles one mesh from several parts: a dome per bodies_ entry, a
 * ring per rings_ entry and a bounds builder. Awake creates an unsaved mesh, attaches it to the
 * MeshFilter and calls rebuild. rebuild regenerates every part from the inspector parameters and
 * hands all the builders to MeshBuilderBase.aplly together with the mesh and renderer. Before each
 * camera renders, OnWillRenderObject turns the object so that its rotated -Z axis points at that
 * camera.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using NaughtyAttributes;
using Common;
using Common.Fx.Planet;
using Common.Fx.ShellPtcl;
using Common.Fx.SpaceBox;

namespace Common.Fx.Planet
{
  [ExecuteInEditMode()]
  [AddComponentMenu("Common/Fx/Planet/Root")]
  [RequireComponent(typeof(MeshFilter))]
  [RequireComponent(typeof(MeshRenderer))]

  public sealed class Root : MonoBehaviourEx
  {
    [Serializable]
    private sealed class BodyParam
    {
      /// <summary>
      /// Chooses between rebuild_ModeSquare and rebuild_ModeTriangle.
      /// </summary>
      public enum MeshType : int
      {
        Square,
        Triangle,
      }
      
      public MeshType   meshType;
      /// <summary>
      /// divCnt0 is the grid division count in square mode and the ring count in triangle mode;
      /// divCnt1 is used only in triangle mode, as the number of rings that double their vertex
      /// count.
      /// </summary>
      [Slider( 4, 32)]
      public int        divCnt0     = 6;
      [Slider( 1, 10)]
      public int        divCnt1     = 4;
      [Range( 0.0f, 10.0f )]
      public float      curveScale  = 1.0f;
      [Range( 2.0f, 10.0f )]
      public float      curvePow    = 2.0f;
      /// <summary>
      /// Exponent that bends radii before the height is computed; for points inside radius 1,
      /// negative values push them outward and positive ones pull them toward the centre.
      /// </summary>
      [Range(-1.0f, 1.0f )]
      public float      curveSwingRate;
      public Material   material;
    }

    [Serializable]
    private sealed class RingParam
    {
      [Slider( 1, 4)]
      public int        divCntS     = 2;
      [Slider( 4, 32)]
      public int        divCntT     = 20;
      [Range( 0.0f, 2.0f)]
      public float      minS        = 0.8f;
      [Range( 0.0f, 2.0f)]
      public float      maxS        = 1.2f;
      /// <summary>
      /// Constant height of the ring plane in mesh space.
      /// </summary>
      public float      zOfs;
      /// <summary>
      /// Angle in radians added to every ring vertex; the range spans one full turn.
      /// </summary>
      [Range( 0.0f, 6.283185f )]
      public float      rot;
      public Material   material;
    }

    [SerializeField]
    private BodyParam[]                   bodies_;

    [SerializeField]
    private RingParam[]                   rings_;

    /// <summary>
    /// Base orientation; OnWillRenderObject applies the camera-facing turn on top of it.
    /// </summary>
    [SerializeField]
    private Quaternion                    defaultRot_ = Quaternion.identity;

    private Mesh                          mesh_;
    
    private MeshFilter                    meshFilter_;
    
    private MeshRenderer                  renderer_;

    private MeshBuilderParabola[]         meshBldrPrb_;

    private MeshBuilderRing[]             meshBldrRing_;
    
    private Common.Fx.SpaceBox.MeshBuilderExBounds       meshBldrExBounds_;

    /// <summary>
    /// Caches each camera's Transform so cam.transform is fetched once per camera.
    /// </summary>
    private Dictionary<Camera, Transform> camTransCache_  = new Dictionary<Camera, Transform>();

    private void Awake()
    {
      mesh_         = new Mesh();
      // DontSave keeps the generated mesh out of the saved scene; OnDestroy destroys it
      // explicitly.
      mesh_.hideFlags = HideFlags.DontSave;
      meshFilter_   = GetComponent< MeshFilter >();
      meshFilter_.sharedMesh =  mesh_;
      renderer_     = GetComponent< MeshRenderer >();
      meshBldrExBounds_  = new Common.Fx.SpaceBox.MeshBuilderExBounds();
      rebuild();
    }

    private void OnDestroy()
    {
      DestroyImmediate( mesh_ );
    }

    private void OnWillRenderObject()
    {
      Camera  cam;
      Transform camTrans;
      cam             = Camera.current;
      if( !camTransCache_.TryGetValue( cam, out camTrans ) )
      {
        camTrans      = cam.transform;
        camTransCache_.Add( cam, camTrans );
      }
      Vector3 pos;
      // localPosition and localRotation are relative to the parent, so the camera position is
      // converted into parent space when a parent exists.
      if( transform.parent == null )
      {
        pos           = camTrans.position;
      }
      else
      {
        pos           = transform.parent.worldToLocalMatrix.MultiplyPoint( camTrans.position );
      }
      {
        // Rotates the current facing axis defaultRot_*(0,0,-1) onto the direction from the object
        // to the camera; applying q after defaultRot_ keeps the base orientation, so with an
        // identity defaultRot_ the mesh's -Z faces the camera.
        var q         = Quaternion.FromToRotation( defaultRot_ *( new Vector3( 0.0f, 0.0f, -1.0f ) ), ( pos -transform.localPosition ).normalized );
        transform.localRotation  = q *defaultRot_;
      }
    }

    [ContextMenu( "rebuild" )]
    private void rebuild()
    {
      // Lets the context menu run before Awake; Awake assigns meshBldrExBounds_ before it calls
      // rebuild, so this does not loop.
      if( meshBldrExBounds_ == null )
      {
        Awake();
      }
      // Builders are recreated only when the entry count changes; otherwise the existing ones are
      // reused and rebuilt.
      if( meshBldrPrb_ == null || meshBldrPrb_.Length != bodies_.Length )
      {
        meshBldrPrb_          = bodies_ != null ? ( bodies_.Select( _ => new MeshBuilderParabola() ).ToArray() ) : new MeshBuilderParabola[ 0 ];
      }
      if( meshBldrRing_ == null || meshBldrRing_.Length != rings_.Length )
      {
        meshBldrRing_         = rings_ != null ? ( rings_.Select( _ => new MeshBuilderRing() ).ToArray() ) : new MeshBuilderRing[ 0 ];
      }
      for( int i = 0; i < bodies_.Length; i++ )
      {
        var b                 = bodies_[i];
        var curveParam        = new MeshBuilderParabola.CurveParam() { scale = b.curveScale, pow = b.curvePow, swingRate = b.curveSwingRate };
        switch( b.meshType )
        {
        case BodyParam.MeshType.Square:
          meshBldrPrb_[i].rebuild_ModeSquare( b.divCnt0, curveParam, b.material );
          break;
        case BodyParam.MeshType.Triangle:
          meshBldrPrb_[i].rebuild_ModeTriangle( b.divCnt0, b.divCnt1, curveParam, b.material );
          break;
        default:
          // Mesh types other than the two listed go to Diagnostics.Error.stop.
          Diagnostics.Error.stop();
          break;
        }
      }
      for( int i = 0; i < rings_.Length; i++ )
      {
        var r                 = rings_[i];
        meshBldrRing_[ i ].rebuild( r.divCntS, r.divCntT, r.minS, r.maxS, r.zOfs, r.rot, r.material );
      }
      meshBldrExBounds_.rebuild();
      // All builders go over in one array: bodies first, then rings, then the bounds builder.
      MeshBuilderBase.aplly( mesh_, renderer_
        , new MeshBuilderBase[] {  }
          .Concat( meshBldrPrb_ )
          .Concat( meshBldrRing_ )
          .Concat( new MeshBuilderExBounds[] { meshBldrExBounds_ } )
          .ToArray()
          );
    }
  }
}
