/*
 * Drives an avatar's materials every frame from inspector-tunable fields and an Animator. reset
 * splits the avatar's opaque materials into body, arm-attachment and leg-attachment groups and
 * collects the transparent ones. update then pushes the visibility and idle-glitch flags to the
 * Animator, advances the arm and leg glitch timers and writes shader parameters to each group. A
 * force-glitch amount, raised per part by that part's timer, can switch Normal materials to the
 * Holo shader and push parameters toward the ForceGlitchPrm targets. Shader property and animator
 * hashes sit in static fields shared by all instances and are built on the first update.
 */
using System;
using System.Linq;
using UnityEngine;
using Common;
using Common.Avatar;
using PMath;

namespace Pages.Frame.Hanger.MatCtrl
{
	/// <summary>
	/// アバター。
	/// </summary>
	public sealed class AvatarMat : MonoBehaviourEx
	{
		/// <summary>
		/// 表示モード。
		/// </summary>
		public enum Mode
		{
			/// <summary>通常</summary>
			Normal,
			/// <summary>ホログラム</summary>
			Holo,
			/// <summary>非表示</summary>
			Hidden,
		}

		/// <summary>
		/// 強制グリッチ用のパラメータ。
		/// </summary>
		[Serializable]
		private class ForceGlitchPrm
		{
			/// <summary>VWave No.0参照</summary>
			public float vWave = 0.004f;
			/// <summary>CWave No.0参照</summary>
			public float cWave = 0.264f;
			/// <summary>FxCol No.0参照</summary>
			public Color fxCol = new Color32( 115, 153, 230, 000 );
			/// <summary>DotA No.0参照</summary>
			public float dotA = 0.176f;
			/// <summary>GlitchScale No.0参照</summary>
			public Vector2 glitchScale = new Vector2( 0.001f, 0.1f );
			/// <summary>GlitchPow No.0参照</summary>
			public float glitchPow = 0.326f;
			/// <summary>GlitchCol No.0参照</summary>
			public float glitchCol = 0.027f;
		}

		/// <summary>
		/// Plays the Hidden state on reset and receives the Visible and Glitch flags on every
		/// update.
		/// </summary>
		[SerializeField]
		private Animator mainAnim_;

		[SerializeField]
		private Texture glitchTex_ = null;

		/// <summary>
		/// Indexed by the Mode value (Normal 0, Holo 1, Hidden 2), so the order must match the enum
		/// and any mode in use needs an entry.
		/// </summary>
		[SerializeField]
		private Shader[] shader_ = null;

		/// <summary>
		/// In and out curves shared by the arm and leg timers; their values become force-glitch
		/// amounts.
		/// </summary>
		[SerializeField]
		private AnimationCurve equSPGlitchIn_;
		[SerializeField]
		private AnimationCurve equSPGlitchOut_;

		/// <summary>
		/// Targets that the Holo parameters blend toward once force glitch passes one half.
		/// </summary>
		[SerializeField]
		private ForceGlitchPrm forceGlitchPrm_ = new ForceGlitchPrm();
		/// <summary>[0.0:通常 ～ 1.0:グリッチ]</summary>
		[Range( 0f, 1f )]
		public float forceGlitchAll = 0f;

		/// <summary>表示状態。</summary>
		public bool visible = false;

		/// <summary>表示モード。</summary>
		public Mode mode = Mode.Normal;
		/// <summary>アイドルグリッチ状態。</summary><remarks>アニメーションを操作する。</remarks>
		public bool isGlitch = false;

		/// <summary>[0.0:不透明 ～ 1.0:透明]</summary>
		[Range( 0f, 1f )]
		public float edgeA = 1f;

