/*
 * Animates one row of a scroll list as a small state machine over animRoot_. The states are Idle,
 * a decaying hop, a short scale blink, a hold shaped by the parent's HoldingMode, and an eased
 * return after the hold. update advances the state clock and sets the pose for the current state
 * each frame. halt, startHopping, startBlink, reset and the hold callbacks all change state
 * through transition, which first undoes the old state's pose and then sets up the new one. In
 * Slide mode, dragging past the parent's ElemHeight fires the callback the holder installs once
 * through setOnBeginPlacingCore.
 */
using System;
using UnityEngine;
using InputSystem;
using UI;





namespace Sub.UI.PlaceableScrollHolder
{
	public abstract class ElementBase<ElemInfo> : FastScrollHolder.ElementBase<ElemInfo>
		where ElemInfo : ElemInfoBase
	{

		/***********************************************************/
		protected ElementBase()
		{
		}






		/// <summary>
		/// アニメーションの初期位置兼ドロップ時の戻り位置
		/// </summary>
		[SerializeField] protected RectTransform animRoot_;




		/// <summary>
		/// Rest position captured in Awake. Hops, slides and finalizers return animRoot_ here, so
		/// it must be read before any state moves the pose.
		/// </summary>
		private Vector2 animRootDefaultPos_;




		/// <summary>
		/// 選択済み、であることを囲う枠組み
		/// </summary>
		[SerializeField] private SelectionFrame selectingFrame_;




		/***********************************************************/
		private FingerInput fingerInput_ = new FingerInput(false);

		/// <summary>
		/// Bound to this element's RectTransform on the first Slide hold, then reused to map screen
		/// pointer positions into local space.
		/// </summary>
		private RectTransTransformer rectTransTransfomer_ = new RectTransTransformer(null);

		/// <summary>
		/// Its meaning depends on the state. Blink and the Select fade-back keep a start scale in
		/// x. A Slide hold keeps the pointer's local position at hold start. The Slide fade-back
		/// keeps the released position.
		/// </summary>
		private Vector2 posStateBegan_;

		/// <summary>
		/// Seconds since the last transition. transition zeroes it, except for Hopping, which
		/// starts it partway into the first bounce.
		/// </summary>
		private float stateTimeCount_;
		private const float SELECTING_FRAME_UNVISIBLE_FADE_TIME_LENGTH = 0.5f;
		private const float BLINK_TIME_LENGTH = 0.11f;
		private const float END_HOLDING_TIME_LENGTH = 0.3f;

		[NonSerialized] private State state_;
		public float HoldingScale { get { return holdingScale_; } set { holdingScale_ = value; } }
		private float holdingScale_ = 0.9f;

		/// <summary>
		/// Returns any animation to the rest pose through the old state's finalizer. The holder
		/// calls this on each created element when its HoldingMode changes.
		/// </summary>
		public virtual void halt()
		{
			if(state_ == State.Idle) { return; }

			this.transition(State.Idle);
		}
		public void startHopping()
		{
			if(state_ == State.Holding) { return; }
			this.transition(State.Hopping);
		}
		public void startBlink()
		{
			if(state_ == State.Holding) { return; }
			// A blink is ignored during the first bounce of a hop. Because the hop starts at 0.051
			// s, a blink request is dropped for about the first 0.119 s of the hop.
			if(state_ == State.Hopping && stateTimeCount_ < HoppingStateStatics.FIRST_BOUNCE_TIME_LENGTH) { return; }
			this.transition(State.Blink);
		}

		public override void reset(FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);

			// The frame jumps without fading so a reused element shows its new item's selection at
			// once. update fades any later changes.
			if(selectingFrame_!=null) {
				if(elemInfo.isSelected) {
					selectingFrame_.setVisible(true, true);
				}
				else {
					selectingFrame_.setVisible(false, true);
				}
			}

			this.transition(State.Idle);
		}

		/// <summary>
		/// Set once by the holder; a second assignment throws.
		/// </summary>
		private Action<MonoBehaviourEx, ElemInfo> onBeginPlacingCore_;
		public void setOnBeginPlacingCore(Action<MonoBehaviourEx, ElemInfo> onBeginPlacingCore)
		{
			if(onBeginPlacingCore_!=null) { throw new SystemException(); }

			onBeginPlacingCore_ = onBeginPlacingCore;
		}

