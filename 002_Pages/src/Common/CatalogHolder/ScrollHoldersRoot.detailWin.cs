namespace Common.CatalogHolder {
public partial class ScrollHoldersRoot {
	/// <summary>
	/// 詳細ウィンドウを表示 (an icon's long-tap): the catalog holder's window by category.
	/// </summary>
	public static void showElemDetailWin(TexClusterForImage.ManagerRoot texMngr, ElemInfo info)
	{
		ScrollHolder_Old.openElemDetailWin(texMngr, info);
	}
}
}
