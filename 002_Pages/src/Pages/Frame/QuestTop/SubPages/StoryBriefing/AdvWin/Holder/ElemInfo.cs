namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.AdvWin.Holder
{
	/// <summary>
	/// One festival bonus row: a bonus target (catalog id) or a party character (chara id) with its
	/// text; rows sort by pri.
	/// </summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public enum Kind
		{
			Target,
			Chara,
		}

		public readonly double pri;
		public readonly Kind kind;
		public readonly uint id;
		public readonly string text;

		public ElemInfo(double pri, Kind kind, uint id, string text)
		{
			this.pri = pri;
			this.kind = kind;
			this.id = id;
			this.text = text;
		}

		public override uint CatId { get { return kind == Kind.Target ? id : 0; } }

		public override UserData.Chara CharaData4IconOV
		{
			get
			{
				UserData.Chara c = null;
				if (kind == Kind.Chara) UserStatus.Instance.characterList.TryGetValue(id, out c);
				return c;
			}
		}
	}
}
