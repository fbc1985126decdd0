namespace Pages.Frame.QuestTop.SubPages.StoryTop.Holder
{
	using WebApi.Decoder;

	/// <summary>
	/// One page of the story top: a story or event part, or a frontier.
	/// </summary>
	public sealed class ElemInfo : Sub.UI.PagingScrollHolder.ElementInfoBase
	{
		/// <summary>Indexes the element's play status objects.</summary>
		public enum PlayStatus
		{
			New,
			Played,
			Clear,
			Complete,
			PriorNotice,
		}

		public enum Kind
		{
			Story,
			Event,
			Frontier,
		}

		public readonly Kind kind;
		public readonly uint id;
		public readonly string title;
		public readonly int titleIndex;
		public readonly string desc;
		public readonly PlayStatus playStatus;
		public readonly float sortPriority;
		private readonly string spriteName_;

		public override string SpriteName { get { return spriteName_; } }

		/// <summary>A story or event part.</summary>
		public ElemInfo(CommonQuestPartInfoType part, Kind kind)
		{
			var tbl = Story_Quest_PartTableAccessor.Instance;
			id = StrId.cnv(part.PartId);
			this.kind = kind;
			title = Configs.getMessageStr(tbl.getName(id));
			titleIndex = tbl.getTitleIndex(id);
			desc = Configs.getMessageStr(tbl.getDesc(id));
			playStatus = toPlayStatus(part.Status);
			sortPriority = tbl.getSortPriority(id);
			spriteName_ = tbl.getBanner(id);
		}

		/// <summary>A frontier shown beside the parts; it sorts after them.</summary>
		public ElemInfo(CommonFrontierType frontier)
		{
			id = StrId.cnv(frontier.FrontierId);
			kind = Kind.Frontier;
			title = frontier.BannerLabel ?? string.Empty;
			desc = string.Empty;
			playStatus = PlayStatus.Played;
			sortPriority = float.MaxValue;
			spriteName_ = frontier.MapId;
		}

		private static PlayStatus toPlayStatus(long status)
		{
			return status >= 0 && status <= (long)PlayStatus.PriorNotice ? (PlayStatus)status : PlayStatus.Played;
		}
	}
}
