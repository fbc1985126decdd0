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

	/// <summary>
	/// Values of the animationType column. The data decides them and none is in the tree: the viewer's default
	/// type is 1, and the battle-unique motions take the next one.
	/// </summary>
	public static class AnimationType
	{
		public const float BattleUnique = 2f;
	}
}
