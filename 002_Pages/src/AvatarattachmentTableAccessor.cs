using MsgPackTable;

public class AvatarattachmentTableAccessor : AvatarattachmentTableAccessorBase
{
	/// <summary>
	/// Loads the "avatarattachment" table, not from Resources.
	/// </summary>
	public AvatarattachmentTableAccessor()
		: base("avatarattachment", false)
	{
	}
}
