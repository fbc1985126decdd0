/*
 * Builds a mesh of randomly placed textured quads with MeshBuilderColony and shows it through this
 * object's renderer. Every rebuild replaces a private copy of srcMat_ whose render queue comes
 * from renderQueue_, so the source material asset stays unchanged. The mesh and the copy are both
 * destroyed with the component.
 */
using UnityEngine;
using UnityEngine.Serialization;
using NaughtyAttributes;
using Core.Fx;

namespace Common.Fx.CloudSky
{
	// ===========================================================================
	// ===========================================================================
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
	[AddComponentMenu("Common/Fx/CloudSky/Colony")]
	public sealed class Colony : MonoBehaviourEx
	{
		/// <summary>
		/// Keeps values saved under the old field name now that mat_ holds the runtime copy.
		/// </summary>
		[FormerlySerializedAs("mat_")]
		[SerializeField] private Material	srcMat_	= null;

		[SerializeField] private Color		col_		= new Color( 1f,1f,1f,1f);
		[SerializeField] private int		particleCnt_	= 30;
		[SerializeField] private int		uvDivX_			= 1;
		[SerializeField] private int		uvDivY_			= 2;
		[SerializeField] private Vector2	size_			= new Vector2( 1, 1);
		[SerializeField] private Vector3	range_			= new Vector3( 10, 10, 1);
		[Slider(1100, 1900), SerializeField]
		private int					renderQueue_		=   1500;

		private Mesh		mesh_ 				= null;
		private MeshFilter	meshFilter_			= null;
		private MeshRenderer	renderer_ 			= null;
		private Material	mat_				= null;
		private MeshBuilderColony	meshBldrColony_ 	= null;
		private SpaceBox.MeshBuilderExBounds
							meshBldrExBounds_ 	= null;
		
		// ===================================================================
		private void Awake()
		{
			mesh_			    = new Mesh();
			mesh_.hideFlags		= HideFlags.DontSave;
			meshFilter_ 	    = GetComponent<MeshFilter>();
			meshFilter_.sharedMesh 	= mesh_;
			renderer_ 		    = GetComponent<MeshRenderer>();

			// The seed mixes the frame count with this instance's ID, so different instances get
			// different layouts; later rebuilds reuse the same seed.
			meshBldrColony_ 	= new MeshBuilderColony( (uint)(Time.frameCount + GetInstanceID()));
			meshBldrExBounds_ 	= new SpaceBox.MeshBuilderExBounds();

			rebuild();
		}
		
		// ---------------------------------------------------
		private void OnDestroy()
		{
			// The material copy and the mesh are both created here rather than loaded, so they are
			// destroyed by hand.
			DestroyImmediate( mat_ );
			mat_	= null;
			DestroyImmediate( mesh_ );
		}

		// ---------------------------------------------------
		[ContextMenu("rebuild")]
		private void rebuild()
		{
			if( meshBldrColony_ == null ) {
				Awake();
			}

			// The previous copy is destroyed before a new one is made, so repeated rebuilds do not
			// pile up materials.
			DestroyImmediate( mat_);
			mat_ 		= new Material( srcMat_);
			// Only the copy gets the render queue; srcMat_ keeps its own.
			mat_.renderQueue= renderQueue_;

			meshBldrColony_.rebuild( particleCnt_, uvDivX_, uvDivY_, size_, range_, col_, mat_);
			meshBldrExBounds_.rebuild();

			// -----------------------------------------------
			SpaceBox.MeshBuilderBase.aplly(
				  mesh_
				, renderer_
				, meshBldrColony_
				, meshBldrExBounds_
				);
		}

	}
}
