using MsgPackTable;

public class Gradeup_ItemTableAccessor : Gradeup_ItemTableAccessorBase
{
	public class Line
	{
		public readonly string name;
		public readonly string desc;
		public readonly string shortDesc;

		public Line(string name, string desc, string shortDesc)
		{
			this.name = name;
			this.desc = desc;
			this.shortDesc = shortDesc;
		}
	}

	/// <summary>
	/// The texts of an item row; null for an id the table does not hold.
	/// </summary>
	public new Line get(uint id)
	{
		return containsKeyHash(id) ? new Line(getName(id), getDesc(id), getShortDesc(id)) : null;
	}

	/// <summary>
	/// Loads the "gradeup_item" table, not from Resources.
	/// </summary>
	public Gradeup_ItemTableAccessor()
		: base("gradeup_item", false)
	{
	}
}
