using MsgPackTable;

public class AvatarpartsTableAccessor : AvatarpartsTableAccessorBase
{
	/// <summary>
	/// Loads the "avatarparts" table, not from Resources.
	/// </summary>
	public AvatarpartsTableAccessor()
		: base("avatarparts", false)
	{
	}
}
