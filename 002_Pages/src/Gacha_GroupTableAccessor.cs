/*
 * Loads the "gacha_group" table and returns its attachment behaviour as an enum instead of the
 * base table's raw value.
 */
using MsgPackTable;

public class Gacha_GroupTableAccessor : Gacha_GroupTableAccessorBase
{
	public static Gacha_GroupTableAccessor Instance { get { return Singleton<Gacha_GroupTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "gacha_group" table, not from Resources.
	/// </summary>
	public Gacha_GroupTableAccessor()
		: base("gacha_group", false)
	{
	}

	/// <summary>おまけ（attachment）を付ける条件</summary>
	public enum AttachmentBehavior : byte { None = 0, Always = 1, WhenDup = 2 }

	/// <summary>
	/// The cast is unchecked, so a stored value outside 0 to 2 gives an unnamed enum value.
	/// </summary>
	public new AttachmentBehavior getAttachmentBehavior(uint keyHash)
	{
		return (AttachmentBehavior)base.getAttachmentBehavior(keyHash);
	}
}
