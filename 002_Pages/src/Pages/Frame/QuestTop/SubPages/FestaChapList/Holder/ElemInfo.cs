namespace Pages.Frame.QuestTop.SubPages.FestaChapList.Holder
{
	using WebApi.Decoder;

	/// <summary>
	/// 祭の章一覧の要素: a chapter, a frontier, the festival's story or main frontier entry, or
	/// the header above a category.
	/// </summary>
	public sealed class ElemInfo : ElemInfoBase
	{
		public enum HeaderType
		{
			Item,
			Story,
			Single,
			Frontier,
			Multi,
		}

		public readonly HeaderType headerType;

		/// <summary>The festival's entry into the story top.</summary>
		public readonly bool isStory;

		public ElemInfo(CommonQuestChapterType data)
			: base(data)
		{
			headerType = HeaderType.Item;
		}

		public ElemInfo(CommonFrontierType data)
			: base(data)
		{
			headerType = HeaderType.Item;
		}

		/// <summary>The header of a category; it is not tappable.</summary>
		public ElemInfo(HeaderType headerType)
			: base(headerType == HeaderType.Frontier, headerType == HeaderType.Multi)
		{
			this.headerType = headerType;
		}

		private ElemInfo(QuestType questType, uint id, string spriteName, bool isFrontire, bool isStory)
			: base(questType, id, 0f, PlayStatus.Played, spriteName, isFrontire, false)
		{
			headerType = HeaderType.Item;
			this.isStory = isStory;
		}

		public static ElemInfo make4Story(uint fesId)
		{
			return new ElemInfo(QuestType.SingleQuest, fesId, Singleton<FestaTableAccessor>.Instance.getStoryBanner(fesId), false, true);
		}

		/// <summary>The main frontier; id 0 leaves the map to the frontier page.</summary>
		public static ElemInfo make4MainFro(uint fesId)
		{
			return new ElemInfo(QuestType.FrontierQuest, 0, Singleton<FestaTableAccessor>.Instance.getMainFroBanner(fesId), true, false);
		}
	}
}
