using MsgPackTable;

public class AvataroptionpartssyncanimationlistTableAccessor : AvataroptionpartssyncanimationlistTableAccessorBase
{
	/// <summary>
	/// Loads the "avataroptionpartssyncanimationlist" table, not from Resources.
	/// </summary>
	public AvataroptionpartssyncanimationlistTableAccessor()
		: base("avataroptionpartssyncanimationlist", false)
	{
	}
}
