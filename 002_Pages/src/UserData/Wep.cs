/*
 * Represents a weapon owned by the player, built on Arma from web API data, explicit values or a
 * network packet. getBaseParamFromLevel, which Arma reaches through getBaseParamFromLevelCore,
 * takes each base stat from Weapon_BaseTableAccessor as a min/max pair. It interpolates the pair
 * by level and then raises the result by the grade-up table once per grade-up. The weapon table
 * also supplies the skill point, series, default flag and quality type name, each looked up by Id.
 * updateByWebApi refreshes the level data and memoca slots for the same weapon id.
 */
using System.Linq;

using Diagnostics;

namespace UserData
{
public class Wep : Arma
{
	//=========================================================================
	// Public Construct methods
	//=========================================================================
	public Wep() {}


	public Wep(WebApi.Decoder.CommonWeaponV2Type info)
		: base( StrId.cnv(info.WeaponId),
				(int)info.Level,
				(int)info.GradeupCount,
				info.Exp,
				StrId.cnv(info.PassiveSkills),
				(short)info.Quality,
				StrId.cnv(info.MemocaSlots),
				info.WeaponNumber,
				info.IsFavorite )
	{
        // The skill point depends only on the weapon id, so it is read once the base constructor
        // has set Id.
        setupParams(Id);
	}

    public Wep(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, int quality,
        uint[] memocaList, long uniId, bool fav)
        : base(id, lv, upgCnt, exp, psvSkl, (short)quality, memocaList, uniId, fav)
    {
        setupParams(id);
    }

    //=========================================================================
    // Public Properities
    //=========================================================================

    public int SkillPoint
    {
        get {
            checkInit();
            return skillPoint_;
        }
    }

    //=========================================================================
    // Public Static Methods
    //=========================================================================

    public override void unpack(ref RTC.Protocol.Packer packer)
    {
        base.unpack(ref packer);
        // Id is known only after base.unpack, so the skill point is looked up again from the
        // table.
        setupParams(Id);
    }