		/// <summary>[0.0:動かない ～ 0.5:歪みまくり]</summary>
		[Range( 0f, 0.5f )]
		public float vWave = 0.004f;
		/// <summary>[0.0:動かない ～ 1.0:激しい]</summary>
		[Range( 0f, 1f )]
		public float cWave = 0.023f;
		/// <summary>カラー波形とグリッチが反応する色</summary>
		public Color fxCol = new Color( 0.45f, 0.6f, 0.9f, 0.5f );
		/// <summary>[0.0:反応しない ～ 1.0:fxColに近いと別の色が出る]</summary>
		[Range( 0f, 1f )]
		public float uvEdge = 0.739f;
		/// <summary>[-0.5:下の方でのみ出る ～ +0.5:上の方でのみ出る]</summary>
		[Range( -0.5f, 0.5f )]
		public float minHeight = -0.5f;
		/// <summary>[-0.5:下の方でのみ出る ～ +0.5:上の方でのみ出る]</summary>
		[Range( -0.5f, 0.5f )]
		public float maxHeight = 0.5f;
		/// <summary>
		/// Angular speed and amplitude cap for the dot alpha flicker in Holo mode.
		/// </summary>
		private const float DOT_AB_BLINK_T = 100.0f;
		private const float DOT_AB_BLINK_RATE = 0.1f;
		/// <summary>[0.0:表示しない ～ 1.0:下地表示]</summary>
		[Range( 0f, 1f )]
		public float dotA = 0.176f;
		/// <summary>[x:0 ～ 1:1/1 ~ 0:1/∞]・[y:0 ～ 1:1/1 ~ 0:1/∞]</summary>
		public Vector2 glitchScale = new Vector2( 0.001f, 0.1f );
		/// <summary>[0.0:大きい ～ 1.0:小さい]</summary>
		[Range( 0f, 1f )]
		public float glitchPow = 0.326f;
		/// <summary>[0.0:出にくい ～ 1.0:出やすい]</summary>
		[Range( 0f, 1f )]
		public float glitchCol = 0.027f;

		/// <summary>
		/// 液盛りのアルファカット値
		/// UnlitShader-AvaT専用
		/// </summary>
		[Range(0.0f, 1f)]
		public float transparentCutoff = 1f;

		/// <summary>
		/// Opaque avatar materials with the arm and leg attachment materials removed; null until
		/// reset runs.
		/// </summary>
		private Material[] bodyMat_ = null;
		/// <summary>
		/// Arm and leg attachment materials, each driven by its own glitch timer.
		/// </summary>
		private Material[] spMatArm_ = null;
		private Material[] spMatLeg_ = null;
		/// <summary>
		/// Transparent materials, which only receive the cutoff value.
		/// </summary>
		private Material[] bodyTransparentMat_ = null;

		private EquSPGlitchAnim spGliAnimArm_;
		private EquSPGlitchAnim spGliAnimLeg_;

		/// <summary>模擬装備：腕装備のグリッチ中？</summary>
		public bool ForceGlitchArmSP { get { return spGliAnimArm_.Vis; } }
		/// <summary>模擬装備：脚装備のグリッチ中？</summary>
		public bool ForceGlitchLegSP { get { return spGliAnimLeg_.Vis; } }

		/// <summary>
		/// アニメーションイベント用。
		/// </summary>
		public void animEventSetMode2Normal()
		{
			mode = Mode.Normal;
		}

		/// <summary>
		/// アニメーションイベント用。
		/// </summary>
		public void animEventSetMode2Holo()
		{
			mode = Mode.Holo;
		}

		/// <summary>
		/// アニメーションイベント用。
		/// </summary>
		public void animEventSetMode2Hidden()
		{
			mode = Mode.Hidden;
		}

		/// <summary>
		/// リセット。
		/// </summary>
		public void reset( AliceAvatarProvider avator )
		{
			// Attachment materials are removed from the opaque list by reference match, so each
			// material sits in one group only; e.g. opaque [A,B,C] with arm [B] and leg [C] leaves
			// body [A].
			var mat = avator.NonTransparentMaterials.ToArray();

			spMatArm_ = avator.getArmAttach().SelectMany( i => i.AllMaterial ).ToArray();
			spMatLeg_ = avator.getLegAttach().SelectMany( i => i.AllMaterial ).ToArray();
			for( var i = 0; i < mat.Length; i++ ) {
				foreach( var j in spMatArm_ ) {
					if( j != mat[ i ] ) {
						continue;
					}
					mat[ i ] = null;
					break;
				}
				// Skips the leg search when the arm search has already cleared this slot.
				if( mat[ i ] == null ) {
					continue;
				}
				foreach( var j in spMatLeg_ ) {
					if( j != mat[ i ] ) {
						continue;
					}
					mat[ i ] = null;
					break;
				}
			}

			bodyMat_ = mat.Where( i => i != null ).ToArray();
			bodyTransparentMat_ = avator.TransparentMaterials.ToArray();
			// Restarts layer 0 at the Hidden state from time 0 and clears both the field and the
			// Animator flag, so the next update starts hidden.
			mainAnim_.Play( AnimNHash.Hidden, 0, 0f );
			visible = false;
			mainAnim_.SetBool( AnimNHash.Visible, false );
		}

