/*
 * Reads character rows from a table through the base accessor and hands back each column as a
 * typed value. Every getter first fetches the row Map with get, by string key or by uint keyHash,
 * then indexes that Map with a fixed numeric column key. A missing row yields string.Empty for
 * text columns, 0 for numeric ones and null for array columns, so only the array getters let a
 * caller tell a missing row apart from a stored empty or zero value. Text columns are cast
 * directly, numbers go through NumericalConvert, and list columns are wrapped in a new
 * MsgPackArray built around the stored Array.
 */
using PMath;
using ParameterTable;

namespace MsgPackTable
{
	//キャラクター基本情報テーブル
	public class Chara_BaseTableAccessorBase : MsgPackTableAccessorBase
	{
		//キャラクター基本情報テーブルのアクセスクラスの初期化
		public Chara_BaseTableAccessorBase(string tableName, bool isResources = false)
		{
			// The base reset receives the table name with ".json" appended, so "Chara_Base"
			// becomes "Chara_Base.json", along with the bare name and the isResources flag, which
			// defaults to false. Each column uses the same column key in the string-key getters
			// and in the keyHash getters below. A key changed in one set must be changed in the
			// other, or the two lookups will read different fields.
			reset(tableName + ".json", tableName, isResources);
		}
		//キーからIdのゲッター
		public string getId(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[3208210256u]; }
		//キーからNameのゲッター
		public string getName(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[1579384326u]; }
		//キーからRomaのゲッター
		public string getRoma(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[1226800946u]; }
		//キーからDescのゲッター
		public string getDesc(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[196455508u]; }
		//キーからAnotherIdのゲッター
		public uint getAnotherId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[479630997u]); }
		//キーからImageのゲッター
		public string getImage(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[3309110367u]; }
		//キーからIcon2のゲッター
		public string getIcon2(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[196157816u]; }
		//キーからBattleIconのゲッター
		public string getBattleIcon(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[2277190763u]; }
		//キーからMiniIconのゲッター
		public string getMiniIcon(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[1927037402u]; }
		//キーからNamePlateのゲッター
		public string getNamePlate(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[2865517107u]; }
		//キーからSpLogoのゲッター
		public string getSpLogo(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[2690569266u]; }
		//キーからActressIdのゲッター
		public uint getActressId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3090353832u]); }
		//キーからExActressIdのゲッター
		public uint getExActressId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[1934743135u]); }
		//キーからDefaultCostumeのゲッター
		public uint getDefaultCostume(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3939591831u]); }
		//キーからSpSkillIdのゲッター
		public string getSpSkillId(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[1006782547u]; }
		//キーからDefaultSpSkillIdのゲッター
		public uint getDefaultSpSkillId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[2524430302u]); }
		//キーからSpSkillIdsのゲッター
		public IArray<uint> getSpSkillIds(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<uint>((Array)pol[3914386701u]); }
		//キーからAiTypeのゲッター
		public string getAiType(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[3957346155u]; }
		//キーからAiTimeのゲッター
		public float getAiTime(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToSingle(pol[145391623u]); }
		//キーからAiPosのゲッター
		public IArray<float> getAiPos(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<float>((Array)pol[1670080567u]); }
		//キーからPassiveSkillsのゲッター
		public IArray<string> getPassiveSkills(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<string>((Array)pol[1558670919u]); }
		//キーからPassiveSkillsOpenLevelのゲッター
		public IArray<ushort> getPassiveSkillsOpenLevel(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<ushort>((Array)pol[4292009176u]); }
		//キーからHpMinのゲッター
		public int getHpMin(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1646848303u]); }
		//キーからHpMaxのゲッター
		public int getHpMax(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1579538038u]); }
		//キーからAtkMinのゲッター
		public int getAtkMin(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[4100508019u]); }
		//キーからAtkMaxのゲッター
		public int getAtkMax(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[3362125354u]); }
		//キーからDefMinのゲッター
		public int getDefMin(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[189742639u]); }
		//キーからDefMaxのゲッター
		public int getDefMax(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[927072630u]); }
		//キーからSpdMinのゲッター
		public int getSpdMin(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[395697269u]); }
		//キーからSpdMaxのゲッター
		public int getSpdMax(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[731439916u]); }
		//キーからLongAtkMinのゲッター
		public int getLongAtkMin(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1660776441u]); }
		//キーからLongAtkMaxのゲッター
		public int getLongAtkMax(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1592807584u]); }
		//キーからSpDamageRatioのゲッター
		public float getSpDamageRatio(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToSingle(pol[678598701u]); }
		//キーからLongAttrMinのゲッター
		public IArray<int> getLongAttrMin(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[2264302682u]); }
		//キーからLongAttrMaxのゲッター
		public IArray<int> getLongAttrMax(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[3137059587u]); }
		//キーからShortAtkMinのゲッター
		public int getShortAtkMin(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[4193878236u]); }
		//キーからShortAtkMaxのゲッター
		public int getShortAtkMax(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[3321151365u]); }
		//キーからShortAttrMinのゲッター
		public IArray<int> getShortAttrMin(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[3446232306u]); }
		//キーからShortAttrMaxのゲッター
		public IArray<int> getShortAttrMax(string key){ Map pol = get(key); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[4049890219u]); }
		//キーからInitLvのゲッター
		public ushort getInitLv(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[1212652056u]); }
		//キーからMaxLvのゲッター
		public ushort getMaxLv(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[2605857135u]); }
		//キーからGradeupItemのゲッター
		public uint getGradeupItem(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[447944343u]); }
		//キーからGradeupLimitのゲッター
		public ushort getGradeupLimit(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[3958864855u]); }
		//キーからGradeupPowUpRateのゲッター
		public short getGradeupPowUpRate(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToInt16(pol[970047592u]); }
		//キーからCostLimitのゲッター
		public ushort getCostLimit(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[3211439808u]); }
		//キーからArmaSeriesIdのゲッター
		public uint getArmaSeriesId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3769219513u]); }
		//キーからArmaDefaultIdのゲッター
		public uint getArmaDefaultId(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[4192207154u]); }
		//キーからDefaultCombatのゲッター
		public uint getDefaultCombat(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3923992124u]); }
		//キーからDefaultShootingのゲッター
		public uint getDefaultShooting(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3912020307u]); }
		//キーからDefaultArmのゲッター
		public uint getDefaultArm(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[2853516905u]); }
		//キーからDefaultLegのゲッター
		public uint getDefaultLeg(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[1201391794u]); }
		//キーからPreferenceIdのゲッター
		public string getPreferenceId(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[1883939712u]; }
		//キーからGoodLWeaponのゲッター
		public byte getGoodLWeapon(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToByte(pol[3104412128u]); }
		//キーからGoodSWeaponのゲッター
		public byte getGoodSWeapon(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToByte(pol[681541063u]); }
		//キーからGoodAttrのゲッター
		public byte getGoodAttr(string key){ Map pol = get(key); if(pol==null){return 0;} return NumericalConvert.ToByte(pol[3538580979u]); }
		//キーからGradeupBonusPatternTypeのゲッター
		public string getGradeupBonusPatternType(string key){ Map pol = get(key); if(pol==null){return string.Empty;} return (string)pol[1012648581u]; }

		//キーからIdのゲッター
		public string getId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[3208210256u]; }
		//キーからNameのゲッター
		public string getName(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[1579384326u]; }
		//キーからRomaのゲッター
		public string getRoma(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[1226800946u]; }
		//キーからDescのゲッター
		public string getDesc(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[196455508u]; }
		//キーからAnotherIdのゲッター
		public uint getAnotherId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[479630997u]); }
		//キーからImageのゲッター
		public string getImage(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[3309110367u]; }
		//キーからIcon2のゲッター
		public string getIcon2(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[196157816u]; }
		//キーからBattleIconのゲッター
		public string getBattleIcon(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[2277190763u]; }
		//キーからMiniIconのゲッター
		public string getMiniIcon(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[1927037402u]; }
		//キーからNamePlateのゲッター
		public string getNamePlate(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[2865517107u]; }
		//キーからSpLogoのゲッター
		public string getSpLogo(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[2690569266u]; }
		//キーからActressIdのゲッター
		public uint getActressId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3090353832u]); }
		//キーからExActressIdのゲッター
		public uint getExActressId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[1934743135u]); }
		//キーからDefaultCostumeのゲッター
		public uint getDefaultCostume(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3939591831u]); }
		//キーからSpSkillIdのゲッター
		public string getSpSkillId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[1006782547u]; }
		//キーからDefaultSpSkillIdのゲッター
		public uint getDefaultSpSkillId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[2524430302u]); }
		//キーからSpSkillIdsのゲッター
		public IArray<uint> getSpSkillIds(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<uint>((Array)pol[3914386701u]); }
		//キーからAiTypeのゲッター
		public string getAiType(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[3957346155u]; }
		//キーからAiTimeのゲッター
		public float getAiTime(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToSingle(pol[145391623u]); }
		//キーからAiPosのゲッター
		public IArray<float> getAiPos(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<float>((Array)pol[1670080567u]); }
		//キーからPassiveSkillsのゲッター
		public IArray<string> getPassiveSkills(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<string>((Array)pol[1558670919u]); }
		//キーからPassiveSkillsOpenLevelのゲッター
		public IArray<ushort> getPassiveSkillsOpenLevel(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<ushort>((Array)pol[4292009176u]); }
		//キーからHpMinのゲッター
		public int getHpMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1646848303u]); }
		//キーからHpMaxのゲッター
		public int getHpMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1579538038u]); }
		//キーからAtkMinのゲッター
		public int getAtkMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[4100508019u]); }
		//キーからAtkMaxのゲッター
		public int getAtkMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[3362125354u]); }
		//キーからDefMinのゲッター
		public int getDefMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[189742639u]); }
		//キーからDefMaxのゲッター
		public int getDefMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[927072630u]); }
		//キーからSpdMinのゲッター
		public int getSpdMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[395697269u]); }
		//キーからSpdMaxのゲッター
		public int getSpdMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[731439916u]); }
		//キーからLongAtkMinのゲッター
		public int getLongAtkMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1660776441u]); }
		//キーからLongAtkMaxのゲッター
		public int getLongAtkMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[1592807584u]); }
		//キーからSpDamageRatioのゲッター
		public float getSpDamageRatio(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToSingle(pol[678598701u]); }
		//キーからLongAttrMinのゲッター
		public IArray<int> getLongAttrMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[2264302682u]); }
		//キーからLongAttrMaxのゲッター
		public IArray<int> getLongAttrMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[3137059587u]); }
		//キーからShortAtkMinのゲッター
		public int getShortAtkMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[4193878236u]); }
		//キーからShortAtkMaxのゲッター
		public int getShortAtkMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt32(pol[3321151365u]); }
		//キーからShortAttrMinのゲッター
		public IArray<int> getShortAttrMin(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[3446232306u]); }
		//キーからShortAttrMaxのゲッター
		public IArray<int> getShortAttrMax(uint keyHash){ Map pol = get(keyHash); if(pol==null){return null;} return new MsgPackArray<int>((Array)pol[4049890219u]); }
		//キーからInitLvのゲッター
		public ushort getInitLv(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[1212652056u]); }
		//キーからMaxLvのゲッター
		public ushort getMaxLv(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[2605857135u]); }
		//キーからGradeupItemのゲッター
		public uint getGradeupItem(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[447944343u]); }
		//キーからGradeupLimitのゲッター
		public ushort getGradeupLimit(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[3958864855u]); }
		//キーからGradeupPowUpRateのゲッター
		public short getGradeupPowUpRate(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToInt16(pol[970047592u]); }
		//キーからCostLimitのゲッター
		public ushort getCostLimit(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt16(pol[3211439808u]); }
		//キーからArmaSeriesIdのゲッター
		public uint getArmaSeriesId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3769219513u]); }
		//キーからArmaDefaultIdのゲッター
		public uint getArmaDefaultId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[4192207154u]); }
		//キーからDefaultCombatのゲッター
		public uint getDefaultCombat(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3923992124u]); }
		//キーからDefaultShootingのゲッター
		public uint getDefaultShooting(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[3912020307u]); }
		//キーからDefaultArmのゲッター
		public uint getDefaultArm(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[2853516905u]); }
		//キーからDefaultLegのゲッター
		public uint getDefaultLeg(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToUInt32(pol[1201391794u]); }
		//キーからPreferenceIdのゲッター
		public string getPreferenceId(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[1883939712u]; }
		//キーからGoodLWeaponのゲッター
		public byte getGoodLWeapon(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToByte(pol[3104412128u]); }
		//キーからGoodSWeaponのゲッター
		public byte getGoodSWeapon(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToByte(pol[681541063u]); }
		//キーからGoodAttrのゲッター
		public byte getGoodAttr(uint keyHash){ Map pol = get(keyHash); if(pol==null){return 0;} return NumericalConvert.ToByte(pol[3538580979u]); }
		//キーからGradeupBonusPatternTypeのゲッター
		public string getGradeupBonusPatternType(uint keyHash){ Map pol = get(keyHash); if(pol==null){return string.Empty;} return (string)pol[1012648581u]; }
	}
} 