	public static LvData getBaseParamFromLevel(Wep parent, uint id, int lv, int upgCnt, long exp, uint[] psvSkl, int quality)
	{
	    var catTbl   = CatalogTableAccessor.Instance;
		var tbl      = Weapon_BaseTableAccessor.Instance;
		var glTbl    = Weapon_GradeupTableAccessor.Instance;
        
		var hpMin    = tbl.getHpMin(id);
		var hpMax    = tbl.getHpMax(id);
		var lAtkMin  = tbl.getLongAtkMin(id);
		var lAtkMax  = tbl.getLongAtkMax(id);
		var sAtkMin  = tbl.getShortAtkMin(id);
		var sAtkMax  = tbl.getShortAtkMax(id);
		var defMin   = tbl.getDefMin(id);
		var defMax   = tbl.getDefMax(id);
		var spdMin   = tbl.getSpdMin(id);
		var spdMax   = tbl.getSpdMax(id);

		// The grade-up line is chosen by the weapon's grade-up type and its catalog rarity. It
		// supplies, for each stat, a percentage that is added once per grade-up.
		var line     = glTbl.get( tbl.getGradeupType(id), catTbl.@get(id).rarity );
		
        var maxLv    = tbl.getMaxLv(id);
		// curDif over maxDif places the level along the range from min to max: level 1 gives the
		// min and maxLv gives the max.
		var maxDif   = maxLv - 1;
		var curDif   = lv - 1;

        var laMin = tbl.getLongAttrMin(id);
        var laMax = tbl.getLongAttrMax(id);

		var lattr = new short[laMin.Count];
		for( int i=0; i<lattr.Length; ++i ) {
			// Each attribute slot uses the same formula as the single stats with its own line
			// entry. The arrays are as long as the table's min lists.
			lattr[i] = (short)(( laMin[i] + ( laMax[i] - laMin[i] ) * curDif / maxDif ) * (100 + line.lattr[i] * upgCnt) / 100);
		}

        var saMin = tbl.getShortAttrMin(id);
        var saMax = tbl.getShortAttrMax(id);
        var sattr = new short[saMin.Count];
		for( int i=0; i<sattr.Length; ++i ) {
			sattr[i] = (short)(( saMin[i] + ( saMax[i] - saMin[i] ) * curDif / maxDif ) * (100 + line.sattr[i] * upgCnt) / 100);
		}		

		// Each stat is min + (max - min) * (lv - 1) / (maxLv - 1), times (100 + line value *
		// upgCnt) / 100, cast to short. For example, hpMin 100, hpMax 500, maxLv 51 and lv 26 give
		// 100 + 400 * 25 / 50 = 300. With line.hp 5 and upgCnt 2 this becomes 300 * 110 / 100 =
		// 330.
		return new LvData(
            parent  : parent,
            lv      : (short)lv,
            exp     : exp,

            hp      : (short)(( hpMin + ( hpMax - hpMin ) * curDif / maxDif ) * (100 + line.hp * upgCnt) / 100),
			lAtk    : (short)(( lAtkMin + ( lAtkMax - lAtkMin ) * curDif / maxDif ) * (100 + line.latk * upgCnt) / 100),
			lAttr   : lattr,
			sAtk    : (short)(( sAtkMin + ( sAtkMax - sAtkMin ) * curDif / maxDif ) * (100 + line.satk * upgCnt) / 100),
			sAttr   : sattr,
			def     : (short)(( defMin + ( defMax - defMin ) * curDif / maxDif ) * (100 + line.def * upgCnt) / 100),
			spd     : (short)(( spdMin + ( spdMax - spdMin ) * curDif / maxDif ) * (100 + line.spd * upgCnt) / 100),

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
        // The name is cached on first use. If the table returns an empty name, it is looked up
        // again on the next call.
        if (string.IsNullOrEmpty(qualTypeName_)) {
            var typeId = Weapon_BaseTableAccessor.Instance.getQualityType(Id);
            qualTypeName_ = Singleton<Quality_Growth_TypesTableAccessor>.Instance.getName(typeId);
        }
        return qualTypeName_;
    }


    /// <summary>
    /// APIから取得したデータをもとに更新
    /// </summary>
    /// <param name="data"></param>
    public void updateByWebApi(WebApi.Decoder.CommonWeaponV2Type data)
    {
        // 自分からしたら、あり得ないアクセスが発生する
        if (StrId.cnv(data.WeaponId) != Id) {
            // Data for a different weapon id is rejected, and nothing is changed.
            Diagnostics.Error.stop();
            return ;
        }

        var id        = Id;
        var lv        = (int)data.Level;
        var gradeupCnt = (int)data.GradeupCount;
        var exp       = data.Exp;

        // Quality is taken from the data.
        setBaseParamFromLevel(id, lv, gradeupCnt, exp, data.PassiveSkills.Select(StrId.cnv).ToArray(), (short)data.Quality);

        // The level data was rebuilt just above through Arma's setBaseParamFromLevel with the new
        // level, grade-up count, experience, passive skills and quality, and the memoca slots are
        // replaced here. The skill point is not read again, since the id is unchanged.
        memocaList_   = StrId.cnv(data.MemocaSlots);
    }

    //=========================================================================
    // Private/Protected Methods & Members
    //=========================================================================
    protected override Armament_SeriesTableAccessor.Series getSeriesCore()
    {
        // Series and the default flag are Arma hooks, answered from the weapon table by Id.
        return Weapon_BaseTableAccessor.Instance.getArmaSeries(Id);
    }

    protected override bool getIsDefaultCore()
    {
        return Weapon_BaseTableAccessor.Instance.getIsDefault(Id);
    }

    protected override LvData getBaseParamFromLevelCore(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality)
    {
        // Passes this weapon as parent, so the returned LvData refers back to it.
        return getBaseParamFromLevel(this, id, lv, upgCnt, exp, psvSkl, quality);
    }

    protected void setupParams(uint id)
    {
        var tbl = Weapon_BaseTableAccessor.Instance;
        skillPoint_ = (int)tbl.getSpPoint(id);
    }

    private string qualTypeName_;

    // 各武器固有のパラメータ
    protected int skillPoint_;
}

}
