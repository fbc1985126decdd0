/*
 * Shows or hides a selection frame with fades. While Hidden the GameObject is inactive, so Update
 * does not run. Idle pulses alpha along alphaCurve_, looping every alphaAnimTimeLen_ seconds of
 * fixed time. FadeIn and FadeOut blend between that pulse and full or zero alpha. setVisible calls
 * made before Awake only record the wanted start state, which Awake then applies.
 */
using System;
using UI;
using UnityEngine;




namespace Sub.UI
{
	public sealed class SelectionFrame : MonoBehaviour
	{
		[SerializeField] private CanvasGroup targetCG_;
		[SerializeField] private UIImageEx targetImg_;
		[SerializeField] private AnimationCurve alphaCurve_;
		[SerializeField] private float alphaAnimTimeLen_ = 3f;


		private State state_ = State.Hidden;
		private float stateTimeCount_;
		private const float FADE_IN_TIME_LENGTH = 0.7f;
		private const float FADE_OUT_TIME_LENGTH = 0.3f;
		/// <summary>
		/// Alpha at the moment FadeOut began, so the fade scales down from wherever the frame was.
		/// </summary>
		private float fadingOutSrcAlpha_;




		public bool IsVisible
		{
			get
			{
				// FadeOut counts as not visible, so setVisible(true) during a fade-out starts a
				// new fade-in.
				return this.state_ == State.FadeIn || this.state_ == State.Idle;
			}
		}
		public void setVisible(bool visible, bool isImmediate = false)
		{
			// isImmediate forces the jump even when the visibility already matches, e.g. when an
			// element is reused for new data. Before Awake every request is recorded below.
			if(this.IsVisible==visible && !isImmediate && this.isInitialized_) { return; }

			if(!this.isInitialized_) {
				this.firstState_ = visible ? State.Idle : State.Hidden;
				return;
			}

			if(visible) {
				transState(isImmediate ? State.Idle : State.FadeIn);
			}
			else {
				transState(isImmediate ? State.Hidden : State.FadeOut);
			}
		}




		private State firstState_;
		private bool isInitialized_;
		private void Awake()
		{
			// Deactivated first. The transState below leaves Hidden, and Hidden's finalizer
			// reactivates the object at alpha 0 before the recorded start state is applied.
			this.gameObject.SetActive(false);
			if(targetCG_ == null && targetImg_ == null) { Diagnostics.Error.warn(); }

			isInitialized_ = true;
			this.transState(firstState_);
		}



		private void Update()
		{
			stateTimeCount_ += Timer.Statics.fixedDeltaT();				// 正確性を求めても特に得するところがないので、固定レートを享受してDTをローカル化しない。

			switch(state_) {
				/*******************************************************/
				case State.Idle: {
					setAlpha(getCurrentAlpha());
					break;
				}




				/*******************************************************/
				case State.FadeIn: {
					if(FADE_IN_TIME_LENGTH < stateTimeCount_) { transState(State.Idle); }
					else {
						// Eases from full alpha down to the pulse value over 0.7 s; at 0.35 s the
						// fraction is 0.5.
						var a = PMath.NTweener.easeInQuad(1, getCurrentAlpha(), stateTimeCount_ / FADE_IN_TIME_LENGTH);
						setAlpha(a);
					}
					break;
				}



				/*******************************************************/
				case State.FadeOut: {
					if(FADE_IN_TIME_LENGTH < stateTimeCount_) { transState(State.Hidden); }
					else {
						// Runs for FADE_IN_TIME_LENGTH seconds, scaling the captured start alpha
						// down to 0.
						var a = PMath.NTweener.easeOutCubic(1, 0, stateTimeCount_ / FADE_IN_TIME_LENGTH);
						setAlpha(a * fadingOutSrcAlpha_);
					}
					break;
				}




				/*******************************************************/
				default:
					throw new SystemException();
			}
		}




		private void transState(State nextState)
		{
			// StateFinalizer
			switch(state_) {
				case State.Idle:
					break;




				case State.Hidden:
					// Leaving Hidden reactivates the object at alpha 0 before the next state sets
					// its own alpha.
					this.gameObject.SetActive(true);
					setAlpha(0);
					break;




				case State.FadeIn:
					break;




				case State.FadeOut:
					break;




				default:
					throw new SystemException();
			}




			// StateInitializer
			this.state_ = nextState;
			this.stateTimeCount_ = 0;
			switch(state_) {
				case State.Idle:
					break;




				case State.Hidden:
					this.gameObject.SetActive(false);
					break;




				case State.FadeIn:
					this.setAlpha(1);
					break;




				case State.FadeOut:
					if(targetCG_ != null) { fadingOutSrcAlpha_ = targetCG_.alpha; }
					// When both targets are set, the image's alpha wins because it is read last.
					if(targetImg_ != null) { fadingOutSrcAlpha_ = targetImg_.color.a; }
					break;




				default:
					throw new SystemException();
			}
		}





		private float getCurrentAlpha()
		{
			// Example: with the default 3 s period and a fixedTime of 7.5, t = 1.5/3 = 0.5 along
			// the curve.
			var t = (Time.fixedTime % this.alphaAnimTimeLen_) / this.alphaAnimTimeLen_;
			return alphaCurve_.Evaluate(t);
		}



		private void setAlpha(float a)
		{
			if(targetCG_ != null) { targetCG_.alpha = a; }
			// The image tint is forced to white; only alpha varies.
			if(targetImg_ != null) { targetImg_.color = new Color(1, 1, 1, a); }
		}




		private enum State
		{
			Idle = 0,
			Hidden,
			FadeIn,
			FadeOut,
		}
	}
}