		public override void update(float dt)
		{
			base.update(dt);

			// Without bound item data nothing animates, and the state clock does not advance
			// either.
			if(this.elemInfo_ == null) { return; }

			stateTimeCount_ += dt;




			switch(state_) {
				/*******************************************************/
				case State.Idle:
					// 静止状態
					break;




					/*******************************************************/
				case State.Hopping:
					bool isCompleted;
					// Hop height for the current time. x stays at the rest x, and y is set to the
					// bounce height itself.
					var y = HoppingStateStatics.calcPosY(stateTimeCount_, out isCompleted);

					if(isCompleted) { transition(State.Idle); }
					else { this.animRoot_.localPosition = new Vector2(animRootDefaultPos_.x, y); }


					break;




					/*******************************************************/
				case State.Blink:
					if(BLINK_TIME_LENGTH < stateTimeCount_) { transition(State.Idle); }
					else {
						// Scale eases from the 1.11 set on entry back to 1 over 0.11 s, then the
						// state returns to Idle.
						this.animRoot_.localScale = Vector3.one * PMath.NTweener.easeInQuint(posStateBegan_.x, 1, stateTimeCount_ / BLINK_TIME_LENGTH);
					}
					break;




					/*******************************************************/
				case State.Holding:

					switch(this.HoldingMode) {
						case HoldingModeType.NoChange:
							break;




						case HoldingModeType.Select:
							break;




						case HoldingModeType.Slide:
							// スライド入れ替え可フラグを持ってない場合は更新しない
							if(!this.IsPlacable) { break; }

							fingerInput_.update();
							if(fingerInput_.IsLastDragged == true) {
								var param = fingerInput_.LastDraggedParam;
								var targetPos = rectTransTransfomer_.screenToLocal(param.dstPos);
								// Vertical drag distance since the hold began, in this element's
								// local units. It becomes the root's y directly, so the row
								// follows the finger.
								var dY = targetPos.y - posStateBegan_.y;

								switch(this.SlidableDirection) {
									case SlidableDirectionType.OnlyUp:
										dY = Math.Max(0, dY);
										break;

									case SlidableDirectionType.OnlyDown:
										dY = Math.Min(0, dY);
										break;

									default:
										// NOP;
										break;
								}

								this.animRoot_.localPosition = new Vector2(animRootDefaultPos_.x, dY);
								// Example: with the default ElemHeight of 100 and OnlyUp, dragging
								// 120 units up calls the holder callback and then onPlacingBegin.
								// This happens again on every later frame that reports a drag past
								// the limit while still Holding.
								if(Math.Abs(dY) > ((HolderBase<ElemInfo>)this.Parent).ElemHeight) {
									onBeginPlacingCore_(this, this.elemInfo_);
									this.onPlacingBegin();
								}
							}
							break;




						default:
							throw new SystemException();
					}
					break;




					/*******************************************************/
				case State.FadingEndHolding:
					// After 0.3 s the state returns to Idle. Until then, Select mode eases the
					// scale from the released scale back to 1, and Slide mode eases y from the
					// released offset back to 0.
					if(END_HOLDING_TIME_LENGTH < stateTimeCount_) {
						transition(State.Idle);
					}
					else {
						switch(this.HoldingMode) {
							case HoldingModeType.NoChange:
								break;




							case HoldingModeType.Select:
								this.animRoot_.localScale = Vector3.one * PMath.NTweener.easeOutQuart(posStateBegan_.x, 1, stateTimeCount_ / END_HOLDING_TIME_LENGTH);
								break;




							case HoldingModeType.Slide:
								this.animRoot_.localPosition = new Vector2(animRootDefaultPos_.x, PMath.NTweener.easeOutQuart(posStateBegan_.y, 0, stateTimeCount_ / END_HOLDING_TIME_LENGTH));
								break;




							default:
								throw new SystemException();
						}
					}
					break;




					/*******************************************************/
				default:
					throw new SystemException();
			}
			// Re-applied every frame, so changes to isSelected in the item data play through the
			// frame's own fades. SelectionFrame ignores repeats of its current visibility.
			if(this.selectingFrame_ != null) {
				this.selectingFrame_.setVisible(this.elemInfo_.isSelected);
			}
		}

		protected virtual SlidableDirectionType SlidableDirection { get { return SlidableDirectionType.OnlyUp; } }
		/// <summary>
		/// Read from the parent on each call, so every switch in update and transition follows the
		/// holder's current mode.
		/// </summary>
		protected virtual HoldingModeType HoldingMode { get { return ((HolderBase<ElemInfo>)Parent).HoldingMode; } }
		protected virtual bool IsPlacable { get { return true; } }
		protected virtual void onPlacingBegin() { }

		protected override void onHoldingBegin()
		{
			base.onHoldingBegin();

			this.transition(State.Holding);
		}


		protected override void onHoldingEnd()
		{
			base.onHoldingEnd();

			this.transition(State.FadingEndHolding);
		}


		protected override void onTapped(FingerInput.TappedParam param)
		{
			base.onTapped(param);

			switch(this.HoldingMode) {
				case HoldingModeType.NoChange:
					// しゃわしゃわ
					animRoot_.localScale = (animRoot_.localScale + ( Vector3.one * 2) ) / 3;
					break;




				default:
					// NOP;
					break;
			}
		}

		protected virtual void Awake()
		{
			animRootDefaultPos_ = this.animRoot_.localPosition;
		}



