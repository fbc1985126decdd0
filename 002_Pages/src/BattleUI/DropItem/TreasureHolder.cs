namespace BattleUI.DropItem
{
	/// <summary>
	/// ドロップアイテム一覧：宝箱
	/// </summary>
	public class TreasureHolder : Holder
	{
	}
}
