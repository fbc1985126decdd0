/*
 * Camera image effect that warps the rendered frame with two scrolling distortion textures. Each
 * OnRenderImage first checks that both layers have a texture and the shader material can be
 * created. If so, it sets each layer's texture, tiling and offset, and strength (scaled by power)
 * on the material and blits through it; otherwise it copies the frame unchanged. setOverwriteParam
 * lets an OverwriteParam asset replace all these settings at once.
 */
using System;
using UnityEngine;

namespace Common.Fx.DistortionPostFx
{
	// ===========================================================================
	// ===========================================================================
	[ExecuteInEditMode]
	[RequireComponent(typeof(Camera))]
	[AddComponentMenu("Common/Fx/DistortionPostFx")]
	public sealed class PostFx : UnityStandardAssets.ImageEffects.PostEffectsBase
	{
		// ---------------------------------------------
		[Serializable]
		public class DistParam
		{
			/// <summary>
			/// A layer counts as usable only when tex is set.
			/// </summary>
			public Texture tex;
			public float power			= 1.0f;
			public Vector2 scale		= Vector2.one;
			public Vector2 speed		= Vector2.one;
			
			// -------------------------------------------------------
			public bool checkResources()
			{
				// Called by CheckResources for both layers; either layer lacking a texture
				// disables the whole effect.
				return tex != null;
			}
		}

		// ---------------------------------------------
		private class SNHash
		{
			public int distTex0;
			public int distTex1;
			public int distTex0ST;
			public int distTex1ST;
			public int distPow0;
			public int distPow1;
			
			public SNHash()
			{
				distTex0	= Shader.PropertyToID("_DistTex0");
				distTex1	= Shader.PropertyToID("_DistTex1");
				distTex0ST	= Shader.PropertyToID("_DistTex0_ST");
				distTex1ST	= Shader.PropertyToID("_DistTex1_ST");
				distPow0	= Shader.PropertyToID("_DistPow0");
				distPow1	= Shader.PropertyToID("_DistPow1");
			}
		}
		
		// ---------------------------------------------
		[HideInInspector, SerializeField] private Shader			shader_;
		public DistParam				distParam0;
		public DistParam				distParam1;
		
		// ---------------------------------------------
		private Material				material_;
		public float power				= 0.005f;
		public float speed				= 0.1f;
		
		
		private static SNHash			sNHash_g;

		// ===================================================================
		// ===================================================================
		public void		setOverwriteParam( OverwriteParam param)
		{
			// Values are copied into the existing DistParam objects rather than replacing the
			// references, so distParam0, distParam1 and both layers of param must be non-null.
			distParam0.tex		= param.distParam0.tex;
			distParam0.power	= param.distParam0.power;
			distParam0.scale	= param.distParam0.scale;
			distParam0.speed	= param.distParam0.speed;
			distParam1.tex		= param.distParam1.tex;
			distParam1.power	= param.distParam1.power;
			distParam1.scale	= param.distParam1.scale;
			distParam1.speed	= param.distParam1.speed;
			power				= param.power;
			speed				= param.speed;
		}

		//  -------------------------------------------------
		public override bool CheckResources()
		{
			// A missing layer or a missing texture makes the effect unavailable; the
			// null-conditional turns a null DistParam into false.
			if( !(distParam0?.checkResources() ?? false) || !(distParam1?.checkResources() ?? false) ) {
				return false;
			}
			
			CheckSupport(false);
			// Creates the material from shader_ when needed and otherwise keeps the one passed in,
			// so material_ survives between frames until OnDisable.
			material_ = CheckShaderAndCreateMaterial(shader_, material_);
			if( null == material_ ) {
				return false;
			}
			if (!isSupported) {
				ReportAutoDisable ();
			}
			return isSupported;
		}

		// ---------------------------------------------
		void OnDisable ()
		{
			// Destroys the material so it is recreated by the next CheckResources after the effect
			// is re-enabled.
			if( null != material_ ) {
				Destroy (material_);
			}
			material_ = null;
		}

		//  -------------------------------------------------
		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			// A near-zero power skips the shader and copies the frame directly.
			if( power < 0.00001f || !CheckResources() ) {
				Graphics.Blit (source, destination);
				return;
			}

			if( sNHash_g == null ) {
				sNHash_g = new SNHash();
			}
				
			material_.SetTexture(	sNHash_g.distTex0,	distParam0.tex);
			material_.SetTexture(	sNHash_g.distTex1,	distParam1.tex);
			material_.SetVector(	sNHash_g.distTex0ST,	getSTParam( distParam0));
			material_.SetVector(	sNHash_g.distTex1ST,	getSTParam( distParam1));
			// The global power scales both layers: with the default 0.005 and a layer power of 1,
			// the shader gets 0.005.
			material_.SetFloat(		sNHash_g.distPow0,	distParam0.power * power);
			material_.SetFloat(		sNHash_g.distPow1,	distParam1.power * power);

			Graphics.Blit (source, destination, material_, 0);
		}

		private Vector4			getSTParam( DistParam param)
		{
			// Tiling in x is multiplied by the screen aspect ratio, so on 1920x1080 a scale of 1
			// becomes about 1.78; the offsets scroll with Time.fixedTime times speed times the
			// layer's speed.
			return new Vector4(
				  param.scale.x * Screen.width / Screen.height
				, param.scale.y
				, param.speed.x * speed * Time.fixedTime
				, param.speed.y * speed * Time.fixedTime
				);
		}
	}
}
