/*
 * Puts the ratio from BarAnimBase into the image's fill amount and does nothing when no image is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleUI
{
	/// <summary>
	/// 画像の塗り量で割合を表すバー.
	/// </summary>
	public class BarAnim : BarAnimBase
	{
		[SerializeField]
		Image img_;

		protected override void apply(float ratio)
		{
			if (img_ != null) img_.fillAmount = ratio;
		}
	}
}
