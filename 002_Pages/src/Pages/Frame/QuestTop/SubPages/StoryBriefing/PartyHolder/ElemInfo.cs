namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.PartyHolder
{
	using System.Collections.Generic;
	using System.Linq;
	using Pages.Frame.PartyTop;
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;

	/// <summary>
	/// One party page: one of the player's parties, the stage's preset party or the march squad
	/// (the last two cannot be edited).
	/// </summary>
	public sealed class ElemInfo : Sub.UI.PagingScrollHolder.ElementInfoBase
	{
		public readonly int index;
		public readonly UserData.PlayerParty.Mode mode;
		public readonly PresetData preset;
		public readonly Data march;

		public ElemInfo(int index, PresetData preset)
		{
			this.index = index;
			this.preset = preset;
		}

		public ElemInfo(int index, Data march)
		{
			this.index = index;
			this.march = march;
		}

		public ElemInfo(int index, UserData.PlayerParty.Mode mode)
		{
			this.index = index;
			this.mode = mode;
		}

		public override string SpriteName { get { return null; } }

		public bool IsLocked { get { return preset != null || march != null; } }

		/// <summary>The page's units by slot.</summary>
		public Dictionary<int, UserData.Unit> Units
		{
			get
			{
				if (preset != null) return preset.Units;
				if (march != null) return march.getBattleStocks().ToDictionary(s => s.Key, s => new UserData.Unit(s.Value.chara));
				return PartyEditManager.Instance.getParty(mode, index).Units;
			}
		}
	}
}
