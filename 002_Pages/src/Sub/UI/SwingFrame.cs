/*
 * Offsets a UI element along one axis, with a looping swing while visible and timed fades in and
 * out. Awake deactivates the object, records its base position and applies the state requested
 * through setVisible before initialisation. setVisible and Update move through transState, which
 * activates the object when it leaves Hidden and deactivates it when it enters Hidden. Update
 * drives the offset each frame from stateTimeCount_, which every transition resets to zero.
 */
using UnityEngine;
using System;

namespace Sub.UI
{
	public sealed class SwingFrame : MonoBehaviourEx
	{
		private enum Direction
		{
			X,
			Y,
		}
		
		private enum State
		{
			Idle,
			Hidden,
			FadeIn,
			FadeOut,
		}
		
		const float FADE_IN_TIME_LENGTH = 0.7f;
		const float FADE_OUT_TIME_LENGTH = 0.3f;
		
		//unity
		[SerializeField] private AnimationCurve	swingCurve_;
		/// <summary>
		/// Length in seconds of one swing cycle. Awake clamps it to at least 0.01, because it is
		/// used as a divisor.
		/// </summary>
		[SerializeField] private float			swingAnimTimeLen_ = 0.5f;
		/// <summary>
		/// The delay is measured in fractions of a swing cycle, not in seconds.
		/// </summary>
		[SerializeField] private float			delay_;
		[SerializeField] private Direction		pos_;
		[SerializeField] private float			size_ = 30f;
		//field
		private State 	state_ = State.Hidden;
		private float	stateTimeCount_;
		private State 	firstState_;
		private bool 	isInitialized_;
		
		private float 	basePosX_;
		private float 	basePosY_;
		
		
		public SwingFrame()
		{
		}
		
		public bool IsVisible { get { return( state_ == State.FadeIn || state_ == State.Idle ); } }
		
		public void setVisible(bool visible, bool isImmediate = false)
		{
			// Before Awake, only the initial state is recorded. After Awake, a repeated request is
			// ignored unless isImmediate forces a jump.
			if( isInitialized_ && IsVisible == visible && !isImmediate ) return;
			
			if( !isInitialized_ )
			{
				firstState_ = ( visible ) ? State.Idle : State.Hidden;
				return;
			}
			
			if( visible )
			{
				transState( ( !isImmediate ) ? State.FadeIn : State.Idle );
			}
			else
			{
				transState( ( !isImmediate ) ? State.FadeOut : State.Hidden );
			}
		}
		
		
		private void Awake()
		{
			base.gameObject.SetActive(false);
			
			basePosX_ = rectTransform.localPosition.x;
			basePosY_ = rectTransform.localPosition.y;
			if( swingAnimTimeLen_ < 0.01f ) swingAnimTimeLen_ = 0.01f;
			
			//ずっと呼ばれるのでCoroutine不使用
			
			isInitialized_ = true;
			// state_ starts as Hidden, so leaving it reactivates the object. Entering a
			// firstState_ of Hidden deactivates it again.
			transState( firstState_ );
		}
		
		private void Update()
		{
			stateTimeCount_ += Timer.Statics.fixedDeltaT( 2f , false );
			
			// Hidden has no case here. It relies on the object being inactive, so Update does not
			// run in that state.
			switch( state_ )
			{
			case State.Idle:
				{
					setPosition( getCurrentSwing() );
				}break;
			case State.FadeIn:
				{
					if( FADE_IN_TIME_LENGTH < stateTimeCount_ )
					{
						transState( State.Idle );
					}
					else
					{
						// Over the 0.7 s fade-in, the value blends between 1 and the live swing
						// value, then Idle takes over.
						setPosition( PMath.NTweener.easeInQuad( 1f , getCurrentSwing() , stateTimeCount_/FADE_IN_TIME_LENGTH ) );
					}
				}break;
			case State.FadeOut:
				{
					if( FADE_OUT_TIME_LENGTH < stateTimeCount_ )
					{
						transState( State.Hidden );
					}
					else
					{
						float val = PMath.NTweener.easeOutCubic( 1f , 0f , stateTimeCount_/FADE_OUT_TIME_LENGTH );
						setPosition( val );
					}
				}break;
			default:
				throw new SystemException();
			}
		}
		
		
		
		private void transState(State nextState)
		{
			switch( state_ )
			{
			case State.Idle: break;
			case State.Hidden:
				{
					base.gameObject.SetActive( true );
					setPosition( 0 );
				}break;
			case State.FadeIn: break;
			case State.FadeOut: break;
			default:
				throw new SystemException();
			}
			
			state_ = nextState;
			stateTimeCount_ = 0f;
			
			switch( state_ )
			{
			case State.Idle: break;
			case State.Hidden:
				{
					base.gameObject.SetActive( false );
				}break;
			case State.FadeIn:
				{
					setPosition( 1f );
				}break;
			case State.FadeOut: break;
			default:
				throw new SystemException();
			}
		}
		
		private float getCurrentSwing()
		{
			// The phase is a fraction of one cycle. For example, with a length of 0.5, delay_ 0.2
			// and a fixedTime of 1.3, (1.3 - 0.1) % 0.5 = 0.2, which gives 0.4. Before fixedTime
			// reaches delay_*length, the remainder is negative.
			float dTime = ( ( Time.fixedTime -  delay_*swingAnimTimeLen_ ) % swingAnimTimeLen_) / swingAnimTimeLen_;
			return swingCurve_.Evaluate( dTime );
		}
		
		private void setPosition( float sw )
		{
			// Only the axis chosen by pos_ moves, by size_ times the value; z is kept.
			rectTransform.localPosition = new Vector3(
				basePosX_ + size_*sw * ( ( pos_ == Direction.X ) ? 1 : 0 ),
				basePosY_ + size_*sw * ( ( pos_ == Direction.Y ) ? 1 : 0 ),
				rectTransform.localPosition.z);
		}
	}
}
