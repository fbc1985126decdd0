namespace BattleUI.DropItem
{
	/// <summary>
	/// ドロップアイテム一覧：キューブ
	/// </summary>
	public class CubeHolder : Holder
	{
	}
}
