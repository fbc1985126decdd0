/*
 * Draws a background mesh whose material receives, every frame, the battle camera's off-screen
 * texture and a color that eases toward the public color field. Awake finds that camera's
 * OffScreenRenderer, builds the mesh once through MeshBuilderBG and the bounds builder, and resets
 * the color to transparent black. Update then sets _CapTex and _Color on one MaterialPropertyBlock
 * and applies it to the renderer. Shader property IDs are looked up once and shared by all
 * instances through a static field.
 */
using UnityEngine;
using Core.Fx;
using Timer;

namespace Common.Fx.AuraSky
{
	// ===========================================================================
	// ===========================================================================
	[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
	[AddComponentMenu("Common/Fx/AuraSky/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		[SerializeField] private Material	matBack_	= null;

		// ---------------------------------------------
		private class ShaderNHash
		{
			public readonly int spd;
			public readonly int col;
			public readonly int capTex;
			
			public ShaderNHash()
			{
				spd		= Shader.PropertyToID("_Spd");
				col		= Shader.PropertyToID("_Color");
				capTex	= Shader.PropertyToID("_CapTex");
			}
		}

		// ---------------------------------------------
		[SerializeField] private int	bgDivX_			= 12;
		[SerializeField] private int	bgDivY_			= 6;
		[SerializeField] private float	phiRange_		= 1.94f;		// 1.94f くらい = + 約22.0度
		
		// ---------------------------------------------
		private static ShaderNHash				shaderNHash_g 		= null;
		
		// ---------------------------------------------
		private Mesh							mesh_ 				= null;
		private MeshFilter						meshFilter_ 		= null;
		private MeshRenderer					renderer_ 			= null;
		private MaterialPropertyBlock			matPropBlock_		= null;
		private MeshBuilderBG					meshBldrBG_ 		= null;
		private SpaceBox.MeshBuilderExBounds	meshBldrExBounds_ 	= null;
		private OffScreenRenderer				ofRenderer_			= null;

		/// <summary>
		/// Target color; the shown color only approaches it gradually in Update.
		/// </summary>
		public Color	color		= new Color(0.5f,0.5f,0.5f,0.5f);
		private Color	curCol_		= new Color(0.0f,0.0f,0.0f,0.0f);

		// ===================================================================
		public void	reset()
		{
			// Needs matPropBlock_ and shaderNHash_g from Awake; the zeroed color reaches the
			// renderer on the next Update, when the block is applied.
			curCol_		= new Color(0.0f, 0.0f, 0.0f, 0.0f);
			matPropBlock_.SetColor( shaderNHash_g.col, curCol_);
		}

		// ---------------------------------------------
		private void Awake()
		{
			// Requires the battle camera to exist at Awake time and to carry an OffScreenRenderer,
			// since Update reads its Id every frame.
			ofRenderer_			= BattleCameraSwitcher.Instance.BattleCamera.GetComponent<OffScreenRenderer>();
			if( shaderNHash_g == null ) {
				 shaderNHash_g = new ShaderNHash();
			 }

			mesh_ 			    = new Mesh();
			meshFilter_		    = GetComponent<MeshFilter>();
			meshFilter_.sharedMesh 	= mesh_;

			renderer_		    = GetComponent<MeshRenderer>();
			renderer_.shadowCastingMode
					            = UnityEngine.Rendering.ShadowCastingMode.Off;
			renderer_.receiveShadows= false;
			
			matPropBlock_	    = new MaterialPropertyBlock();

			meshBldrBG_ 		= new MeshBuilderBG();
			meshBldrExBounds_ 	= new SpaceBox.MeshBuilderExBounds();

			rebuild();

			// Starts the displayed color at transparent black so it fades in toward color.
			reset();
		}

		// ---------------------------------------------
		private void	Update()
		{
			var pOfRenderer = OffScreenRenderer.getTargetTexture( ofRenderer_.Id );
			// When no target texture is available, the block keeps whatever texture it was given
			// earlier.
			if( pOfRenderer != null ) {
				matPropBlock_.SetTexture( shaderNHash_g.capTex, pOfRenderer );
			}

			float dt		= Timer.Statics.fixedDeltaT( mainLocalRate:2.0f, isUnscaled:false );
			// Each channel moves toward color by at most 0.1 * dt per call: with dt 0.5 the step
			// is 0.05, so red goes from 0 to 0.5 in ten updates.
			curCol_			= new Color(
								curCol_.r + Mathf.Clamp( color.r - curCol_.r, -0.1f * dt, 0.1f * dt),
								curCol_.g + Mathf.Clamp( color.g - curCol_.g, -0.1f * dt, 0.1f * dt),
								curCol_.b + Mathf.Clamp( color.b - curCol_.b, -0.1f * dt, 0.1f * dt),
								curCol_.a + Mathf.Clamp( color.a - curCol_.a, -0.1f * dt, 0.1f * dt)
							);
			matPropBlock_.SetColor( shaderNHash_g.col, curCol_);
			renderer_.SetPropertyBlock( matPropBlock_);
		}

		// ---------------------------------------------
		[ContextMenu("rebuild")]
		private void rebuild()
		{
			// Creates the builders through Awake if they are missing, so the context menu entry
			// can run on its own.
			if( meshBldrBG_ == null ) {
				Awake();
			}

			meshBldrBG_.rebuild( bgDivX_, bgDivY_, phiRange_, matBack_);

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
