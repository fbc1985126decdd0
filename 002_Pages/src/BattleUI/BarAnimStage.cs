/*
 * Fills the image by the ratio and colours it col1_ below the separator and col0_ otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleUI
{
	/// <summary>
	/// 塗り量で割合を表し, 区切り (setSepRatio) を下回ると二つ目の色になるバー.
	/// </summary>
	public class BarAnimStage : BarAnimBase
	{
		[SerializeField]
		Image img_;

		[SerializeField]
		Color col0_ = Color.green;

		[SerializeField]
		Color col1_ = Color.red;

		/// <summary>
		/// Starts at 0, so until setSepRatio is called no clamped ratio falls below it and col0_ is
		/// always used.
		/// </summary>
		float sepRatio_;

		/// <summary>区切り以上の色</summary>
		public Color Col0 { get { return col0_; } }
		/// <summary>区切りを下回った色</summary>
		public Color Col1 { get { return col1_; } }

		public void setSepRatio(float sepRatio)
		{
			sepRatio_ = sepRatio;
			// Re-applies the current ratio so the colour updates at once.
			apply(Ratio);
		}

		protected override void apply(float ratio)
		{
			if (img_ == null) return;
			img_.fillAmount = ratio;
			img_.color = (ratio < sepRatio_) ? col1_ : col0_;
		}
	}
}
