/*
 * Advances the caller's perfect counts through ref and shows the new values in a freshly loaded
 * cut-in.
 */
using UnityEngine;

namespace BattleUI.CutIn
{
	/// <summary>
	/// パーフェクト（被弾なしクリア）の演出。回数と連続回数を一つ進めて表示する
	/// </summary>
	public class UIPerfect : UICutInBase
	{
		[SerializeField]
		UI.NumericText.Root num_ = null;

		[SerializeField]
		UI.NumericText.Root max_ = null;

		[SerializeField]
		UI.NumericText.Root chain_ = null;

		public static void forcePlay(ref BattleStartSetting.PerfectInfo info)
		{
			// 回数は報酬までの回数（max）で頭打ち
			info = new BattleStartSetting.PerfectInfo(Mathf.Min(info.num + 1, info.max), info.chain + 1, info.max);
			// A copy is needed because a lambda cannot capture a ref parameter. For example, num
			// 2, chain 5 and max 3 become num 3, chain 6 and max 3.
			var disp = info;
			loadAndPlay<UIPerfect>("UIPerfect", perfect => {
				perfect.num_.setValue(disp.num, true);
				perfect.max_.setValue(disp.max, true);
				perfect.chain_.setValue(disp.chain, true);
			});
		}
	}
}