		/// <summary>
		/// アニメーショントリガ。
		/// </summary>
		public void oneShotGlitch()
		{
			// Ignored while hidden, so a hidden avatar never jumps into the idle-glitch state.
			if( !visible ) {
				return;
			}
			mainAnim_.Play( aNHashIdleGlitch_g );
		}

		/// <summary>
		/// Starts the arm timer's in or out curve when the requested state changes.
		/// </summary>
		public void setForceGlitchArmSP( bool vis )
		{
			spGliAnimArm_.setVis( vis );
		}

		public void setForceGlitchLegSP( bool vis )
		{
			spGliAnimLeg_.setVis( vis );
		}

		/// <summary>
		/// 更新。
		/// </summary>
		/// <param name="dt"></param>
		public void update( float dt )
		{
			// Nothing runs until reset has filled the material groups.
			if( bodyMat_ == null ) {
				return;
			}

			// Must come before the material writes below, which read the static property hashes
			// created here.
			checkInit();

			mainAnim_.SetBool( AnimNHash.Visible, visible );
			mainAnim_.SetBool( aNHashGlitch_g, isGlitch );
			spGliAnimArm_.update( dt );
			spGliAnimLeg_.update( dt );

			updateMatCore( bodyMat_, forceGlitchAll );
			// Each attachment takes the larger of the global amount and its own timer; e.g.
			// forceGlitchAll 0.2 with arm Rate 0.8 gives the arm 0.8 while the body stays at 0.2.
			updateMatCore( spMatArm_, Math.Max( forceGlitchAll, spGliAnimArm_.Rate ) );
			updateMatCore( spMatLeg_, Math.Max( forceGlitchAll, spGliAnimLeg_.Rate ) );
			updateMatCoreTransparent( bodyTransparentMat_, forceGlitchAll );
		}

		private void Awake()
		{
			// Both timers share the same curve objects but keep separate time and state.
			spGliAnimArm_ = new EquSPGlitchAnim( equSPGlitchIn_, equSPGlitchOut_ );
			spGliAnimLeg_ = new EquSPGlitchAnim( equSPGlitchIn_, equSPGlitchOut_ );
		}

		// 内部関数

		private static int aNHashGlitch_g = 0;
		private static int aNHashIdleGlitch_g = 0;
		/// <summary>
		/// A zero idle-glitch hash marks the uninitialised state; once it is set, later calls do
		/// nothing for every instance.
		/// </summary>
		private void checkInit()
		{
			if( aNHashIdleGlitch_g == 0 ) {
				aNHashGlitch_g = Animator.StringToHash( "Glitch" );
				aNHashIdleGlitch_g = Animator.StringToHash( "Show.IdleGlitch" );
				sNHashNml_g = new SNHashNml();
				sNHashHolo_g = new SNHashHolo();
			}
		}

