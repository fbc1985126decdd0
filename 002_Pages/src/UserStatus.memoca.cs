/// <summary>
/// 所持メモカ.
/// </summary>
public sealed partial class UserStatus
{
	public UserData.MemocaList memocaList = new UserData.MemocaList();
}
