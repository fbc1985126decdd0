/// <summary>
/// Builds the weapon grade-up Lines by opening the raw table under the base's TableName and passing
/// its HashKeys, a factory and true to setup. The factory reads the target gradeup type and rarity,
/// HP, long and short attack, def and spd, and copies both attribute columns to arrays with
/// toArray. Because the factory reads tbl, every Line must be built within setup, before
/// tbl.Dispose runs.
/// </summary>
public class Weapon_GradeupTableAccessor : GradeupTableAccessorBase<Weapon_GradeupTableAccessor.Line>
{
	public static Weapon_GradeupTableAccessor Instance { get { return Singleton<Weapon_GradeupTableAccessor>.Instance; } }
	public class Line : LineBase
	{
		public readonly int hp;
		public readonly int latk;
		public readonly int[] lattr;
		public readonly int satk;
		public readonly int[] sattr;
		public readonly int def;
		public readonly int spd;

		public Line
		(
			uint gradeupType
			, int rarity
			, int hp
			, int latk
			, int[] lattr
			, int satk
			, int[] sattr
			, int def
			, int spd
		)
			: base( gradeupType , rarity )
		{
			this.hp = hp;
			this.latk = latk;
			this.lattr = lattr;
			this.satk = satk;
			this.sattr = sattr;
			this.def = def;
			this.spd = spd;
		}
	}

	public Weapon_GradeupTableAccessor()
		: base("weapon_gradeup")
	{
		var tbl = new MsgPackTable.Weapon_GradeupTableAccessorBase(TableName, false);
		this.setup(tbl.HashKeys, (uint id) =>
		{
			return new Weapon_GradeupTableAccessor.Line(
				tbl.getTargetGradeupType(id)
				, (int)tbl.getTargetRarity(id)
				, tbl.getGradeupHp(id)
				, tbl.getGradeupLongAtk(id)
				, tbl.getGradeupLongAttr(id).toArray()
				, tbl.getGradeupShortAtk(id)
				, tbl.getGradeupShortAttr(id).toArray()
				, tbl.getGradeupDef(id)
				, tbl.getGradeupSpd(id)
			);
		}, true);
		tbl.Dispose();
	}
}
