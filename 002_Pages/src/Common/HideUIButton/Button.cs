/*
 * Two-state arrow button: each State value indexes stateImgs_, and after a state change update
 * drives the current image along the curves in one direction and every other image in the other.
 * setup sets the initial alphas directly and parks the timer past its end; update must then be
 * called each frame.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace Common.HideUIButton
{
	public class Button : MonoBehaviourEx
	{
		public enum State
		{
			UpArrow,
			DownArrow
		}

		[Serializable]
		private class StateImg
		{
			public CanvasGroup[] animCG;
			public RectTransform animTrans;
		}

		[SerializeField]
		private UIButtonEx rawBtn_;

		[SerializeField]
		private CanvasGroup rootCG_;

		[SerializeField]
		private float animTLen_ = 1f;

		[SerializeField]
		private float nonBlockTLen_ = 1f;

		[SerializeField]
		private AnimationCurve scalingAC_;

		[SerializeField]
		private AnimationCurve alphaAC_;

		[SerializeField]
		private StateImg[] stateImgs_;

		public State CurState { get; private set; }

		private float stateTCnt_;

		public void setup(State firstState, Action<State> onTapped)
		{
			this.CurState = firstState;
			this.stateTCnt_ = 9999f;
			for (int i = 0; i < this.stateImgs_.Length; i++)
			{
				StateImg st = this.stateImgs_[i];
				bool isCurrent = i == (int)this.CurState;
				CanvasGroup[] animCG = st.animCG;
				for (int j = 0; j < animCG.Length; j++)
				{
					CanvasGroup elem = animCG[j];
					elem.alpha = (float)((!isCurrent) ? 0 : 1);
				}
			}
			this.rawBtn_.onClick.AddListener(delegate
			{
				// Reports the state at tap time, before any caller changes it.
				onTapped(this.CurState);
			});
		}

		public void update(float dt)
		{
			this.stateTCnt_ += dt;
			for (int i = 0; i < this.stateImgs_.Length; i++)
			{
				bool isCurrent = i == (int)this.CurState;
				// For the current image tr runs from 1 down to 0, and for the others from 0 up to
				// 1; halfway through animTLen both are at 0.5.
				float tr = (!isCurrent) ? (this.stateTCnt_ / this.animTLen_) : (1f - this.stateTCnt_ / this.animTLen_);
				CanvasGroup[] animCG = this.stateImgs_[i].animCG;
				for (int j = 0; j < animCG.Length; j++)
				{
					CanvasGroup elem = animCG[j];
					elem.alpha = this.alphaAC_.Evaluate(tr);
				}
				this.stateImgs_[i].animTrans.localScale = new Vector3(1f, this.scalingAC_.Evaluate(tr), 1f);
			}
			// Taps are blocked until nonBlockTLen_ has elapsed since the last state change.
			this.rootCG_.blocksRaycasts = (this.nonBlockTLen_ < this.stateTCnt_);
		}

		public void setState(State nextState)
		{
			if (this.CurState != nextState)
			{
				this.CurState = nextState;
				this.stateTCnt_ = 0f;
			}
		}
	}
}
