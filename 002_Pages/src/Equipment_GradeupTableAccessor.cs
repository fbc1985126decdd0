public class Equipment_GradeupTableAccessor : GradeupTableAccessorBase<Equipment_GradeupTableAccessor.Line>
{
	public class Line : LineBase
	{
		public readonly int hp;
		public readonly int latk;
		public readonly int[] lattr;
		public readonly int satk;
		public readonly int[] sattr;
		public readonly int def;
		public readonly int spd;

		public Line(uint gradeupType, int rarity, int hp, int latk, int[] lattr, int satk, int[] sattr, int def, int spd)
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

	public Equipment_GradeupTableAccessor()
		: base("equipment_gradeup")
	{
		var tbl = new MsgPackTable.Equipment_GradeupTableAccessorBase(TableName, false);
		this.setup(tbl.HashKeys, (uint id) =>
		{
			return new Equipment_GradeupTableAccessor.Line(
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
