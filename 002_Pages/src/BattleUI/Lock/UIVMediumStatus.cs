/*
 * Keeps a status widget's HP gauge in step with a target's UIPhase while visible. The Animator's
 * Visible flag drives showing and hiding, and update() turns the object off once the Animator
 * reaches Hidden. show() must run first, since it supplies the target that update() reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Common;

namespace BattleUI.Lock
{
	public class UIVMediumStatus : MonoBehaviourEx
	{
		[SerializeField] RectTransform hpGaugeRect_;
		[SerializeField] Animator mainAnim_;
		bool visible_;
		VMediumCtrl target_;

		public UIVMediumStatus()
		{
		}

		public void setup()
		{
			if (!this.gameObject.activeSelf)
			{
				return;
			}
			this.mainAnim_.Update(0f);
			this.gameObject.SetActive(false);
		}

		public void update()
		{
			if (!this.gameObject.activeSelf)
			{
				return;
			}
			if (this.visible_)
			{
				RectTransform rectTransform = this.hpGaugeRect_;
				// The gauge's right edge is 1 minus UIPhase, so 0.25 gives 0.75.
				Vector2 anchorMax = new Vector2(1f - this.target_.UIPhase, 1f);
				rectTransform.anchorMax = anchorMax;
			}
			// hide() only clears Visible, so deactivation waits here for the hide animation to
			// end.
			if (this.mainAnim_.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimNHash.Hidden)
			{
				this.gameObject.SetActive(false);
			}
		}

		public void show(VMediumCtrl target)
		{
			this.visible_ = true;
			this.target_ = target;
			this.gameObject.SetActive(true);
			// Update(0f) applies the Animator state at once after reactivation.
			this.mainAnim_.Update(0f);
			this.mainAnim_.SetBool(AnimNHash.Visible, true);
		}

		public void hide()
		{
			if (!this.visible_)
			{
				return;
			}
			this.visible_ = false;
			this.mainAnim_.SetBool(AnimNHash.Visible, false);
		}

		public void playDamage()
		{
			if (!this.gameObject.activeSelf)
			{
				return;
			}
			this.mainAnim_.SetTrigger("Damage");
		}
	}
}
