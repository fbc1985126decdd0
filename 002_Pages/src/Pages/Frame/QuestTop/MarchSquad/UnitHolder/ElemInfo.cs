/*
 * Display data for one squad list cell. An id of 0 marks an empty cell, which happens when the
 * stock is null.
 */
namespace Pages.Frame.QuestTop.MarchSquad.UnitHolder
{
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
	using UnityEngine;
	using Common.PageLayout.BaseHolders;
	
	public sealed class ElemInfo
		: Common.PageLayout.BaseHolders.ElemInfo
	{
		// マニフェストに登録したユニークなID.	
		public readonly uint id;
	
		// スロット検索する可能性があるので. (まあ１個目から３個目使わない事はないと思うが).
		public readonly int slotIdx;
		
		// 下位が差から空くことは無いと考えていたが、間を空けて積む場合があったので調整.
		public Stock stock;

		public uint mapId;
		
		/// <summary>
		/// A value of -1 means not selected. Values of 0 and up pick the matching selection label
		/// in `ElemParam`.
		/// </summary>
		public int selectIdx = -1;

		public bool enableTap = true;

		public ElemInfo(int slot, Stock stock, int selectIdx, bool enableTap, uint mapId)
		{		
			this.id = stock?.chara.Id ?? 0;
			this.stock = stock;
			this.slotIdx = slot;
			this.selectIdx = selectIdx;
			this.enableTap = enableTap;
			this.mapId = mapId;
		}

		public override uint CatId
		{
			// Always 0 for these cells.
			get { return 0; }
		}
	}
}
