/*
 * Shows one mission entry in a recycled scroll list and sends its two button taps to the parent
 * ScrollHolder. firstInitialize wires the icon and the buttons once. reset binds a new ElemInfo
 * and draws it straight away. update redraws later whenever the info is flagged, so the row stays
 * current without the holder calling refresh itself.
 */
using UI;
using UnityEngine;

namespace Common.MissionWin.OfbHolder
{
	/// <summary>
	/// One mission row: name, text, progress toward the goal and the reward. Its receive button works
	/// only while the mission is achieved and the reward not yet taken; the row redraws whenever its
	/// ElemInfo is marked NeedRefresh.
	/// </summary>
	[AddComponentMenu("Common/MissionWin/OfbHolder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[SerializeField] UITextEx nameLbl_ = null;
		[SerializeField] UITextEx descLbl_ = null;
		[SerializeField] UITextEx progressLbl_ = null;
		[SerializeField] UIImageEx progressBar_ = null;
		[SerializeField] UITextEx amount_ = null;
		[SerializeField] Common.CatalogIcon.AutoHandler icon_ = null;
		[SerializeField] GameObject new_ = null;
		[SerializeField] GameObject clear_ = null;
		[SerializeField] UIButtonEx recieveBtn_ = null;
		[SerializeField] UIButtonEx forceEndBtn_ = null;

		public override void firstInitialize(Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize(slidableDirection, texClusterManager);
			icon_.setup(texClusterManager);
			// The lambda reads elemInfo_ when the button is tapped, not when it is added, so a row
			// reused through reset reports its current mission.
			recieveBtn_.onClick.AddListener(() => ((ScrollHolder)Parent).onTappedRecieve(elemInfo_));
			if (forceEndBtn_ != null) forceEndBtn_.onClick.AddListener(() => ((ScrollHolder)Parent).onTappedForceEndMission(elemInfo_));
		}

		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			refresh();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (elemInfo_ != null && elemInfo_.NeedRefresh) refresh();
		}

		void refresh()
		{
			// The flag is cleared first so that update does not redraw the same info again.
			elemInfo_.NeedRefresh = false;

			nameLbl_.text = elemInfo_.name;
			descLbl_.text = elemInfo_.desc;
			// Progress is capped at the goal: progress 7 with a goal of 5 shows 5 of 5 and a full
			// bar.
			var shown = System.Math.Min(elemInfo_.progress, elemInfo_.goal);
			// A goal of zero or less gives a full bar instead of dividing by zero.
			progressBar_.fillAmount = elemInfo_.goal <= 0 ? 1f : (float)shown / elemInfo_.goal;
			progressLbl_.text = string.Format(MessageTableAccessor.InstanceOrNull.getMessage("MSN_MSG_PROGRESS"), shown, elemInfo_.goal);
			amount_.text = elemInfo_.amount.ToString();
			icon_.load(elemInfo_.CatId, elemInfo_.amount);

			recieveBtn_.interactable = elemInfo_.RewardStatus == MissionTab.MissionRewardStatus.Achive;
			clear_.SetActive(elemInfo_.RewardStatus == MissionTab.MissionRewardStatus.Recieved);
			// clear_ is set just before this because its activeSelf is read here, so the new mark
			// never shows on a received mission.
			new_.SetActive(elemInfo_.isNew && !clear_.activeSelf);
		}
	}
}
