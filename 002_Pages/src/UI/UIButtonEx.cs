/*
 * Adds press tracking to Button. OnPointerDown sets IsHolded and fires the begin event. endHold
 * fires the end event once, from pointer up, from disabling or from pressReset. A cancelled press
 * sets a flag that blocks the click following it, and the next left pointer down clears that flag.
 * Clicks on a non-interactable button go to the disabled event; successful clicks also play the
 * chosen tap particle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// Button の拡張。押下の開始・終了、無効時のタップ、押下の取り消し（pressReset）、
	/// 見た目を変えない操作禁止（setControllable）、ラベルとタップ音の設定を持つ。
	/// </summary>
	public class UIButtonEx : Button
	{
		/// <summary>タップ時のパーティクルの出し方</summary>
		public enum TappedParticleMode
		{
			/// <summary>
			/// Normal plays the particle type from tappedParticleType_.
			/// </summary>
			Normal,
			/// <summary>
			/// Custom plays tappedParticleSystem_ and plays nothing if that field is unassigned.
			/// </summary>
			Custom,
			/// <summary>
			/// None plays no particle.
			/// </summary>
			None,
		}

		[SerializeField]
		protected string tappedSE_ = null;

		[SerializeField]
		protected TappedParticleMode tappedParticleMode_ = TappedParticleMode.Normal;

		[SerializeField]
		protected Fx.ButtonParticleManager.ParticleType tappedParticleType_ = Fx.ButtonParticleManager.ParticleType.Default;

		[SerializeField]
		protected Fx.ParticleSystemEx tappedParticleSystem_ = null;

		[SerializeField]
		private UnityEvent onClickDisabled_ = new UnityEvent();

		[SerializeField]
		private UnityEvent onPressedBegin_ = new UnityEvent();

		[SerializeField]
		private UnityEvent onPressedEnd_ = new UnityEvent();

		/// <summary>
		/// When false, pointer downs and clicks are ignored, while interactable and the visuals
		/// stay unchanged.
		/// </summary>
		private bool isControllable_ = true;
		/// <summary>
		/// Blocks the click that follows a cancelled press until the next left pointer down.
		/// </summary>
		private bool isPressCanceled_;

		/// <summary>interactable でない時にタップされると呼ばれる</summary>
		public UnityEvent OnClickDisabled
		{
			get { return onClickDisabled_; }
		}

		public UnityEvent OnPressedBegin
		{
			get { return onPressedBegin_; }
		}

		public UnityEvent OnPressedEnd
		{
			get { return onPressedEnd_; }
		}

		/// <summary>押されている間 true</summary>
		public bool IsHolded { get; private set; }

		public virtual string TappedSE
		{
			get { return tappedSE_; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>子の Text にラベルを設定する</summary>
		public void setLabel(string label)
		{
			var text = GetComponentInChildren<Text>();
			if (text != null)
			{
				text.text = label;
			}
		}

		/// <summary>タップ音を差し替える。null ならこのボタン固有の音なし（既定の音）に戻す。</summary>
		public void setTappedSE(string seName = null)
		{
			tappedSE_ = seName;
		}

		/// <summary>見た目を変えずに入力の受け付けを切り替える</summary>
		public void setControllable(bool isControllable)
		{
			isControllable_ = isControllable;
			if (!isControllable)
			{
				// Blocking input also cancels a press in progress, so its release will not click.
				pressReset();
			}
		}

		/// <summary>押下中の状態を取り消す。指を離してもクリックにならない。</summary>
		public void pressReset()
		{
			if (IsHolded)
			{
				isPressCanceled_ = true;
				endHold();
			}
		}

		/// <summary>タップされたものとして onClick を呼ぶ</summary>
		public virtual void forcePress()
		{
			forcePress((Vector2)transform.position);
		}

		public virtual void forcePress(Vector2 scPos)
		{
			// Inactive or non-interactable buttons ignore a forced press; no particle or
			// disabled-tap event comes from this path.
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			onClick.Invoke();
		}

		protected bool checkPointerClickIsEnable(PointerEventData eventData)
		{
			// Only left-button clicks count.
			return isControllable_ && !isPressCanceled_ && eventData.button == PointerEventData.InputButton.Left;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			// While blocked, the base pointer-down handling is skipped as well, so the button does
			// not enter its pressed state.
			if (!isControllable_)
			{
				return;
			}
			base.OnPointerDown(eventData);
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			// A new press clears any earlier cancel.
			isPressCanceled_ = false;
			if (!IsHolded)
			{
				IsHolded = true;
				onPressedBegin_.Invoke();
			}
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			// Pointer up always ends the hold, even while the button is blocked.
			base.OnPointerUp(eventData);
			endHold();
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			if (!checkPointerClickIsEnable(eventData))
			{
				return;
			}
			// A tap that passed the checks above but hits a non-interactable button fires the
			// disabled event instead of the click.
			if (!IsInteractable())
			{
				onClickDisabled_.Invoke();
				return;
			}
			base.OnPointerClick(eventData);
			if (tappedParticleMode_ == TappedParticleMode.Normal)
			{
				// The particle is placed at the pointer's screen position, and only after the base
				// click has run.
				Fx.ButtonParticleManager.tryPlay(tappedParticleType_, eventData.position);
			}
			else if (tappedParticleMode_ == TappedParticleMode.Custom && tappedParticleSystem_ != null)
			{
				Fx.ButtonParticleManager.tryPlay(tappedParticleSystem_, eventData.position);
			}
		}

		protected override void OnDisable()
		{
			// The hold is ended before disabling, so the end event still fires when the object is
			// deactivated mid-press.
			endHold();
			base.OnDisable();
		}

		private void endHold()
		{
			if (IsHolded)
			{
				IsHolded = false;
				onPressedEnd_.Invoke();
			}
		}
	}
}
