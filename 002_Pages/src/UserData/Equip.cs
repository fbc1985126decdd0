/*
 * An equipment item built from server data or from raw values, with everything stored through the
 * Arma base. getBaseParamFromLevel derives a level's stats from the base table's minimum and
 * maximum values. Each stat is interpolated linearly by level and then raised by a grade-up rate
 * times the upgrade count. The overrides read the series, the default flag and the quality type
 * name from tables by Id, and the name is cached after it has been found.
 */
using System.Linq;

namespace UserData
{
public class Equip : Arma
{
	//=========================================================================
	// Public Construct methods
	//=========================================================================
	public Equip() {}

	/// <summary>
	/// IDs go through StrId.cnv, and the level, upgrade count and quality are narrowed by casts.
	/// </summary>
	public Equip(WebApi.Decoder.CommonEquipmentV2Type info)
		: base( StrId.cnv(info.EquipmentId),
				(int)info.Level,
				(int)info.GradeupCount,
				info.Exp,
				StrId.cnv(info.PassiveSkills),
				(short)info.Quality,
				StrId.cnv(info.MemocaSlots),
				info.EquipmentNumber,
				info.IsFavorite )
	{
	}

	public Equip(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, int quality,
		uint[] memocaList, long uniId, bool fav)
		: base(id, lv, upgCnt, exp, psvSkl, (short)quality, memocaList, uniId, fav)
	{
	}

	//=========================================================================
	// Public Static Methods
	//=========================================================================
	public static LvData getBaseParamFromLevel(Equip parent, uint id, int lv, int upgCnt, long exp, uint[] psvSkl, int quality)
	{
		var catTbl = CatalogTableAccessor.Instance;
		var tbl    = Equipment_BaseTableAccessor.Instance;
		// The grade-up row is chosen by the item's grade-up type together with its catalog rarity.
		var line   = Singleton<Equipment_GradeupTableAccessor>.Instance.get( tbl.getGradeupType(id), catTbl.@get(id).rarity );

		// Same linear interpolation from level 1 to max level as weapons, scaled per upgrade
		var maxDif = tbl.getMaxLv(id) - 1;
		var curDif = lv - 1;
		// Integer arithmetic that truncates: with min 100, max 300 and max level 11, maxDif is 10;
		// at level 6, curDif is 5 and the value is 100 + 200 * 5 / 10 = 200; with rate 5 and
		// upgCnt 2 it becomes 200 * 110 / 100 = 220.
		System.Func<int, int, int, short> calc = (min, max, rate) =>
			(short)(( min + ( max - min ) * curDif / maxDif ) * (100 + rate * upgCnt) / 100);

		var laMin = tbl.getLongAttrMin(id);
		var laMax = tbl.getLongAttrMax(id);
		// The attribute arrays take their length from the min lists, and the max lists and
		// grade-up lists are indexed in step with them.
		var lattr = new short[laMin.Count];
		for( int i=0; i<lattr.Length; ++i ) {
			lattr[i] = calc(laMin[i], laMax[i], line.lattr[i]);
		}
		var saMin = tbl.getShortAttrMin(id);
		var saMax = tbl.getShortAttrMax(id);
		var sattr = new short[saMin.Count];
		for( int i=0; i<sattr.Length; ++i ) {
			sattr[i] = calc(saMin[i], saMax[i], line.sattr[i]);
		}

		return new LvData(
			parent  : parent,
			lv      : (short)lv,
			exp     : exp,
			hp      : calc(tbl.getHpMin(id), tbl.getHpMax(id), line.hp),
			lAtk    : calc(tbl.getLongAtkMin(id), tbl.getLongAtkMax(id), line.latk),
			lAttr   : lattr,
			sAtk    : calc(tbl.getShortAtkMin(id), tbl.getShortAtkMax(id), line.satk),
			sAttr   : sattr,
			def     : calc(tbl.getDefMin(id), tbl.getDefMax(id), line.def),
			spd     : calc(tbl.getSpdMin(id), tbl.getSpdMax(id), line.spd),
			upgCnt  : (short)upgCnt,
			maxUpgC : (short)tbl.getMaxLv(id),
			passive : psvSkl,
			val     : (short)tbl.getCost(id),
			quality : (short)quality
		);
	}

	//=========================================================================
	// Public Methods
	//=========================================================================
	public override string getQualType()
	{
		// The looked-up name is cached; an empty result is looked up again on each call.
		if (string.IsNullOrEmpty(qualTypeName_)) {
			var typeId = Equipment_BaseTableAccessor.Instance.getQualityType(Id);
			qualTypeName_ = Singleton<Quality_Growth_TypesTableAccessor>.Instance.getName(typeId);
		}
		return qualTypeName_;
	}

	//=========================================================================
	// Private/Protected Methods & Members
	//=========================================================================
	protected override Armament_SeriesTableAccessor.Series getSeriesCore()
	{
		return Equipment_BaseTableAccessor.Instance.getArmaSeries(Id);
	}

	protected override bool getIsDefaultCore()
	{
		return Equipment_BaseTableAccessor.Instance.getIsDefault(Id);
	}

	protected override LvData getBaseParamFromLevelCore(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality)
	{
		// Passes this item as the parent of the level data.
		return getBaseParamFromLevel(this, id, lv, upgCnt, exp, psvSkl, quality);
	}

	private string qualTypeName_;
}

}
