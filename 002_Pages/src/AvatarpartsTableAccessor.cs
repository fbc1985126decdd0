using MsgPackTable;

public class AvatarpartsTableAccessor : AvatarpartsTableAccessorBase
{
	public static AvatarpartsTableAccessor Instance { get { return Singleton<AvatarpartsTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "avatarparts" table, not from Resources.
	/// </summary>
	public AvatarpartsTableAccessor()
		: base("avatarparts", false)
	{
	}
}