		/// <summary>
		/// Derives this frame's mode and values from the force-glitch amount, then swaps shaders
		/// where needed and writes the parameters for that mode to each material.
		/// </summary>
		private void updateMatCore( Material[] matList, float forceGlitch )
		{
			Mode fMode;
			float fEdgeA, fVWave, fCWave, fDotA, fGPow, fGCol;
			Color fFxCol;
			Vector2 fGScl;
			calcFGVal( forceGlitch, out fMode, out fEdgeA, out fVWave, out fCWave, out fFxCol, out fDotA, out fGScl, out fGPow, out fGCol );

			foreach( var i in matList ) {
				var isChgShaderFromWho = false;
				// Only on a shader change is the render queue reset to 3000 and, in Holo, the
				// glitch texture bound; later frames only update parameters.
				if( i.shader != shader_[ ( int )fMode ] ) {
					i.shader = shader_[ ( int )fMode ];
					isChgShaderFromWho = true;
					i.renderQueue = 3000;
				}

				// Hidden swaps the shader and writes no parameters.
				switch( fMode ) {
					case Mode.Normal:
						i.SetFloat( sNHashNml_g.edgeA, fEdgeA );
						break;
					case Mode.Holo:
						if( isChgShaderFromWho ) {
							i.SetTexture( sNHashHolo_g.glitchTex, glitchTex_ );
						}
						// Tiling comes from glitchScale; the offset is re-randomised each frame
						// within -0.5..0.5 on both axes, so the glitch pattern jumps.
						i.SetVector( sNHashHolo_g.glitchTexST, new Vector4( fGScl.x, fGScl.y, UnityEngine.Random.Range( -0.5f, 0.5f ), UnityEngine.Random.Range( -0.5f, 0.5f ) ) );
						i.SetFloat( sNHashHolo_g.vWave, fVWave );
						i.SetFloat( sNHashHolo_g.cWave, fCWave );
						i.SetColor( sNHashHolo_g.fxCol, fFxCol );
						i.SetFloat( sNHashHolo_g.uvEdge, uvEdge );
						i.SetFloat( sNHashHolo_g.minHeight, minHeight );
						i.SetFloat( sNHashHolo_g.maxHeight, maxHeight );
						// Dot alpha flickers with sin(time*100), its amplitude capped at both 0.1
						// and fDotA; with dotA 0.176 it swings 0.076..0.276, with 0.05 it swings
						// 0..0.1, so a non-negative dotA never goes below zero.
						i.SetFloat( sNHashHolo_g.dotA, fDotA + Mathf.Sin( Time.time * DOT_AB_BLINK_T ) * Mathf.Min( DOT_AB_BLINK_RATE, fDotA ) );
						i.SetFloat( sNHashHolo_g.glitchPow, fGPow );
						i.SetFloat( sNHashHolo_g.glitchCol, fGCol );
						break;
					default:
						break;
				}
			}
		}

		private void updateMatCoreTransparent( Material[] matList, float forceGlitch )
		{
			foreach( var i in matList ) {
				// Writes transparentCutoff to every transparent material each frame.
				i.SetFloat( sNHashHolo_g.cutoff, transparentCutoff );
			}
		}

		/// <summary>
		/// Starts from the public fields and, unless the idle glitch is active, bends them by the
		/// force-glitch amount: below half it fades edge alpha, above half it switches Normal to
		/// Holo and blends toward the target values.
		/// </summary>
		private void calcFGVal( float forceGlitch,
							out Mode fMode, out float fEdgeA, out float fVWave, out float fCWave, out Color fFxCol,
							out float fDotA,
							out Vector2 fGScl, out float fGPow, out float fGCol )
		{
			fMode = mode;
			fEdgeA = edgeA;
			fVWave = vWave;
			fCWave = cWave;
			fFxCol = fxCol;
			fDotA = dotA;
			fGScl = glitchScale;
			fGPow = glitchPow;
			fGCol = glitchCol;

			// アイドルグリッチ中は強制グリッチ無効
			if( isGlitch ) {
				return;
			}

			// Only Normal flips, and only above 0.5; Holo and Hidden keep their mode.
			fMode = mode == Mode.Normal && 0.5f < forceGlitch ? Mode.Holo : mode;
			if( forceGlitch < 0.5f ) {
				// Below half only edge alpha changes, capped at 1 - 2f; e.g. 0.25 caps edgeA at
				// 0.5, and 0 leaves it as set.
				fEdgeA = Math.Min( edgeA, 1f - forceGlitch * 2f );
				return;
			}

			// From half upward the remaining values blend toward the forceGlitchPrm_ targets with
			// factor 2f-1, so 0.5 gives 0 and 1.0 gives 1; edgeA keeps its own value here.
			fVWave = calcFGVal( forceGlitch, vWave, forceGlitchPrm_.vWave );
			fCWave = calcFGVal( forceGlitch, cWave, forceGlitchPrm_.cWave );
			fFxCol = calcFGVal( forceGlitch, fxCol, forceGlitchPrm_.fxCol );
			fDotA = calcFGVal( forceGlitch, dotA, forceGlitchPrm_.dotA );
			fGScl = calcFGVal( forceGlitch, glitchScale, forceGlitchPrm_.glitchScale );
			fGPow = calcFGVal( forceGlitch, glitchPow, forceGlitchPrm_.glitchPow );
			fGCol = calcFGVal( forceGlitch, glitchCol, forceGlitchPrm_.glitchCol );
		}

