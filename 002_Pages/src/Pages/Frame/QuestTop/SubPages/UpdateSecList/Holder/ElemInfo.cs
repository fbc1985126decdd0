/*
 * Builds one multi section row from a server section record. Title, description, sort priority,
 * banner and normal level id are all read from the section table of the record's own quest type.
 * The play status comes from the record's normal level, and IsNotStart combines it with the server
 * clock.
 */
namespace Pages.Frame.QuestTop.SubPages.UpdateSecList.Holder
{
	using WebApi.Decoder;
	using PlayStatus = Pages.Frame.QuestTop.SubPages.StorySecList.Holder.ElemInfo.PlayStatus;

	/// <summary>
	/// マルチの話一覧の要素情報: one section, played at its normal level.
	/// </summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public readonly CommonQuestSectionType rawData;
		public readonly uint id;
		public readonly QuestType questType;
		public readonly string title;
		public readonly string desc;
		public readonly float sortPriority;
		public readonly long startAt;
		public readonly long expireAt;
		public readonly PlayStatus playStatus;
		/// <summary>Whether this client can play the section's stage.</summary>
		public readonly bool isPlayable;
		private readonly string spriteName_;

		public override uint CatId { get { return 0; } }
		public override string SpriteName { get { return spriteName_; } }
		public override string SpriteABName { get { return spriteName_; } }

		public ElemInfo(CommonQuestSectionType data)
		{
			rawData = data;
			id = StrId.cnv(data.SectionId);
			questType = QuestType.getFromIndex(data.QuestType);
			title = Configs.getMessageStr(questType.SecTbl.getName(id));
			desc = Configs.getMessageStr(questType.SecTbl.getDesc(id));
			sortPriority = questType.SecTbl.getSortPriority(id);
			// A missing start or end time is stored as 0.
			startAt = data.StartAt ?? 0;
			expireAt = data.ExpireAt ?? 0;

			// A section with no Normal entry is treated as status 1.
			var status = data.Normal == null ? 1 : data.Normal.Status;
			// A status outside 0 to PriorNotice falls back to Played, so -1 or 99 both become
			// Played.
			playStatus = status >= 0 && status <= (long)PlayStatus.PriorNotice ? (PlayStatus)status : PlayStatus.Played;

			var lvId = StrId.cnv(questType.SecTbl.getNormal(id));
			// A level id of 0 means the section has no normal level, and it is never playable.
			// Otherwise the level's quest id decides, through the stage table.
			isPlayable = lvId != 0 && questType.StgTbl.isPlayable(StrId.cnv(questType.LvTbl.getQuestId(lvId)));

			var banner = questType.SecTbl.getBanner(id);
			// An empty banner name becomes null, so no sprite name is offered.
			spriteName_ = !string.IsNullOrEmpty(banner) ? banner : null;
		}

		/// <summary>
		/// Prior notice is always not started; a new section is not started until the server clock
		/// reaches startAt.
		/// </summary>
		public bool IsNotStart
		{
			get {
				// A New section with startAt in the future counts as not started, while Played or
				// Clear never do.
				return playStatus == PlayStatus.PriorNotice
					|| (playStatus == PlayStatus.New && Timer.ServerClock.CurrentUTS < startAt);
			}
		}
	}
}
