namespace Pages.Frame.QuestTop.SubPages.StoryBriefing
{
	using System.Collections.Generic;
	using WebApi.Decoder;

	/// <summary>
	/// 固定編成: the party a stage brings with it (get_stage_info's preset units); when there is one
	/// the player's own parties are not used.
	/// </summary>
	public sealed class PresetData
	{
		public readonly Dictionary<int, UserData.Unit> Units = new Dictionary<int, UserData.Unit>();

		public bool IsEnabled { get { return Units.Count != 0; } }

		public PresetData(IList<CommonPresetUnitType> presets)
		{
			if (presets == null) return;
			for (var i = 0; i < presets.Count; ++i) {
				var p = presets[i];
				if (p == null || p.Unit == null) continue;
				Units[i] = new UserData.Unit(new UserData.Chara(p.Unit, p.Weapons, p.Equipments));
			}
		}
	}
}
