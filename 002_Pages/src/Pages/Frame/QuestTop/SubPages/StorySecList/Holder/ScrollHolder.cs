/*
 * Vertical list of section rows that keeps them in ascending sortPriority. push is the only way to
 * add rows, because the plain pushFront and pushBack overrides throw. visMode is read by each Elem
 * to pick its battle page.
 */
using System;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.StorySecList.Holder
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StorySecList/Holder/ScrollHolder")]
	public class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		/// <summary>要素のプレハブです。</summary>
		[SerializeField]
		private Elem elementPrefab_;

		public VisMode visMode;

		public void setup(TexClusterForImage.ManagerRoot	texManager,
						  Action<ElemInfo>					onTapped)
		{
			setupCore(
				texManager,
				elementPrefab_,
				HolderBase.ScrollDirectionType.Vertical,
				HolderBase.PivotType.Top,
				HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				0.0f,
				999.0f,
				HoldingModeType.Select,
				SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null,
				null
			);
		}

		public void push(ElemInfo info)
		{
			// Inserts before the first row with a larger priority. Because the test is a strict
			// less-than, equal priorities keep their arrival order; for example, pushing 2 into
			// 1,3 places it between them.
			for (var e = elemDatasFirst_; null != e; e = e.NextElem) {
				if (info.sortPriority < e.Info.sortPriority) {
					pushAfterCore(e.PrevElem, info);
					return;
				}
			}
			// Uses the base pushBack because this class's own override throws.
			base.pushBack(info);
		}

		public sealed override void pushFront(ElemInfo info)
		{
			throw new InvalidOperationException();
		}

		public sealed override void pushBack(ElemInfo info)
		{
			throw new InvalidOperationException();
		}
	}
}
