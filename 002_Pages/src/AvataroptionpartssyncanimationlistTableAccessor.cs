/*
 * Accessor for the "avataroptionpartssyncanimationlist" table. Instance returns the one object
 * held by Singleton, so callers do not need to build their own.
 */
using MsgPackTable;

public class AvataroptionpartssyncanimationlistTableAccessor : AvataroptionpartssyncanimationlistTableAccessorBase
{
	public static AvataroptionpartssyncanimationlistTableAccessor Instance { get { return Singleton<AvataroptionpartssyncanimationlistTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "avataroptionpartssyncanimationlist" table, not from Resources.
	/// </summary>
	public AvataroptionpartssyncanimationlistTableAccessor()
		: base("avataroptionpartssyncanimationlist", false)
	{
	}
}
