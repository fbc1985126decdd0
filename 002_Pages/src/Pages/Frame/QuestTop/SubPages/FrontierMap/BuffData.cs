using System.Collections.Generic;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap
{
	/// <summary>
	/// The frontier buffs in force for a quest (frontier_buff rows, by key hash), carried in its start setting.
	/// </summary>
	public sealed partial class BuffData
	{
		public sealed class Elem
		{
			public uint Id { get; private set; }
			public int Value { get; private set; }
			public string Name { get; private set; }

			public Elem(uint id)
			{
				var tbl = Singleton<Frontier_BuffTableAccessor>.Instance;
				var catTbl = Singleton<Frontier_Buff_CategoryTableAccessor>.Instance;
				var cat = tbl.getCategoryId(id);
				Id = id;
				Value = tbl.getValue(id);
				Name = Configs.getMessageStr(Value < 0 ? catTbl.getNameDown(cat) : catTbl.getNameUp(cat));
			}
		}

		public readonly uint[] hashes;

		/// <summary>One row a buff, by sort priority.</summary>
		public readonly List<Elem> fixElems = new List<Elem>();

		/// <summary>Summed value a group (0 enemy, 1 action, 2 reward); null where no buff of the group is in force.</summary>
		public readonly int?[] evalVals = new int?[3];

		public BuffData(uint[] buffHashes)
		{
			hashes = buffHashes ?? new uint[0];
			var tbl = Singleton<Frontier_BuffTableAccessor>.Instance;
			foreach (var h in hashes) {
				if (h == 0) { continue; }
				var elem = new Elem(h);
				fixElems.Add(elem);
				var cat = tbl.getCategoryId(h);
				var slot = (cat == StrId.cnv("enemy_level_change") || cat == StrId.cnv("enemy_parameter_change")) ? 0
					: (cat == StrId.cnv("player_parameter_change")) ? 1 : 2;
				evalVals[slot] = (evalVals[slot] ?? 0) + elem.Value;
			}
			fixElems.Sort((a, b) => tbl.getSortPriority(a.Id).CompareTo(tbl.getSortPriority(b.Id)));
		}

		/// <summary>The stage level change of the enemy_level_change buffs.</summary>
		public int getDeltaStgLv()
		{
			var tbl = Singleton<Frontier_BuffTableAccessor>.Instance;
			var lvCat = StrId.cnv("enemy_level_change");
			var delta = 0;
			foreach (var elem in fixElems) {
				if (tbl.getCategoryId(elem.Id) == lvCat) { delta += elem.Value; }
			}
			return delta;
		}
	}
}
