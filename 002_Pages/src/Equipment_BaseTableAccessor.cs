using MsgPackTable;

public class Equipment_BaseTableAccessor : Equipment_BaseTableAccessorBase
{
	/// <summary> Equipment slot; the table codes are 1 (Arm) and 2 (Leg). </summary>
	public enum Category
	{
		Arm = 0,
		Leg = 1,
	}

	public class Line
	{
		public readonly Category category;

		public Line(Category category)
		{
			this.category = category;
		}
	}

	private System.Collections.Generic.Dictionary<uint, Line> datas_ = new System.Collections.Generic.Dictionary<uint, Line>();

	public static Equipment_BaseTableAccessor Instance { get { return Singleton<Equipment_BaseTableAccessor>.Instance; } }
	public static Equipment_BaseTableAccessor InstanceOrNull { get { return Singleton<Equipment_BaseTableAccessor>.InstanceOrNull; } }
	public static void create() { Singleton<Equipment_BaseTableAccessor>.create(); }
	/// <summary>
	/// Loads the "equipment_base" table, not from Resources.
	/// </summary>
	public Equipment_BaseTableAccessor()
		: base("equipment_base", false)
	{
		foreach (uint hash in HashKeys)
		{
			// As for weapons, the raw codes are 1 for Arm and 2 for Leg.
			byte categoryNum = base.getCategory(hash);
			if (categoryNum != 1 && categoryNum != 2)
			{
				Diagnostics.Error.warn("invalid category:" + categoryNum);
			}
			datas_.Add(hash, new Line(categoryNum == 2 ? Category.Leg : Category.Arm));
		}
	}

	/// <summary> Unknown ids stop with an error and then return null. </summary>
	public Line get(uint id)
	{
		Line line;
		if (!datas_.TryGetValue(id, out line))
		{
			Diagnostics.Error.stop("invalid id:" + id);
			return null;
		}
		return line;
	}

	public Armament_SeriesTableAccessor.Series getArmaSeries(uint id)
	{
		return Armament_SeriesTableAccessor.getSeries( getArmaSeriesId( id ) );
	}
}
