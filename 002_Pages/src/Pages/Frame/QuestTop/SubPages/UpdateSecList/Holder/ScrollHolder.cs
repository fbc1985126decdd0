/*
 * Keeps a vertically scrolling list of section rows ordered by sortPriority. setup passes the
 * element prefab and the tap callback to setupCore. push is the only public way to add rows. The
 * public pushFront and pushBack overrides throw, while push reaches the base pushBack directly.
 */
namespace Pages.Frame.QuestTop.SubPages.UpdateSecList.Holder
{
	using Common.PageLayout.BaseHolders;
	using System;
	using System.Linq;
	using UnityEngine;
	using TexCls = TexClusterForImage.ManagerRoot;
	
	/// <summary>
	/// ScrollHolderクラス.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/UpdateSecList/Holder/ScrollHolder")]
	public class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		private Elem elementPrefab_;

		/// <summary>
		/// 初期化処理.
		/// </summary>
		/// <param name="texManager">Texマネージャ.</param>
		/// <param name="onTapped">Tapped時のCB.</param>
		public void setup(
			TexCls texManager,
			Action<ElemInfo> onTapped
		)
		{
			// Only the tap callback is supplied; every other callback slot is passed as null.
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

		/// <summary>
		/// 新規追加.
		/// </summary>
		/// <param name="info">要素情報.</param>
		public void push(ElemInfo info)
		{
			// Walks the list from its head to find the first row with a strictly higher
			// sortPriority. Equal priorities are passed over, so ties keep their arrival order.
			// Example: with 1, 3 and 5 present, pushing 3 stops at 5 and lands after the existing
			// 3. Pushing 9 finds nothing and falls through to base.pushBack, which skips this
			// class's throwing override.
			for (
				var elem = this.elemDatasFirst_;
				null != elem;
				elem = elem.NextElem)
			{
				if (info.sortPriority < elem.Info.sortPriority) {
					// Inserting after the found row's predecessor puts the new row just before the
					// found row.
					this.pushAfterCore(elem.PrevElem, info);
					return;
				} else
				if (elem.Info.sortPriority < info.sortPriority) {
					// 進む.
				}
			}
			// 最後まで見つからなかったら、最後尾に追加.
			base.pushBack(info);
		}

		/// <summary>
		/// 新規追加(パス)(例外).
		/// </summary>
		/// <param name="info">要素情報.</param>
		public override void pushFront(ElemInfo info)
		{
			// 例外.
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// 新規追加(パス)(例外).
		/// </summary>
		/// <param name="info">要素情報.</param>
		public override void pushBack(ElemInfo info)
		{
			// 例外.
			throw new System.InvalidOperationException();
		}
	}
}
