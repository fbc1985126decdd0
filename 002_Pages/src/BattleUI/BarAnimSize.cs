/*
 * Sets the gauge's width to gaugeMax_'s width times the ratio and keeps its height. For example, a
 * maximum of 200 and a ratio of 0.25 give a width of 50.
 */
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// ゲージの幅で割合を表すバー: 最大の幅に割合を掛ける.
	/// </summary>
	public class BarAnimSize : BarAnimBase
	{
		[SerializeField]
		RectTransform gauge_;

		[SerializeField]
		RectTransform gaugeMax_;

		protected override void apply(float ratio)
		{
			if (gauge_ == null || gaugeMax_ == null) return;
			gauge_.sizeDelta = new Vector2(gaugeMax_.sizeDelta.x * ratio, gauge_.sizeDelta.y);
		}
	}
}
