namespace Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder
{
	/// <summary>
	/// 兵装一覧のスクロールホルダー.
	/// </summary>
	[UnityEngine.AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ArmamentList/Holder/ScrollHolder")]
	public class ScrollHolder : Common.CatalogHolder.ScrollHolder_Old
	{
	}
}
