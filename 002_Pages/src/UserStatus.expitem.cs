public sealed partial class UserStatus
{
	/// <summary>
	/// 期限付きアイテム
	/// </summary>
	public UserData.ExpItems expItemList = new UserData.ExpItems();
}
