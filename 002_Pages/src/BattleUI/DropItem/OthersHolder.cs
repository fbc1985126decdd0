namespace BattleUI.DropItem
{
	/// <summary>
	/// ドロップアイテム一覧：その他のアイテム
	/// </summary>
	public class OthersHolder : Holder
	{
	}
}
