/*
 * Header of the gacha screen: it shows or hides the selected entry's name and owns the rank gauge.
 * The gauge's refresh waits for the next update after any change, so several changes in one frame
 * refresh it once.
 */
using UnityEngine;

namespace Pages.Frame.GachaTop.Header
{
	/// <summary>
	/// ガチャ画面の見出し：選んでいるガチャ／交換所の名前とガチャランク
	/// </summary>
	[AddComponentMenu("Pages/Frame/GachaTop/Header/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		[SerializeField] private GameObject root_ = null;
		[SerializeField] private UI.UITextEx nameLbl_ = null;
		[SerializeField] private RankGauge rankGauge_ = null;

		private bool dirty_ = false;
		public bool IsInitialized { get; private set; }

		public void setup(GachaManager gachaMngr, TexClusterForImage.ManagerRoot texMngr)
		{
			rankGauge_.setup(texMngr, gachaMngr);
			IsInitialized = true;
		}

		/// <summary>null で見出しを隠す</summary>
		public void setEntryInfo(GachaManager.EntryInfo info, bool immediate)
		{
			// null hides the whole header and leaves the old name text in place.
			root_.SetActive(info != null);
			if (info != null) { nameLbl_.text = Configs.getMessageStr(info.Name); }
			dirty_ = true;
		}

		public void setRankGaugeShowTarget(bool isShowLatestRank)
		{
			rankGauge_.IsShowLatestRank = isShowLatestRank;
			dirty_ = true;
		}

		public void update(float dt)
		{
			if (!dirty_) { return; }
			dirty_ = false;
			rankGauge_.refresh();
		}
	}
}
