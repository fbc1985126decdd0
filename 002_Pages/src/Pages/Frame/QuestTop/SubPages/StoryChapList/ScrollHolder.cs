namespace Pages.Frame.QuestTop.SubPages.StoryChapList
{
	using System;
	using System.Linq;
	using Common.PageLayout.BaseHolders;
	using UnityEngine;

	/// <summary>
	/// 章一覧のスクロールホルダー. Keeps the chapters in ascending sortPriority order.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryChapList/ScrollHolder")]
	public sealed class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		private Elem elementPrefab_ = null;

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onTapped)
		{
			this.setupCore(
				texManager,
				this.elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				0.0f,
				999,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null,
				null);
		}

		/// <summary>Inserts before the first element of a greater sortPriority.</summary>
		public void push(ElemInfo info)
		{
			for (var elem = this.elemDatasFirst_; null != elem; elem = elem.NextElem) {
				if (info.sortPriority < elem.Info.sortPriority) {
					this.pushAfterCore(elem.PrevElem, info);
					return;
				}
			}
			base.pushBack(info);
		}

		/// <summary>The shown element of the chapter or frontier id, or null.</summary>
		public Elem findElem(uint id)
		{
			return GetComponentsInChildren<Elem>().FirstOrDefault(e => e.Info != null && e.Info.id == id);
		}
	}
}
