/*
 * Holds stamp picker element data and the element behaviour the scroll holder drives. ElemInfo
 * resolves its sprite name from the stamp table when it is built. ElementBase runs a small
 * animation state machine stepped by update(dt) and by the holding callbacks of its base class.
 * transition restores the visuals of the state being left, resets the state timer and then sets up
 * the new state. Entering Holding sets DontFree, and leaving it clears the flag, which runs the
 * free action.
 */
using UnityEngine;
using Sub.UI;
using PMath;
using System;

namespace Pages.Frame.BattleRoom.Chat.StampChat.StampHolder {
	public sealed class ElemInfo {
		public readonly uint id;
		public readonly string spriteName;
		public ElemInfo(
			uint id) {
			this.id = id;
			var table = Singleton<Stamp_Chat_ImageTableAccessor>.Instance;
			spriteName = table.getTextureName(id);
		}
	}

	public abstract class ElementBase<ElemInfo> : Sub.UI.FastScrollHolder.ElemBaseInnerTrick
		where ElemInfo : class {
		[SerializeField] protected RectTransform animRoot_;
		[SerializeField] protected TexClusterForImage.ImageWithTexCluster artImage_;

		protected ElemInfo elemInfo_;
		Action freeAction_;
		UI.RectTransTransformer rectTransTransfomer_ = new UI.RectTransTransformer(null);
		Vector2 animRootDefaultPos_;
		/// <summary>
		/// Starting scale for the eased Blink and FadingEndHolding animations; only its x component
		/// is read.
		/// </summary>
		Vector2 posStateBegan_;
		float stateTimeCount_;
		[NonSerialized]
		State state_;
		/// <summary>
		/// Scale applied while held in Select or NoChange mode.
		/// </summary>
		float holdingScale_ = 0.9f;
		Action<MonoBehaviourEx, ElemInfo> onBeginPlacingCore_;

		enum State {
			Idle,
			Hopping,
			Blink,
			Holding,
			FadingEndHolding,
		}
		public float Width { get; private set; }
		public bool DontFree { get; private set; }
		public bool IsHolded { get; private set; }
		public HolderBase<ElemInfo> Parent { get; private set; }

		HoldingModeType HoldingMode { get { return Parent.HoldingMode; } }

		public float HoldingScale { get { return holdingScale_; } set { holdingScale_ = value; } }
		protected virtual bool IsPlacable { get { return true; } }

		public virtual void firstInitialize(
			TexClusterForImage.ManagerRoot texClusterManager) {
			if(artImage_ != null)
				artImage_.setup(texClusterManager);
		}

		public virtual void halt() {
			if(state_ == State.Idle) {
				return;
			}
			transition(State.Idle);
		}

		public void startHopping() {
			if(state_ == State.Holding) {
				return;
			}
			transition(State.Hopping);
		}
		public void startBlink() {
			if(state_ == State.Holding) {
				return;
			}
			// Blink is ignored during the first bounce of a hop; a hop starts 0.051 s in, so this
			// covers about 0.119 s after it begins.
			if(state_ == State.Hopping && stateTimeCount_ < HoppingStateStatics.FIRST_BOUNCE_TIME_LENGTH) {
				return;
			}
			transition(State.Blink);
		}

		public virtual void reset(
			HolderBase<ElemInfo> parent,
			ElemInfo elemInfo) {
			Parent = parent;
			elemInfo_ = elemInfo;
			// A negative width, which is what calcWidth returns by default, keeps the current rect
			// height as Width; a non-negative width is written as the rect's height.
			Width = calcWidth();
			if(Width < 0.0f) {
				Width = rectTransform.sizeDelta.y;
			} else {
				UI.RectTransTransformer.setRectHeight(rectTransform, Width);
			}

			IsHolded = false;
			transition(State.Idle);
		}

		public void setOnBeginPlacingCore(Action<MonoBehaviourEx, ElemInfo> onBeginPlacingCore) {
			// The placing callback can be set only once; a second call throws.
			if(onBeginPlacingCore_ != null) {
				throw new System.SystemException();
			}
			onBeginPlacingCore_ = onBeginPlacingCore;
		}

		public virtual void update(float dt) {
			if(elemInfo_ == null) {
				return;
			}

			stateTimeCount_ += dt;
			switch(state_) {
			case State.Idle:
				break;
			case State.Hopping:
				bool isCompleted;
				var posYCalc = HoppingStateStatics.calcPosY(stateTimeCount_, out isCompleted);
				if(isCompleted) {
					transition(State.Idle);
				} else {
					animRoot_.localPosition = new Vector2(animRootDefaultPos_.x, posYCalc);
				}
				break;
			case State.Blink:
				// Blink eases the scale from 1.11 back to 1 over 0.11 s, then returns to Idle.
				if(0.11f < stateTimeCount_) {
					transition(State.Idle);
				} else {
					animRoot_.localScale = Vector3.one * NTweener.easeInQuint(posStateBegan_.x, 1.0f, stateTimeCount_ / 0.11f);
				}
				break;
			case State.Holding:
				switch(HoldingMode) {
				case HoldingModeType.Select:
				case HoldingModeType.NoChange:
					break;
				case HoldingModeType.Parallel:
					// NOP、仮想キャラボードが動くので
					break;
				default:
					throw new System.SystemException();
				}
				break;
			case State.FadingEndHolding:
				// Ending a hold eases the held scale back to 1 over 0.3 s in Select and NoChange
				// modes, then returns to Idle.
				if(0.3f < stateTimeCount_) {
					transition(State.Idle);
				} else {
					switch(HoldingMode) {
					case HoldingModeType.Select:
					case HoldingModeType.NoChange:
						animRoot_.localScale = Vector3.one * NTweener.easeOutQuart(posStateBegan_.x, 1.0f, stateTimeCount_ / 0.3f);
						break;
					case HoldingModeType.Parallel:
						// NOP、もとの位置に戻ってくるので
						break;
					default:
						throw new System.SystemException();
					}
				}
				break;
			default:
				throw new System.SystemException();
			}
		}

		protected virtual float calcWidth() {
			return -1;
		}

		protected override void onHolding(InputSystem.FingerInput.DraggedParam param) {}

		protected override void onFreed() {
			elemInfo_ = null;
		}

		protected override void setFreeAction(Action action) {
			freeAction_ = action;
		}
		protected override void setPotisionVisRate(float positionVisRate) {
		}

		protected void setDontFree(bool flag) {
			if(DontFree == flag) {
				return;
			}
			// Only the change to false runs freeAction_, so the release reaches the holder once
			// per hold.
			if(!flag && freeAction_ != null) {
				freeAction_();
			}
			DontFree = flag;
		}

		protected virtual void onPlacingBegin() { }

		protected override void onHoldingBegin() {
			IsHolded = true;
			transition(State.Holding);
		}
		protected override void onHoldingEnd() {
			IsHolded = false;
			transition(State.FadingEndHolding);
		}
		protected override void onTapped(InputSystem.FingerInput.TappedParam param) {
			switch(HoldingMode) {
			case HoldingModeType.NoChange:
				// Closes two thirds of the gap to scale 1: a scale of 0.9 becomes (0.9 + 2) / 3,
				// about 0.967.
				animRoot_.localScale = (animRoot_.localScale + Vector3.one * 2)/ 3;
				break;
			case HoldingModeType.Parallel:
                break;
			}
		}

		protected virtual void Awake() {
			// Rest position, restored when a hop ends and used for the hop's x coordinate.
			animRootDefaultPos_ = animRoot_.localPosition;
		}

		static class HoppingStateStatics {
			public const float START_DASH_RATE = 0.3f;
			public const float FIRST_BOUNCE_HEIGHT = 50.0f;
			public const float FIRST_BOUNCE_TIME_LENGTH = 170.0f / 1000.0f;
			public const int BOUNCE_NUM = 3;
			public const float BOUNCE_COR = 0.55f;

			/// <summary>
			/// Returns the hop height at time t as a chain of parabolic arcs, each bounce lasting
			/// 0.55 times the one before and reaching 0.3025 times its height. The bounces last
			/// 0.17, 0.0935 and 0.0514 s and reach 50, 15.1 and 4.6, so any t from about 0.315 s on
			/// reports completion with height 0.
			/// </summary>
			public static float calcPosY(float t, out bool isCompleted) {
				int i = 0;
				float w = FIRST_BOUNCE_TIME_LENGTH;
				float t2 = t;
				float h = FIRST_BOUNCE_HEIGHT;
				float tl = w;
				for(; i < BOUNCE_NUM; ++i) {
					if(t < tl) {
						break;
					}
					t2 -= w;
					w *= BOUNCE_COR;
					h *= (BOUNCE_COR * BOUNCE_COR);
					tl += w;
				}
				if(i == BOUNCE_NUM) {
					isCompleted = true;
					return 0;
				} else {
					isCompleted = false;
					// tt2Range maps the time within the bounce onto -1..1, so the height peaks
					// mid-bounce; t2/w = 0.3 gives -0.4, and 50 × 0.84 = 42.
					var tt2Range = 2.0f * (t2 / w) - 1.0f;
					return h * (1.0f - tt2Range * tt2Range);
				}
			}
		}

		void transition(State nextState) {
			// scl holds the scale from before the exit handling, so FadingEndHolding starts from
			// the held scale and not from the reset value of 1.
			var pos = animRoot_.localPosition;
			var scl = animRoot_.localScale;
			switch(state_) {
			case State.Idle:
				break;
			case State.Blink:
				animRoot_.localScale = Vector3.one;
				break;
			case State.Hopping:
				animRoot_.localPosition = animRootDefaultPos_;
				break;
			case State.Holding:
				animRoot_.localScale = Vector3.one;
				setDontFree(false);
				break;
			case State.FadingEndHolding:
				switch(HoldingMode) {
				case HoldingModeType.Select:
				case HoldingModeType.NoChange:
					animRoot_.localScale = Vector3.one;
					break;
				case HoldingModeType.Parallel:
					// NOP、ここの時点でもとに戻っているはずだから
					break;
				default:
					throw new System.SystemException();
				}
				break;
			default:
				throw new System.SystemException();
			}
			stateTimeCount_ = 0.0f;
			state_ = nextState;
			switch(state_) {
			case State.Idle:
				animRoot_.localScale = Vector3.one;
				break;
			case State.Blink:
				animRoot_.localScale = Vector3.one * 1.11f;
				posStateBegan_ = animRoot_.localScale;
				break;
			case State.Hopping:
				// A hop starts 30% into the first bounce, at t = 0.051 s and height 42, rather
				// than from the ground.
				stateTimeCount_ = HoppingStateStatics.START_DASH_RATE * HoppingStateStatics.FIRST_BOUNCE_TIME_LENGTH;
				bool isCompleted;
				var posYCalc = HoppingStateStatics.calcPosY(stateTimeCount_, out isCompleted);
				animRoot_.localPosition = new Vector2(animRootDefaultPos_.x, posYCalc);
				break;
			case State.Holding:
				switch(HoldingMode) {
				case HoldingModeType.Select:
				case HoldingModeType.NoChange:
					animRoot_.localScale = Vector3.one * HoldingScale;
					break;
				case HoldingModeType.Parallel:
					// NOP、今のやり方だと、ここで動かすのは見た目に意味なし
					break;
				default:
					throw new System.SystemException();
				}
				// Holding keeps the element from being freed until transition leaves this state.
				setDontFree(true);
				break;
			case State.FadingEndHolding:
				switch(HoldingMode) {
				case HoldingModeType.Select:
				case HoldingModeType.NoChange:
					posStateBegan_ = scl;
					animRoot_.localScale = scl;
					break;
				case HoldingModeType.Parallel:
					// NOP、今のやり方だと、ここで動かすのは見た目に意味なし
					break;
				default:
					throw new System.SystemException();
				}
				break;
			default:
				throw new System.SystemException();
			}
		}
	}
}
