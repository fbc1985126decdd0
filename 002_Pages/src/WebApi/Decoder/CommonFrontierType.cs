/*
 * Exposes a decoded frontier map as typed properties. Keys checked with ContainsKey first are
 * optional and yield null when missing, while the rest are read directly with no presence check.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonFrontierType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonFrontierType(object yaml) : base(yaml) { }
		public string BannerLabel => !AsMapAny.ContainsKey("banner_label") ? null : asMapString("banner_label");
		public string ChapterId => !AsMapAny.ContainsKey("chapter_id") ? null : asMapString("chapter_id");
		public long? EndAt => AsMapAny.ContainsKey("end_at") ? asMapInteger("end_at") : (long?) null;
		public string FrontierId => asMapString("frontier_id");
		public bool? HasTrailer => AsMapAny.ContainsKey("has_trailer") ? asMapBoolean("has_trailer") : (bool?) null;
		/// <summary>
		/// Each read builds a fresh List, wrapping each element in CommonRewardType and passing
		/// null elements through as null, so two reads never return the same list instance.
		/// </summary>
		public IList<CommonRewardType> MapClearRewards => !AsMapAny.ContainsKey("map_clear_rewards") ? null : asMapArrayAny("map_clear_rewards").Select(i => i != null ? new CommonRewardType(i) : null).ToList();
		public IList<CommonRewardType> MapCompleteRewards => !AsMapAny.ContainsKey("map_complete_rewards") ? null : asMapArrayAny("map_complete_rewards").Select(i => i != null ? new CommonRewardType(i) : null).ToList();
		public string MapId => asMapString("map_id");
		/// <summary>
		/// Unlike the reward lists, map_items has no presence check and is read directly.
		/// </summary>
		public IList<long> MapItems => asMapArrayInteger("map_items");
		public long? QuestType => AsMapAny.ContainsKey("quest_type") ? asMapInteger("quest_type") : (long?) null;
		public long? StartAt => AsMapAny.ContainsKey("start_at") ? asMapInteger("start_at") : (long?) null;
		public long Status => asMapInteger("status");
	}
}
