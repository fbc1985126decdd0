/*
 * Shows parties as horizontal pages. show rebuilds the holder with every party of the mode, or
 * only partyIdx when switching is off, and scrolls to the chosen party. Update then follows the
 * page in view and saves it as the shown normal party. It also hides the prev and next buttons at
 * the ends.
 */
namespace Pages.Frame.PartyTop
{
	using UnityEngine;
	using UserData;

	/// <summary>
	/// 部隊編成ブロック. 部隊ごとのページを横に送り、表示中の通常部隊を PartyEditManager に残す.
	/// </summary>
	[AddComponentMenu("Pages/Frame/PartyTop/PartyEdit")]
	public sealed class PartyEdit : MonoBehaviourEx
	{
		[SerializeField]
		private PartyHolder.ScrollHolder partyHolder_ = null;
		[SerializeField]
		private UI.UIButtonEx prevBtn_ = null;
		[SerializeField]
		private UI.UIButtonEx nextBtn_ = null;

		private PlayerParty.Mode partyMode_;
		private bool withPrevBtn_, withNextBtn_;

		public void setup(TexClusterForImage.ManagerRoot texManager)
		{
			partyHolder_.setupCore(texManager, prevBtn_, nextBtn_);
		}

		public void show(PlayerParty.Mode partyMode, int partyIdx, bool isChangablePartyIdx, bool withPrevBtn, bool withNextBtn, bool isFullScreen)
		{
			partyMode_ = partyMode;
			withPrevBtn_ = isChangablePartyIdx && withPrevBtn;
			withNextBtn_ = isChangablePartyIdx && withNextBtn;

			partyHolder_.removeAll();
			int partyCnt = isChangablePartyIdx ? PartyEditManager.Instance.PartySetting.getPartyCount(partyMode) : 1;
			for (int i = 0; i < partyCnt; ++i)
			{
				partyHolder_.push(new PartyHolder.ElemInfo(partyMode, isChangablePartyIdx ? i : partyIdx, isFullScreen));
			}
			// 先頭の部隊が 1、最後の部隊が 0 の位置.
			partyHolder_.resetViewPos(partyCnt > 1 ? 1f - (float)partyIdx / (partyCnt - 1) : 0f);
			updatePageBtn(partyIdx, partyCnt - 1);
		}

		public bool isAnyDragging()
		{
			return partyHolder_.isAnyDragging();
		}

		private void updatePageBtn(int current, int max)
		{
			// prev hides on the first page and next on the last; both stay hidden when their flags
			// are off.
			prevBtn_.gameObject.SetActive(withPrevBtn_ && current != 0);
			nextBtn_.gameObject.SetActive(withNextBtn_ && current != max);
		}

		private void Update()
		{
			var cur = partyHolder_.CurrentPageInfo;
			if (cur == null)
			{
				return;
			}
			if (partyMode_ == PlayerParty.Mode.Normal)
			{
				PartyEditManager.Instance.showingNormalPartyIdx = cur.partyIdx;
			}
			updatePageBtn(cur.partyIdx, PartyEditManager.Instance.PartySetting.getPartyCount(partyMode_) - 1);
		}
	}
}
