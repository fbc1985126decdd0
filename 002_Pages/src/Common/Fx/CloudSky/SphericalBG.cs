/*
 * Wraps MeshBuilderSphericalBG as a component that, also in edit mode, builds a sphere-band
 * backdrop into its own mesh. Awake creates the mesh and the builders and calls rebuild. rebuild,
 * which is also on the context menu, feeds the serialized band settings to the builder, rebuilds
 * the bounds builder and applies both to the mesh and renderer.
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
	[AddComponentMenu("Common/Fx/CloudSky/SphericalBG")]
	public sealed class SphericalBG : MonoBehaviourEx
	{
		[SerializeField] private Material	mat_	= null;
		/// <summary>
		/// The sliders stop at ±1.5708, just past the builder's ±1.5707 merge threshold, so the
		/// default minPhi closes the bottom with a single pole vertex.
		/// </summary>
		[SerializeField, Slider(-1.5708f,1.5708f)] private float	minPhi_			= -1.5708f;
		[SerializeField, Slider(-1.5708f,1.5708f)] private float	maxPhi_			= 0.0f;
		/// <summary>
		/// ProjectY maps the band as a top-down disc; PolarCoord uses grid UVs with a duplicated
		/// seam column.
		/// </summary>
		[SerializeField] private MeshBuilderSphericalBG.UVType	uvType_					= MeshBuilderSphericalBG.UVType.ProjectY;
		[SerializeField, Range(0f,1f)]	private float	uvSwing_	= 0f;

		/// <summary>
		/// Defaults give 12 columns by 4 rows, running from the bottom pole to the equator.
		/// </summary>
		[SerializeField, Slider( 4, 32)]	private int	divThetaCnt_	= 12;
		[SerializeField, Slider( 2, 16)]	private int	divPhiCnt_		= 4;

		private Mesh							mesh_ 			    = null;
		private MeshFilter						meshFilter_ 	    = null;
		private MeshRenderer					renderer_ 		    = null;
		private MeshBuilderSphericalBG			meshBldrBG_ 	    = null;
		private SpaceBox.MeshBuilderExBounds	meshBldrExBounds_ 	= null;
		
		// ===================================================================
		private void Awake()
		{
			mesh_			    = new Mesh();
			// DontSave keeps the generated mesh out of the saved scene, so it is destroyed in
			// OnDestroy.
			mesh_.hideFlags		= HideFlags.DontSave;
			meshFilter_ 	    = GetComponent<MeshFilter>();
			meshFilter_.sharedMesh 	= mesh_;
			renderer_ 		    = GetComponent<MeshRenderer>();

			meshBldrBG_ 	    = new MeshBuilderSphericalBG();
			meshBldrExBounds_	= new SpaceBox.MeshBuilderExBounds();

			rebuild();
		}

		// ---------------------------------------------------
		private void OnDestroy()
		{
			DestroyImmediate( mesh_ );
		}

		// ---------------------------------------------------
		[ContextMenu("rebuild")]
		private void rebuild()
		{
			// Runs Awake when the builder is missing, so the context menu can rebuild on its own.
			if( meshBldrBG_ == null ) {
				Awake();
			}

			meshBldrBG_.rebuild( divThetaCnt_, divPhiCnt_, minPhi_, maxPhi_, uvType_, uvSwing_, mat_);
			meshBldrExBounds_.rebuild();

			// -----------------------------------------------
			SpaceBox.MeshBuilderBase.aplly(
				  mesh_
				, renderer_
				, meshBldrBG_
				, meshBldrExBounds_
				);
		}

	}
}
