/*
 * Runs a UI element's fade-in and fade-out through its Animator and drives the CanvasGroup opacity
 * from a serialized alpha value. Each instance runs setup once, from Start or earlier by a caller.
 * The first setup of any instance plays every fade state to record its clip length in static
 * tables that all instances share. playAnim hands a state hash to a nested wrapper. That wrapper
 * can hold a fade-in for a short delay, and it disables the Animator once a completion state is
 * reached. Update advances the wrapper every frame and re-applies the alpha.
 */
namespace Sub.UI.SimpleWindow
{
	using System;
	using UnityEngine;


	[RequireComponent( typeof( RectTransform ) )]
	[RequireComponent( typeof( Animator ) )]
	[RequireComponent( typeof( CanvasGroup ) )]
	[ExecuteInEditMode]
	public sealed class FadingObject : MonoBehaviourEx
	{

		/// <summary>
		/// Opacity that Update copies into the CanvasGroup every frame; Awake resets it to 1, so
		/// the serialized value is replaced before setup first applies it.
		/// </summary>
		[SerializeField]
		float	alpha_;

		CanvasGroup			canvasGroup_;
		AnimatorRapper		animator_;
		bool				isInitialized_ = false;


		// =									=
		// = Public methods						=
		// =									=

		public void setAlpha( float alpha )
		{
			this.canvasGroup_.alpha = this.alpha_ = alpha;
		}

		/// <summary>
		/// This and the other playback and length queries throw InvalidOperationException until
		/// setup has run on this instance.
		/// </summary>
		public bool isAnimComplete()
		{
			if( !isInitialized_ ) throw new InvalidOperationException();

			return animator_.isAnimComplete();
		}

		public void playAnim( FadeInAnim anim )
		{
			if( !isInitialized_ ) throw new InvalidOperationException();

			// The hash is not played here: the wrapper stores it and a later update starts it once
			// the delay has counted down, and isAnimComplete reports false until then.
			this.animator_.playAnim( fadeInAnimStatesInfo_g[(int)anim].nameHash, 0.01f );	// Starting without a short delay sometimes makes spurious animation.
		}

		public void playAnim( FadeOutAnim anim )
		{
			if( !isInitialized_ ) throw new InvalidOperationException();

			// No delay, so the wrapper plays the state at once and applies an empty Update(0).
			this.animator_.playAnim( fadeOutAnimStatesInfo_g[(int)anim].nameHash );
		}

		public float getTimeLength( FadeInAnim anim )
		{
			if( !isInitialized_ ) throw new InvalidOperationException();

			// Lengths stay zero until some instance's setup has filled the shared table.
			return fadeInAnimStatesInfo_g[(int)anim].length;
		}

		public float getTimeLength( FadeOutAnim anim )
		{
			if( !isInitialized_ ) throw new InvalidOperationException();

			return fadeOutAnimStatesInfo_g[(int)anim].length;
		}

		public void setup()
		{
			// A second call throws; Start calls setup only when it has not run yet, so a caller
			// may call it before Start to use the object in the same frame.
			if( isInitialized_ ) throw new InvalidOperationException();

			canvasGroup_.alpha = alpha_;

			// 初回のみ
			// Only first time
			if( !animStatesInfoIsInitialized_g )
			{
				// Playing a state and updating by zero makes it the current state so its clip
				// length can be read; the results are stored statically and measured only with the
				// first instance's Animator.
				for( int i = 0; i < fadeInAnimStatesInfo_g.Length; ++ i )
				{
					animator_.Animator.Play( fadeInAnimStatesInfo_g[i].nameHash );
					animator_.Animator.Update( 0f );
					fadeInAnimStatesInfo_g[i].length = animator_.Animator.GetCurrentAnimatorStateInfo( 0 ).length;
				}

				for( int i = 0; i < fadeOutAnimStatesInfo_g.Length; ++ i )
				{
					animator_.Animator.Play( fadeOutAnimStatesInfo_g[i].nameHash );
					animator_.Animator.Update( 0f );
					fadeOutAnimStatesInfo_g[i].length = animator_.Animator.GetCurrentAnimatorStateInfo( 0 ).length;
				}

				// Ends on the fade-out completion state, so the measuring instance starts out
				// looking fully faded out.
				animator_.Animator.Play( "FadeOut_Complete" );	// 最後に再生されていたアニメーションをすぐ呼べると対策にならない事あり
				animator_.Animator.Update( 0f );// フリーズ状態をなくすため、一回空更新をかける。Update before "FadingObject.update(...)" toggle freeze state.
				animStatesInfoIsInitialized_g = true;
			}


			isInitialized_ = true;
		}

		// =									=
		// = Messages							=
		// =									=

		void Awake()
		{
			this.canvasGroup_ = GetComponent<CanvasGroup>();

			this.animator_ = new AnimatorRapper( GetComponent<Animator>() );

			this.alpha_ = 1f;
		}

		void Start()
		{
			if( !isInitialized_ )
			{
				setup();
			}
		}

