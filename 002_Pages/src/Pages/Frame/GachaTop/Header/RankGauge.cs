/*
 * Shows the gacha rank level and how far it is toward the next level, read from the GachaManager
 * passed to setup. setup must run before refresh, because refresh reads gachaMngr_.
 */
using UnityEngine;

namespace Pages.Frame.GachaTop.Header
{
	/// <summary>
	/// ガチャランクのゲージ：Lv と次の Lv までの経験値
	/// </summary>
	[AddComponentMenu("Pages/Frame/GachaTop/Header/RankGauge")]
	public sealed class RankGauge : MonoBehaviourEx
	{
		[SerializeField] private UI.UITextEx lvLbl_ = null;
		[SerializeField] private UnityEngine.UI.Image gauge_ = null;

		private GachaManager gachaMngr_ = null;
		public bool IsInitialized { get; private set; }
		/// <summary>true なら直前の抽選後のランク（結果が無ければ今のランク）を出す</summary>
		public bool IsShowLatestRank { get; set; }

		public void setup(TexClusterForImage.ManagerRoot texMngr, GachaManager gachaMngr)
		{
			gachaMngr_ = gachaMngr;
			IsInitialized = true;
			refresh();
		}

		public void refresh()
		{
			// The latest rank is read from the last draw result only when IsShowLatestRank is set
			// and a result exists.
			var r = (IsShowLatestRank && gachaMngr_.GachaResult != null) ? gachaMngr_.GachaResult.dstRank : gachaMngr_.GachaRank;
			if (r == null) { return; }
			lvLbl_.text = r.lv.ToString();
			// A nextLvExp of 0 or less shows a full gauge and avoids dividing by zero. Example:
			// exp 30 with nextLvExp 120 fills 0.25. Values above the target clamp to 1.
			gauge_.fillAmount = (r.nextLvExp <= 0) ? 1f : Mathf.Clamp01((float)r.exp / r.nextLvExp);
		}
	}
}
