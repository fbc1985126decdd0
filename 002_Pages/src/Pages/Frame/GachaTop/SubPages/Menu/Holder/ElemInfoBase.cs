namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	/// <summary>
	/// ガチャメニューの要素情報の基底: whether the row belongs to a gacha, and of which mode, or to
	/// the exchange.
	/// </summary>
	public abstract class ElemInfoBase : Common.PageLayout.BaseHolders.ElemInfo
	{
		public abstract bool IsGacha { get; }

		public abstract GachaManager.GachaInfo.Mode GachaMode { get; }

		public override uint CatId { get { return 0; } }

		public override string SpriteName { get { return null; } }
	}
}
