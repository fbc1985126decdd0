/*
 * Drives a collapsible panel and a separately shown overlay from one arrow button, animating both
 * from elapsed-time counters. setup wires the button tap to toggle the open state and hides both
 * canvas groups. After that the owner must call update(dt) every frame: it samples the open or
 * close curves and the show or hide curves, and forwards dt to the button. setOpState and
 * setVisible switch state and restart the matching counter, or push it far past the end so the
 * final pose is used at once. The opening panel's CanvasGroup and RectTransform are null-checked;
 * the visibility ones are not.
 */
using UnityEngine;
using System;

namespace Common.HideUIButton
{
	public class Body : MonoBehaviourEx
	{
		[SerializeField]
		private CanvasGroup opAnimCG_;

		[SerializeField]
		private CanvasGroup visAnimCG_;

		[SerializeField]
		private RectTransform opAnimTrans_;

		[SerializeField]
		private RectTransform visAnimTrans_;

		[SerializeField]
		private Button button_;

		[Serializable]
		private class OpAnimParam
		{
			public AnimationCurve alphaAC;
			public AnimationCurve posAC;

			public float timeLen = 1f;
		}

		[Serializable]
		private class VisAnimParam
		{
			public AnimationCurve alphaAC;
			public AnimationCurve posAC;

			public float timeLen = 1f;
		}

		[SerializeField]
		private OpAnimParam openAnimPrm_;

		[SerializeField]
		private OpAnimParam closeAnimPrm_;

		[SerializeField]
		private VisAnimParam showAnimPrm_;

		[SerializeField]
		private VisAnimParam hideAnimPrm_;

		public enum OpeningState
		{
			Opened,
			Closed
		}

		public OpeningState CurOpState { get; private set; } = OpeningState.Closed;

		/// <summary>
		/// Starting far beyond any timeLen makes the first update sample each curve well past its
		/// last key, so no animation plays at startup.
		/// </summary>
		private float opStTimeCnt_ = 99999f;

		private float visStTimeCnt_ = 99999f;

		public bool Visible { get; private set; }

		public void setup(System.Action<OpeningState> onTapped)
		{
			this.button_.setup(Button.State.UpArrow, (btnSt) => {
				// Toggles before notifying, so onTapped receives the new state; the button's own
				// state argument is ignored.
				this.transOpState(this.CurOpState != OpeningState.Opened ? OpeningState.Opened : OpeningState.Closed);
				onTapped(this.CurOpState);
			});
			if (this.opAnimCG_)
			{
				this.opAnimCG_.alpha = 0f;
				this.opAnimCG_.blocksRaycasts = false;
			}
			this.visAnimCG_.alpha = 0f;
			this.visAnimCG_.blocksRaycasts = false;
		}

		public void update(float dt)
		{
			this.opStTimeCnt_ += dt;
			float posY;
			if (this.CurOpState != OpeningState.Opened)
			{
				// Normalized time; for example 0.25 s into a 0.5 s close gives tr = 0.5.
				float tr = this.opStTimeCnt_ / this.closeAnimPrm_.timeLen;
				float posOp = this.closeAnimPrm_.posAC.Evaluate(tr);
				if (this.opAnimCG_)
				{
					this.opAnimCG_.alpha = this.closeAnimPrm_.alphaAC.Evaluate(tr);
					this.opAnimCG_.blocksRaycasts = false;
				}
				posY = posOp;
			}
			else
			{
				float tr2 = this.opStTimeCnt_ / this.openAnimPrm_.timeLen;
				float posOp = this.openAnimPrm_.posAC.Evaluate(tr2);
				if (this.opAnimCG_)
				{
					this.opAnimCG_.alpha = this.openAnimPrm_.alphaAC.Evaluate(tr2);
					// The opened panel only takes input once the open animation has run past its
					// full length (tr > 1).
					this.opAnimCG_.blocksRaycasts = (1f < tr2);
				}
				posY = posOp;
			}
			this.visStTimeCnt_ += dt;
			float posVis;
			if (this.Visible)
			{
				float tr3 = this.visStTimeCnt_ / this.showAnimPrm_.timeLen;
				this.visAnimCG_.alpha = this.showAnimPrm_.alphaAC.Evaluate(tr3);
				this.visAnimCG_.blocksRaycasts = (1f < tr3);
				// The minimum keeps the overlay from sitting above the opening panel's current
				// height; for example posY 100 and a show curve value of 150 give 100.
				posVis = Mathf.Min(posY, this.showAnimPrm_.posAC.Evaluate(tr3));
			}
			else
			{
				float tr4 = this.visStTimeCnt_ / this.hideAnimPrm_.timeLen;
				this.visAnimCG_.alpha = this.hideAnimPrm_.alphaAC.Evaluate(tr4);
				this.visAnimCG_.blocksRaycasts = false;
				posVis = Mathf.Min(posY, this.hideAnimPrm_.posAC.Evaluate(tr4));
			}
			if (this.opAnimTrans_)
			{
				this.opAnimTrans_.anchoredPosition = new Vector2(0f, posY);
			}
			this.visAnimTrans_.anchoredPosition = new Vector2(0f, posVis);
			this.button_.update(dt);
		}

		public void setVisible(bool vis, bool isImmediate = false)
		{
			// A call with the current value does nothing, so an immediate request for the same
			// state does not cut short an animation already in progress.
			if (this.Visible != vis)
			{
				this.transVisState(vis);
				if (isImmediate)
				{
					this.visStTimeCnt_ = 99999f;
				}
			}
		}

		public void setOpState(OpeningState state, bool isImmediate = false)
		{
			if (this.CurOpState != state)
			{
				this.transOpState(state);
				if (isImmediate)
				{
					this.opStTimeCnt_ = 99999f;
				}
			}
		}

		private void transOpState(OpeningState nextState)
		{
			this.button_.setState(nextState != OpeningState.Opened ? Button.State.UpArrow : Button.State.DownArrow);
			this.CurOpState = nextState;
			this.opStTimeCnt_ = 0f;
		}

		private void transVisState(bool nextState)
		{
			this.Visible = nextState;
			this.visStTimeCnt_ = 0f;
		}
	}
}
