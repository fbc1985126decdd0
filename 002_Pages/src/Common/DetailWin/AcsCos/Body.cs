namespace Common.DetailWin.AcsCos
{
	/// <summary>
	/// The detail window of an accessory or a costume: the item detail window (icon, name, description)
	/// of its catalog entry.
	/// </summary>
	public static class Body
	{
		public static void create(UnityEngine.RectTransform parent, TexClusterForImage.ManagerRoot texMngr, uint catId)
		{
			Common.ItemWin.ItemDetailWindow.create(parent, texMngr, catId);
		}
	}
}
