namespace Pages.Frame.ArmamentTop.SubPages.ScenarioList.CharaSelect
{
	/// <summary>
	/// キャラ選択の要素: an actress's first character, with whether she has an unread scenario.
	/// </summary>
	public sealed class ElemInfo : Common.CatalogHolder.ElemInfo
	{
		public bool HasNew { get; private set; }
		public uint ActressId { get { return charaData.ActressId; } }

		public ElemInfo(UserData.Chara chara, bool hasNew) : base(chara)
		{
			HasNew = hasNew;
		}

		public void allRead()
		{
			HasNew = false;
		}
	}
}
