/*
 * Displays the score multiplier. show updates the text and the Animator, and stop starts the hide
 * animation. Update deactivates the object only after that animation reaches its Hidden state.
 */
using UnityEngine;

namespace BattleUI.Combo
{
	/// <summary>
	/// スコア倍率（コンボ）表示。倍率が上がると加算分と理由を出し、倍率が切れると消える
	/// </summary>
	public class UICombo : MonoBehaviourEx
	{
		[SerializeField]
		UI.NumericText.Root factorText_ = null;

		[SerializeField]
		UI.NumericText.Root addText_ = null;

		[SerializeField]
		Animator anim_ = null;

		static readonly int anhAdd_g = Animator.StringToHash("Add");

		float factor_ = 0f;
		bool visible_ = false;

		public float Factor {
			get { return factor_; }
		}

		public void setup()
		{
			factorText_.setDigitNum(1, 1);
			addText_.setDigitNum(1, 1);
			reset();
		}

		/// <summary>
		/// 即座に非表示
		/// </summary>
		public void reset()
		{
			factor_ = 0f;
			visible_ = false;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 倍率の表示。addFactor が正なら加算演出（reason は加算理由）
		/// </summary>
		public void show(float factor, BattleScoreReason reason, float addFactor)
		{
			// The factor is stored before the check, so Factor reports the latest value even while
			// the display is hidden.
			factor_ = factor;
			// 等倍以下は表示しない
			if (factor <= 1f) {
				stop();
				return;
			}
			visible_ = true;
			gameObject.SetActive(true);
			factorText_.setValue(factor, true);
			anim_.SetBool(Common.AnimNHash.Visible, true);
			// The add effect needs both a positive increase and a reason within AllAddReason. For
			// example, a rise from 1.5 to 2.0 with no such reason updates the number without the
			// add animation.
			if (0f < addFactor && BattleScoreReason.None != (reason & BattleScoreReason.AllAddReason)) {
				addText_.setValue(addFactor, true);
				anim_.SetTrigger(anhAdd_g);
			}
		}

		/// <summary>
		/// 倍率が切れた：消える演出
		/// </summary>
		public void stop()
		{
			// Skipped when the object is inactive, since there is nothing to fade out.
			if (!gameObject.activeSelf) {
				return;
			}
			visible_ = false;
			anim_.SetBool(Common.AnimNHash.Visible, false);
		}

		void Update()
		{
			if (!visible_ && anim_.GetCurrentAnimatorStateInfo(0).shortNameHash == Common.AnimNHash.Hidden) {
				gameObject.SetActive(false);
			}
		}
	}
}
