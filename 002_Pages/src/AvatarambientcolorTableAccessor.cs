using MsgPackTable;

public class AvatarambientcolorTableAccessor : AvatarambientcolorTableAccessorBase
{
	/// <summary>
	/// Loads the "avatarambientcolor" table, not from Resources.
	/// </summary>
	public AvatarambientcolorTableAccessor()
		: base("avatarambientcolor", false)
	{
	}
}
