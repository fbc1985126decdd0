/*
 * Data for one row of the squad list. It holds a slot index, an optional march stock with its
 * character id (0 when empty), the party position (-1 when unselected) and whether the row can be
 * tapped.
 */
using Common;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder {
	public sealed class ElemInfo : global::Common.PageLayout.BaseHolders.ElemInfo {
		public readonly uint id;
		public readonly int slotIdx;
		public FrontierMap.March.Stock stock;
		public int selectIdx = -1;
		public bool enableTap = true;

		/// <summary>
		/// Rows have no catalog id, so this is always 0.
		/// </summary>
		public override uint CatId{ get{ return 0; } }

		public ElemInfo(int slot, FrontierMap.March.Stock stock, int selectIdx, bool enableTap)
		{
			this.id = stock?.chara.Id ?? 0;
			this.stock = stock;
			this.slotIdx = slot;
			this.selectIdx = selectIdx;
			this.enableTap = enableTap;
		}
		public ElemInfo(int slot, UserData.Unit unit, int selectIdx, bool enableTap)
		{
			this.id = unit?.Character?.Id ?? 0;
			// A unit is wrapped in a new march stock, so both constructors give rows the same
			// shape.
			this.stock = unit == null ? null : new FrontierMap.March.Stock(unit);
			this.slotIdx = slot;
			this.selectIdx = selectIdx;
			this.enableTap = enableTap;
		}
	}
}
