using MsgPackTable;

public class AvatarattachmentTableAccessor : AvatarattachmentTableAccessorBase
{
	public static AvatarattachmentTableAccessor Instance { get { return Singleton<AvatarattachmentTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "avatarattachment" table, not from Resources.
	/// </summary>
	public AvatarattachmentTableAccessor()
		: base("avatarattachment", false)
	{
	}
}
