/*
 * Turns server drop plans into a flat list of debug entries, one per treasure, and marks entries
 * as dropped when a matching drop happens.
 */
using System.Collections.Generic;
using WebApi.Decoder;
using UnityEngine;

public sealed class ItemPlanDebug : MonoBehaviour
{
	public List<Unit> list_;

	public enum DropType
	{
		Single = 0x00, // データ上の個別ドロップ
		All, // データ上の討伐数ドロップ
	}

	public sealed class Unit
	{
		public int area = 0;
		public string waveId = string.Empty;
		public int index = -1;
		public DropType dropType = DropType.Single;
		public TreasureType type;
		public int amount = 0;
		public string catalogId = string.Empty;
		public string category = string.Empty;
		public bool isDroped = false;
	}

	public void set(IList<CommonDropElementType> plans)
	{
		// Null plans leave the previous list untouched.
		if(plans == null)
		{
			return;
		}
		list_ = new List<Unit>();
		for (int i = 0; i < plans.Count; i++)
		{
			addPlan(plans[i]);
		}
	}

	public void onDrop(int area, string waveId, int index)
	{
		for (int i = 0; i < list_.Count; i++)
		{
			var u = list_[i];
			if (area == u.area && waveId == u.waveId && index == u.index)
			{
				u.isDroped = true;
			}
		}
	}

	private void addPlan(CommonDropElementType plans)
	{
		int area = (int)plans.Area;
		int waveId = (int)plans.WaveId;
		for (int i = 0; i < plans.Defeats.Count; i++)
		{
			var d = plans.Defeats[i];
			for (int j = 0; j < d.Treasures.Count; j++)
			{
				var t = d.Treasures[j];
				// Individual drops use the defeat target as index; wipe-out treasures below use -1
				// with DropType.All.
				addDrop(t, area, waveId, (int)d.Target, DropType.Single);
			}
		}
		for (int i = 0; i < plans.WipeoutTreasures.Count; i++)
		{
			addDrop(plans.WipeoutTreasures[i], area, waveId, -1, DropType.All);
		}
	}

	private void addDrop(CommonTreasureType t, int area, int waveId, int index, DropType dropType)
	{
		var u = new Unit();
		u.area = area;
		u.dropType = dropType;
		u.waveId = waveId.ToString();
		u.index = index;
		u.type = (TreasureType)(int)t.TreasureType;
		u.amount = (int)t.Amount;
		u.catalogId = t.CatalogId;
		var ta = Singleton<CatalogTableAccessor>.Instance;
		// The category comes from the catalog table entry for the catalog id.
		u.category = ta.get(StrId.cnv(t.CatalogId)).category.ToString();
		list_.Add(u);
	}
}