		void Update()
		{
			// Counts down any pending delayed fade-in and starts it when due.
			animator_.update( Timer.Statics.unscaledFixedDeltaT( 2f, false ) );

			setAlpha( alpha_ );
		}

		// =									=

		public enum FadeInAnim
		{
			SlideUp1		= 0,
			SlideRight1		= 1,
			SlideRollUp1	= 2,
			ZoomOut1		= 3,
			fadeIn3			= 4,
			ScaleUp			= 5,
		};

		public enum FadeOutAnim
		{
			SlideDown1		= 0,
			SlideRight1		= 1,
			SlideRollDown1	= 2,
			ZoomOut1		= 3,
			fadeOut3		= 4,
			ScaleDown		= 5,
		};

		// =									=


		private sealed class AnimatorRapper
		{
			private Animator	animator_;
			private float		delayTimeLeft_;
			/// <summary>
			/// -1 marks "no queued animation"; isAnimComplete and update both test for it.
			/// </summary>
			private int			nextAnimNameHash_ = -1;	// 無効値(INVALID) INVALID (-1)

			public AnimatorRapper( Animator animator )
			{
				this.animator_ = animator;
			}

			public Animator Animator { get { return this.animator_; } }

			public void playAnim( int nameHash, float delayTimeSpan = 0f )
			{
				if( delayTimeSpan <= 0f )
				{
					animator_.enabled = true;
					animator_.Play( nameHash );
					animator_.Update( 0 );	// フリーズ状態をなくすため、一回空更新をかける
				}
				else
				{
					delayTimeLeft_ = delayTimeSpan;
					nextAnimNameHash_ = nameHash;
				}
			}

			public bool isAnimComplete()
			{
				// A queued or still-delayed animation counts as not complete.
				if( 0f < this.delayTimeLeft_ || this.nextAnimNameHash_ != -1 )
				{
					return false;
				}

				// Once disabled, the Animator is treated as having finished.
				if( !animator_.enabled ) return true;

				var	now = animator_.GetCurrentAnimatorStateInfo(0);

				// Complete only when the current state is one of the two completion states; the
				// Animator is then switched off until the next play.
				bool ret = now.shortNameHash == fadeInCompleteAnimNameHash_g || now.shortNameHash == fadeOutCompleteAnimNameHash_g;
				if( ret ) animator_.enabled = false;

				return ret;
			}

			public void update( float deltaTime )
			{
				// The queued hash plays on the first update after the delay reaches zero or below,
				// so a delayed start needs at least two update calls.
				if( 0f < this.delayTimeLeft_ )
				{
					this.delayTimeLeft_ -= deltaTime;
				}
				else
				{
					if( this.nextAnimNameHash_ != -1 )
					{
						this.animator_.enabled = true;
						this.animator_.Play( this.nextAnimNameHash_ );
						this.nextAnimNameHash_ = -1;
					}
				}
			}
		};

		/**
		 * アニメーション状態情報。
		 * 先ひな型生成を行い生成された有限状態機械に対してStateHashNameを付ける。
		 * そしてアニメーション＆ステート設定を行い、FadingObjectのSetupを呼び出す事で確定される。
		 */
		private struct AnimStateInfo
		{
			public	int		nameHash;	// アニメーションステート名のHash値
			public	float	length;	//AnimatorStateInfo.length	
		};

		/// <summary>
		/// Shared by every FadingObject, so the length measurement in setup happens once per run.
		/// </summary>
		static bool							animStatesInfoIsInitialized_g = false;
		static readonly AnimStateInfo[]		fadeInAnimStatesInfo_g;
		static readonly AnimStateInfo[]		fadeOutAnimStatesInfo_g;	
		static readonly int					fadeInCompleteAnimNameHash_g;
		static readonly int					fadeOutCompleteAnimNameHash_g;

		static FadingObject()
		{
			// ※Animatorの実体生成は本スクリプトでは行わない
			int	animInCount		= Enum.GetNames( typeof(FadeInAnim) ).Length;	//enumは定数個なので良いが
			int	animOutCount	= Enum.GetNames( typeof(FadeOutAnim) ).Length;

			fadeInAnimStatesInfo_g	= new AnimStateInfo[animInCount];
			fadeOutAnimStatesInfo_g	= new AnimStateInfo[animOutCount];

			for( int i = 0; i < animInCount; ++ i )
			{
				// Builds hashes like "FadeIn_SlideUp1" from enum names; arrays are indexed by
				// (int)anim, so the enum values must remain 0..n-1 matching their order.
				fadeInAnimStatesInfo_g[i].nameHash = Animator.StringToHash( "FadeIn_" + Enum.GetName( typeof( FadeInAnim ), i ) );
			}

			for( int i = 0; i < animOutCount; ++ i )
			{
				fadeOutAnimStatesInfo_g[i].nameHash = Animator.StringToHash( "FadeOut_" + Enum.GetName( typeof( FadeOutAnim ), i ) );
			}

			fadeInCompleteAnimNameHash_g	= Animator.StringToHash( "FadeIn_Complete" );
			fadeOutCompleteAnimNameHash_g	= Animator.StringToHash( "FadeOut_Complete" );
		}
	}
}
