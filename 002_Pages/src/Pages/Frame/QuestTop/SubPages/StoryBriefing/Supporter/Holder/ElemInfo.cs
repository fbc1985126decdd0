namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.Supporter.Holder
{
	/// <summary>One supporter row; a null supporter is the "no helper" row.</summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public readonly SupportData data;

		public ElemInfo(SupportData data)
		{
			this.data = data;
		}

		public override UserData.Chara CharaData4IconOV { get { return data?.Unit.Character; } }
	}
}
