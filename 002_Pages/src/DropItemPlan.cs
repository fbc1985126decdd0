using System.Collections.Generic;
using WebApi.Decoder;

/// <summary>
/// The server's drop plan for a stage: treasures per defeated wave unit, and those for wiping a wave out.
/// Each treasure drops once; a wave id met again in a later area takes the next plan entry.
/// </summary>
public sealed class DropItemPlan
{
	public sealed class Drop
	{
		public int treasureType;
		public string catalogId;
		public int amount;
	}

	sealed class WavePlan
	{
		public string waveId;
		public Dictionary<int, List<Drop>> defeats = new Dictionary<int, List<Drop>>();
		public List<Drop> wipeout = new List<Drop>();
	}

	List<WavePlan> plans_ = new List<WavePlan>();

	public void setup()
	{
		plans_.Clear();
	}

	public void setDropPlan(IList<CommonDropElementType> plans)
	{
		plans_.Clear();
		if (plans == null) return;
		foreach (var p in plans)
		{
			if (p == null) continue;
			var wave = new WavePlan { waveId = p.WaveId.ToString() };
			foreach (var d in p.Defeats)
			{
				if (d == null) continue;
				List<Drop> list;
				if (!wave.defeats.TryGetValue((int)d.Target, out list))
				{
					wave.defeats[(int)d.Target] = list = new List<Drop>();
				}
				list.AddRange(toDrops(d.Treasures));
			}
			wave.wipeout.AddRange(toDrops(p.WipeoutTreasures));
			plans_.Add(wave);
		}
	}

	/// <summary>
	/// The drops for unit unitIndex of wave groupId, plus the wave's wipeout drops when the group is destroyed.
	/// </summary>
	public Drop[] getDropItems(string groupId, int unitIndex, bool isDestroyGroup)
	{
		var drops = new List<Drop>();
		var wave = plans_.Find(w => w.waveId == groupId && (w.defeats.ContainsKey(unitIndex) || (isDestroyGroup && w.wipeout.Count > 0)));
		if (wave == null) return drops.ToArray();

		List<Drop> list;
		if (wave.defeats.TryGetValue(unitIndex, out list))
		{
			drops.AddRange(list);
			wave.defeats.Remove(unitIndex);
		}
		if (isDestroyGroup)
		{
			drops.AddRange(wave.wipeout);
			wave.wipeout.Clear();
		}
		if (wave.defeats.Count == 0 && wave.wipeout.Count == 0)
		{
			plans_.Remove(wave);
		}
		return drops.ToArray();
	}

	static IEnumerable<Drop> toDrops(IList<CommonTreasureType> treasures)
	{
		foreach (var t in treasures)
		{
			if (t == null) continue;
			yield return new Drop { treasureType = (int)t.TreasureType, catalogId = t.CatalogId, amount = (int)t.Amount };
		}
	}
}
