using System;

using UnityEngine;

using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder
{
	/// <summary>
	/// The units of the march in a row: picking the battle members (Select) or the units to take (Edit).
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/SquadWin/UnitHolder/ScrollHolder")]
	public class ScrollHolder : global::Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		public enum Mode
		{
			Select,
			Edit,
		}

		#region serialize field

		[SerializeField]
		Elem elementPrefab_;

		#endregion

		public Mode GetMode { get; private set; }

		/// <summary>A tap reaches onTapped only when onTapCheck passes the unit's id.</summary>
		public void setup(
			TexClusterForImage.ManagerRoot texManager,
			Mode mode,
			Action<ElemInfo> onTapped,
			Func<uint, bool> onTapCheck)
		{
			GetMode = mode;
			setupCore(
				texManager,
				elementPrefab_,
				HolderBase.ScrollDirectionType.Horizontal,
				HolderBase.PivotType.Bottom,
				HolderBase.BlanckElementAlignType.BottomXBottomY,
				1f,
				-1f,
				1,
				0f,
				999f,
				HoldingModeType.NoChange,
				SlidableDirectionType.BothUpDown,
				null,
				null,
				info => {
					if (onTapCheck(info.id)) {
						onTapped(info);
					}
				},
				null,
				null);
		}

		/// <summary>Rows stay in the order they are pushed (slot order).</summary>
		public void push(ElemInfo info)
		{
			pushBack(info);
		}

		/// <summary>Each row takes the stock of its slot.</summary>
		public void updateStocks(FrontierMap.March.Stock[] stocks)
		{
			for (var iter = elemDatasFirst_; null != iter; iter = iter.NextElem) {
				var info = iter.Info;
				info.stock = (0 <= info.slotIdx && info.slotIdx < stocks.Length) ? stocks[info.slotIdx] : null;
				refreshElem(info);
			}
		}

		/// <summary>Each row's place among the battle members, or -1.</summary>
		public void updateMember(uint[] members)
		{
			for (var iter = elemDatasFirst_; null != iter; iter = iter.NextElem) {
				var info = iter.Info;
				info.selectIdx = (info.id == 0) ? -1 : Array.IndexOf(members, info.id);
				refreshElem(info);
			}
		}

		public void playEffect()
		{
			for (var iter = elemDatasFirst_; null != iter; iter = iter.NextElem) {
				var elem = getElemObj(iter.Info) as Elem;
				if (elem != null) {
					elem.playEffect();
				}
			}
		}

		void refreshElem(ElemInfo info)
		{
			var elem = getElemObj(info) as Elem;
			if (elem != null) {
				elem.refreshUI(this, info);
			}
		}
	}
}
