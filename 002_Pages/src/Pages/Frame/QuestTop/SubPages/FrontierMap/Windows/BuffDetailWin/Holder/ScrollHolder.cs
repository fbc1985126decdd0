/*
 * Vertical single-column list of buff rows. setup configures it with the row prefab and an
 * optional tap callback. Rows must be added through push, which keeps them ordered by sort
 * priority.
 */
using System;

using UnityEngine;

using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.BuffDetailWin.Holder
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/HexDetail/Holder/ScrollHolder")]
	public class ScrollHolder : global::Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		#region serialize field

		[SerializeField]
		Elem elementPrefab_;

		#endregion

		public void setup(
			TexClusterForImage.ManagerRoot texManager,
			Action<ElemInfo> onTapped)
		{
			setupCore(
				texManager,
				elementPrefab_,
				HolderBase.ScrollDirectionType.Vertical,
				HolderBase.PivotType.Top,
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
				onTapped,
				null,
				null);
		}

		public void push(ElemInfo info)
		{
			// Inserts before the first row with a higher priority and appends if there is none, so
			// equal priorities keep their insertion order. For example, a new row with priority 2
			// lands between existing rows with priorities 1 and 3.
			for (var iter = elemDatasFirst_; null != iter; iter = iter.NextElem) {
				if (info.sortPriority < iter.Info.sortPriority) {
					pushAfterCore(iter.PrevElem, info);
					return;
				}
			}

			// Calling base.pushBack skips this class's throwing override.
			base.pushBack(info);
		}

		public override void pushFront(ElemInfo info)
		{
			throw new InvalidOperationException();
		}

		public override void pushBack(ElemInfo info)
		{
			throw new InvalidOperationException();
		}

		public override float ElemHeight
		{
			get
			{
				return elementPrefab_.rectTransform.sizeDelta.y;
			}
		}
	}
}
