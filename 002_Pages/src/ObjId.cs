using System.Threading;

/// <summary>
/// The id of an object in battle, shared with the other players of a room as its string form
/// "type:group:from:index".
/// </summary>
public sealed class ObjId
{
	public enum ManagedType
	{
		Default,
		Player,
		Enemy,
		GroupUnit,
		DefendCenter,
		OBJTYPE_UNIT = Enemy,
		OBJTYPE_ENEMY_GROUP = GroupUnit,
		OBJTYPE_BOSS = Enemy,
	}

	/// <summary>Name shown with ids in the console log.</summary>
	public static string userName_g = string.Empty;

	private static int serial_g;

	private readonly string id_;
	private readonly ManagedType type_;
	private readonly int groupId_;
	private readonly int fromId_;
	private readonly int index_;

	public ObjId(string id)
	{
		id_ = id ?? string.Empty;
		string[] parts = id_.Split(':');
		if (parts.Length == 4) {
			int type;
			int.TryParse(parts[0], out type);
			type_ = (ManagedType)type;
			int.TryParse(parts[1], out groupId_);
			int.TryParse(parts[2], out fromId_);
			int.TryParse(parts[3], out index_);
		}
	}

	private ObjId(ManagedType type, int groupId, int fromId, int index)
		: this(generateId(type, groupId, fromId, index))
	{
	}

	public string Id { get { return id_; } }
	public uint IdHash { get { return PMath.CRC32.compute(id_); } }
	public ManagedType ManageType { get { return type_; } }
	public int GroupId { get { return groupId_; } }
	public string Group { get { return groupId_.ToString(); } }
	public int FromId { get { return fromId_; } }
	/// <summary>Zero-based seat of a player in the room; players are numbered by group.</summary>
	public int PlayerSlot { get { return type_ == ManagedType.Player ? groupId_ : -1; } }

	public static string generateId(ManagedType type, int index)
	{
		return type == ManagedType.Player ? generateId(type, index, 0, 0) : generateId(type, 0, 0, index);
	}

	private static string generateId(ManagedType type, int groupId, int fromId, int index)
	{
		return string.Format("{0}:{1}:{2}:{3}", (int)type, groupId, fromId, index);
	}

	/// <summary>A new id; every call without an index gives a distinct one (Default when no type is named).</summary>
	public static ObjId generateObjId(ManagedType type = ManagedType.Default)
	{
		return new ObjId(generateId(type, Interlocked.Increment(ref serial_g)));
	}

	public static ObjId generateObjId(ManagedType type, int index)
	{
		return new ObjId(generateId(type, index));
	}

	/// <summary>An enemy of a wave group, by its index in the group.</summary>
	public static ObjId generateGroup2ObjId(int groupId, int index)
	{
		return new ObjId(ManagedType.GroupUnit, groupId, index, 0);
	}

	/// <summary>A unit born from another unit of the group (fromId), by its child count.</summary>
	public static ObjId generateGroup2ObjId(int groupId, int fromId, int childIndex)
	{
		return new ObjId(ManagedType.GroupUnit, groupId, fromId, childIndex + 1);
	}

	public override string ToString()
	{
		return id_;
	}
}
