/*
 * Lists other users in a vertical column and lets the player flip the visible rows between profile
 * and parameter views. setup always starts in Profile mode and must run before setDataBack appends
 * one row per user. changeMode and refresh touch only the rows now on screen.
 */
using System.Collections.Generic;
using WebApi.Decoder;

namespace Common.FollowWin
{
	[UnityEngine.AddComponentMenu("Common/FollowWin/ScrollHolder")]
	public sealed class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		public enum Mode
		{
			Profile,
			Parameter,
		}

		[UnityEngine.SerializeField] private Elem elemPrefab_;
		public Mode CurrentMode { get; private set; }
		public override bool LinkSel2CatIcon { get { return false; } }

		public void setup(TexClusterForImage.ManagerRoot texManager, System.Action<ElemInfo> onTapped)
		{
			CurrentMode = Mode.Profile;
			setupCore(
				texManager,
				elemPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY, 1f, -1f,
				1,
				0f, 999f,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null, null,
				onTapped,
				null, null
			);
		}

		public void setDataBack(IList<CommonOtherUserType> otherUsers)
		{
			foreach (var user in otherUsers) pushBack(new ElemInfo(user));
		}

		public void changeMode()
		{
			// The mode flips first. The loop then walks from currentShowElem_ along NextElem and
			// stops at the first row that is not visible.
			CurrentMode = CurrentMode == Mode.Profile ? Mode.Parameter : Mode.Profile;
			// Rows scrolled in later pick the mode up through reset.
			for (var d = currentShowElem_; d != null && d.IsVisible; d = d.NextElem)
			{
				((Elem)d.GameObject).refreshMode();
			}
		}

		public void refresh()
		{
			// This is the same on-screen walk as changeMode, so rows off screen are not redrawn
			// here.
			for (var d = currentShowElem_; d != null && d.IsVisible; d = d.NextElem)
			{
				((Elem)d.GameObject).refresh();
			}
		}
	}
}
