/// <summary>
/// The NEW marks of the catalog lists.
/// </summary>
public sealed partial class UserStatus
{
	public UserData.NewMarkData newMarkData = new UserData.NewMarkData();
}