		private void transition( State nextState )
		{
			// The pose is captured before the finalizer runs. The Holding finalizer resets scale
			// to 1, but the fade-back must start from the held pose.
			var posLast = animRoot_.localPosition;
			var scaLast = animRoot_.localScale;

			// StateFinalizer
			switch(state_) {
				case State.Idle:
					break;


				case State.Blink:
					{
						animRoot_.localScale = Vector3.one;
					}
					break;


				case State.Hopping:
					{
						animRoot_.localPosition = animRootDefaultPos_;
					}
					break;


				case State.Holding:
					{
						animRoot_.localScale = Vector3.one;
						// Paired with setDontFree(true) on entering Holding, so the flag stays set
						// only while Holding.
						setDontFree(false);
					}
					break;


				case State.FadingEndHolding:
					switch(this.HoldingMode) {
						case HoldingModeType.NoChange:
							break;


						case HoldingModeType.Select:
							animRoot_.localScale = Vector3.one;
							break;


						case HoldingModeType.Slide:
							animRoot_.localPosition = animRootDefaultPos_;
							break;


						default:
							throw new SystemException();
					}
					break;


				default:
					throw new SystemException();
			}




			// StateInitializer
			stateTimeCount_ = 0;
			state_ = nextState;
			switch(state_) {
				case State.Idle:
					animRoot_.localScale = Vector3.one;
					break;


				case State.Blink:
					{
						animRoot_.localScale = Vector3.one * 1.11f;
						this.posStateBegan_ = animRoot_.localScale;
					}
					break;


				case State.Hopping:
					{
						// The hop starts 30% into the first bounce (0.3*0.17 = 0.051 s). The row
						// therefore jumps straight to 50*(1-0.4*0.4) = 42 units instead of rising
						// from 0.
						stateTimeCount_ = HoppingStateStatics.START_DASH_RATE * HoppingStateStatics.FIRST_BOUNCE_TIME_LENGTH;
						bool isCompleted;
						var dY = HoppingStateStatics.calcPosY(stateTimeCount_, out isCompleted);
						animRoot_.localPosition = new Vector2(animRootDefaultPos_.x, dY);
					}
					break;


				case State.Holding:
					switch(this.HoldingMode) {
						case HoldingModeType.NoChange:
							break;


						case HoldingModeType.Select:
							animRoot_.localScale = Vector3.one * this.HoldingScale;
							break;


						case HoldingModeType.Slide:
							// Moved to the end of the sibling order so the dragged row is drawn
							// above its neighbours.
							this.transform.SetAsLastSibling();
							if(!rectTransTransfomer_.IsEnable) { rectTransTransfomer_.reset(this.rectTransform); }
							{
								var pointerPos = FingerInput.getPointerPosGlobal();
								if(pointerPos == null) { Diagnostics.Error.stop(); }
								else { posStateBegan_ = rectTransTransfomer_.screenToLocal(pointerPos.Value); }
							}

							fingerInput_.reset();
							break;


						default:
							throw new SystemException();
					}
					setDontFree(true);
					break;


				case State.FadingEndHolding:
					switch(this.HoldingMode) {
						case HoldingModeType.NoChange:
							break;


						case HoldingModeType.Select:
							// Puts back the scale the Holding finalizer just reset and keeps it as
							// the start of the 0.3 s ease back.
							this.posStateBegan_ = (animRoot_.localScale = scaLast);
							break;


						case HoldingModeType.Slide:
							this.posStateBegan_ = (animRoot_.localPosition = posLast);
							break;


						default:
							throw new SystemException();
					}
					break;


				default:
					throw new SystemException();
			}
		}




		/***********************************************************/
		private static class HoppingStateStatics
		{
			public const float START_DASH_RATE = 0.3f;
			public const float	FIRST_BOUNCE_HEIGHT	= 50;
			public const float	FIRST_BOUNCE_TIME_LENGTH = .17f;
			public const int	BOUNCE_NUM	= 3;
			public const float	BOUNCE_COR	= .55f;

			/// <summary>
			/// Each bounce is a parabola. Every next bounce lasts 0.55 times as long and reaches
			/// 0.55² times the height: 0.17 s/50, 0.0935 s/15.125, then 0.0514 s/4.58. Times past
			/// their sum, about 0.315 s, complete the hop. Example: t = 0.2 falls 0.03 s into the
			/// second bounce and normalizes to -0.358, giving 15.125*(1-0.128) ≈ 13.2.
			/// </summary>
			public static float calcPosY(float t, out bool isCompleted)
			{
				var i = 0;
				var tLen_cur = FIRST_BOUNCE_TIME_LENGTH;
				var tAcc = t;
				var h_cur = FIRST_BOUNCE_HEIGHT;
				var tAccLen = tLen_cur;
				for(; i<BOUNCE_NUM; ++i) {
					if(t< tAccLen) { break; }

					tAcc -= tLen_cur;
					tLen_cur *= BOUNCE_COR;
					h_cur *= BOUNCE_COR * BOUNCE_COR;
					tAccLen += tLen_cur;
				}

				if(i == BOUNCE_NUM) {
					isCompleted = true;
					return 0f;
				}

				isCompleted = false;
				// Maps time within the bounce to -1..1, so the parabola is 0 at both ends and
				// h_cur in the middle.
				var tNormalized = 2 * tAcc / tLen_cur - 1;
				return h_cur * (1 - (tNormalized * tNormalized));
			}
		}


		private enum State
		{
			Idle = 0,
			Hopping,
			Blink,
			Holding,
			FadingEndHolding,
		}




	}
}
