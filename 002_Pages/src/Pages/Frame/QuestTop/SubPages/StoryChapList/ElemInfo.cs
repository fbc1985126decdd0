namespace Pages.Frame.QuestTop.SubPages.StoryChapList
{
	using WebApi.Decoder;

	/// <summary>
	/// 章一覧の要素情報: a chapter of the part, or a frontier beside them.
	/// </summary>
	public sealed class ElemInfo : SubPages.FestaChapList.Holder.ElemInfoBase
	{
		public ElemInfo(CommonQuestChapterType data)
			: base(data)
		{
		}

		public ElemInfo(CommonFrontierType data)
			: base(data)
		{
		}
	}
}
