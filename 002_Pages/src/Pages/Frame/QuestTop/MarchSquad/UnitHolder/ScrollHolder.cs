/*
 * Drives a one-row horizontal scroll list of march stock slots. setup configures the base holder,
 * push appends rows, and updateStocks and updateMember rewrite each row's ElemInfo before
 * redrawing every active element. onTapCheck_ comes from setup and decides for each row whether it
 * can be tapped, so setup must run before updateMember for enableTap to change.
 */
namespace Pages.Frame.QuestTop.MarchSquad.UnitHolder
{
	using System;
	using System.Linq;
	using UnityEngine;
	using Common.PageLayout.BaseHolders;
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
	using TexCls = TexClusterForImage.ManagerRoot;

	/// <summary>
	/// Horizontal list of the march stock slots.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/MarchSquad/UnitHolder/ScrollHolder")]
	public sealed class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		private Elem elementPrefab_;

		private Func<uint, bool> onTapCheck_;

		// 属性有利表示の対象.
		public EnemyparameterTableAccessor.WeakAttr tgtWeakAttr;

		public void setup(TexCls texManager, Action<ElemInfo> onTapped, Func<uint, bool> onTapCheck)
		{
			this.onTapCheck_ = onTapCheck;
			this.setupCore(
				texManager,
				this.elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Horizontal,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Bottom,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				1,
				1,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.NoChange,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null,
				null);
		}

		public void push(ElemInfo info)
		{
			this.pushBack(info);
		}

		// 在庫の最新値を各行へ.
		public void updateStocks(Stock[] stocks)
		{
			foreach (var info in this.Elements) {
				// Takes the first stock whose character id matches the row's id. With no match the
				// row keeps its old stock, so a partial stocks array only updates the rows it
				// names.
				info.stock = stocks.FirstOrDefault(s => s != null && s.chara != null && s.chara.Id == info.id) ?? info.stock;
			}
			this.refreshAll();
		}

		// 選ばれた順番と選べるかを各行へ.
		public void updateMember(uint[] member)
		{
			foreach (var info in this.Elements) {
				// selectIdx is the row's place in member, or -1 when absent. A row with id 0 is
				// always -1, so empty entries in member never mark it; for example, member {5, 9}
				// gives the row with id 9 a selectIdx of 1.
				info.selectIdx = info.id == 0 ? -1 : Array.IndexOf(member, info.id);
				if (this.onTapCheck_ != null) info.enableTap = this.onTapCheck_(info.id);
			}
			this.refreshAll();
		}

		public void playEffect()
		{
			foreach (var e in this.AllActiveElemObj.OfType<Elem>()) e.playEffect();
		}

		public void setSelectableUI(bool active)
		{
			foreach (var e in this.AllActiveElemObj.OfType<Elem>()) e.setSelectableUI(active);
		}

		private void refreshAll()
		{
			foreach (var e in this.AllActiveElemObj.OfType<Elem>()) e.refreshUI(this, e.Info);
		}
	}
}