		private float calcFGVal( float frcGlch, float src, float dst )
		{
			// Math.Max keeps the result from dropping below src, so a lower target has no effect;
			// e.g. fxCol alpha 0.5 stays 0.5 against a target alpha of 0.
			return Math.Max( src, NTweener.linear( src, dst, frcGlch * 2f - 1f ) );
		}

		private Vector2 calcFGVal( float frcGlch, Vector2 src, Vector2 dst )
		{
			return new Vector2( calcFGVal( frcGlch, src.x, dst.x ), calcFGVal( frcGlch, src.y, dst.y ) );
		}

		private Color calcFGVal( float frcGlch, Color src, Color dst )
		{
			return new Color( calcFGVal( frcGlch, src.r, dst.r ), calcFGVal( frcGlch, src.g, dst.g ), calcFGVal( frcGlch, src.b, dst.b ), calcFGVal( frcGlch, src.a, dst.a ) );
		}

		/// <summary>
		/// Cached property ID for the Normal shader's edge alpha.
		/// </summary>
		private class SNHashNml
		{
			public readonly int edgeA;
			public SNHashNml()
			{
				edgeA = Shader.PropertyToID( "_EdgeA" ); ;
			}
		}

		/// <summary>
		/// Property IDs written to the Holo shader, plus the cutoff used for transparent materials.
		/// </summary>
		private class SNHashHolo
		{
			public readonly int vWave;
			public readonly int cWave;
			public readonly int fxCol;
			public readonly int uvEdge;
			public readonly int minHeight;
			public readonly int maxHeight;
			public readonly int dotA;
			public readonly int glitchTex;
			public readonly int glitchTexST;
			public readonly int glitchPow;
			public readonly int glitchCol;
			public readonly int cutoff;
			public SNHashHolo()
			{
				vWave = Shader.PropertyToID( "_VWave" );
				cWave = Shader.PropertyToID( "_CWave" );
				fxCol = Shader.PropertyToID( "_FxCol" );
				uvEdge = Shader.PropertyToID( "_UVEdge" );
				minHeight = Shader.PropertyToID( "_HMin" );
				maxHeight = Shader.PropertyToID( "_HMax" );
				dotA = Shader.PropertyToID( "_DotA" );
				glitchTex = Shader.PropertyToID( "_GlitchTex" );
				glitchTexST = Shader.PropertyToID( "_GlitchTex_ST" );
				glitchPow = Shader.PropertyToID( "_GlitchPow" );
				glitchCol = Shader.PropertyToID( "_GlitchCol" );
				cutoff = Shader.PropertyToID( "_Cutoff"	);
			}
		}

		private static SNHashNml sNHashNml_g = null;
		private static SNHashHolo sNHashHolo_g = null;

		/// <summary>
		/// Per-attachment glitch timer: Vis is the requested state and Rate is the curve value at
		/// the time elapsed since Vis last changed.
		/// </summary>
		private class EquSPGlitchAnim
		{
			public bool Vis { get; private set; }
			public float Rate { get; private set; }
			private AnimationCurve inCurve_;
			private AnimationCurve outCurve_;
			/// <summary>
			/// Starts far along, so before any setVis Rate reads the out curve at a late time
			/// instead of at its start.
			/// </summary>
			private float tCnt_ = 9999.0f;

			public EquSPGlitchAnim( AnimationCurve inCurve, AnimationCurve outCurve )
			{
				inCurve_ = inCurve;
				outCurve_ = outCurve;
			}

			public void setVis( bool vis )
			{
				// Setting the same value again doesn't restart the curve.
				if( Vis == vis ) {
					return;
				}
				Vis = vis;
				tCnt_ = 0f;
			}

			public void update( float dt )
			{
				// Time advances before evaluation, so the first sample after a toggle is at dt,
				// not at 0.
				Rate = ( Vis ? inCurve_ : outCurve_ ).Evaluate( tCnt_ += dt );
			}
		}
	}
}
