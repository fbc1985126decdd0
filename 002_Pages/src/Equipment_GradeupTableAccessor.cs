/// <summary> Equipment grade-up lines; the columns are those of the weapon lines. </summary>
public class Equipment_GradeupTableAccessor : GradeupTableAccessorBase<Weapon_GradeupTableAccessor.Line>
{
	public Equipment_GradeupTableAccessor()
		: base("equipment_gradeup")
	{
		// The raw table is opened under TableName, the name given to the base constructor.
		var tbl = new MsgPackTable.Equipment_GradeupTableAccessorBase(TableName, false);
		this.setup(tbl.HashKeys, (uint id) =>
		{
			// Each line reuses the weapon Line type; the rarity column is narrowed to int.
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
		// tbl is disposed as soon as setup returns, so the factory above must not run after that.
		tbl.Dispose();
	}
}
