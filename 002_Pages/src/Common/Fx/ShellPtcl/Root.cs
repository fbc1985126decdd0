/*
 * Component that owns a generated mesh and a material built from a hidden shader. Awake creates
 * the mesh and a MeshBuilder seeded from the frame count and instance ID. setup then makes a
 * material carrying the texture and gravity value and configures the builder with PARTICLE_CNT,
 * the UV grid and the scaled size. Each shot call passes kindID, position, velocity and omega to
 * the builder and rebuilds the mesh at once.
 */
using UnityEngine;
using Common;

namespace Common.Fx.ShellPtcl
{
  [ExecuteInEditMode()]
  [AddComponentMenu("Common/Fx/ShellPtcl/Root")]
  [RequireComponent(typeof(MeshFilter))]
  [RequireComponent(typeof(MeshRenderer))]

  public sealed class Root : MonoBehaviourEx
  {
    [SerializeField, HideInInspector]
    private Shader                                shader_;
    [SerializeField]
    private const int                             PARTICLE_CNT  = 32;
    [SerializeField]
    private Texture2D                             mainTex_;
    
    [SerializeField]
    private int                                   uvDivX_       = 1;
    /// <summary>
    /// Passed to MeshBuilder.setup together with uvDivX_ as the UV division counts.
    /// </summary>
    [SerializeField]
    private int                                   uvDivY_       = 3;
    [SerializeField]
    private Vector2                               size_         = new Vector2( 3, 1 );
    /// <summary>
    /// Multiplies size_ before setup: the defaults (3,1) and 0.1 give (0.3,0.1).
    /// </summary>
    [SerializeField]
    private float                                 sizeRate_     = 0.1f;
    
    /// <summary>
    /// Written into the material's _Gravity property.
    /// </summary>
    [SerializeField]
    private float                                 g_            = -1f;


    private Material                              mat_          = null;
    
    private Mesh                                  mesh_;
    
    private MeshFilter                            meshFilter_;
    
    private MeshRenderer                          renderer_;
    
    private MeshBuilder                           meshBldr_;

    public void shot( int kindID, Vector3 pos, Vector3 v, float omega )
    {
      meshBldr_.shot( kindID, pos, v, omega );
      meshBldr_.rebuild( mesh_ );
    }

    private void Awake()
    {
      mesh_         = new Mesh();
      mesh_.hideFlags = HideFlags.DontSave;
      meshFilter_   = GetComponent< MeshFilter >();
      meshFilter_.sharedMesh = mesh_;
      renderer_     = GetComponent< MeshRenderer >();

      // The seed mixes the frame count with the instance ID, so components created in the same
      // frame still get different seeds; in C#'s default unchecked context, the cast wraps a
      // negative sum to a large uint.
      meshBldr_     = new MeshBuilder( ( uint )( Time.frameCount +GetInstanceID() ) );
      setup();
    }

    private void OnDestroy()
    {
      DestroyImmediate( mat_ );
      mat_               = null;
      DestroyImmediate( mesh_ );
    }

    [ContextMenu( "setup" )]
    private void setup()
    {
      // Lets the context menu run before Awake; Awake assigns meshBldr_ before it calls setup, so
      // this does not loop.
      if( meshBldr_ == null )
      {
        Awake();
      }

      // Destroying the previous material first keeps repeated setup calls from leaving materials
      // behind.
      DestroyImmediate( mat_ );
      mat_                = new Material( shader_ );
      mat_.SetTexture( "_MainTex", mainTex_ );
      mat_.SetFloat(   "_Gravity", g_ );
      meshBldr_.setup( PARTICLE_CNT, uvDivX_, uvDivY_, size_ *sizeRate_, mat_, mesh_, renderer_ );
    }
  }
}
