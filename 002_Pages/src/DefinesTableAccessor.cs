/*
 * Gives typed, read-only access to game-wide settings held in the "defines" msgpack table. Every
 * property looks up its row through the base class on each read, with nothing cached here. Each
 * one narrows the stored long or double to the type it exposes. Two static accessors reach the
 * shared instance through Singleton.
 */
using MsgPackTable;

public class DefinesTableAccessor : DefinesTableAccessorBase
{
	/// <summary>
	/// Both accessors share Singleton&lt;DefinesTableAccessor&gt; and differ only in reading its
	/// Instance or its InstanceOrNull member.
	/// </summary>
	public static DefinesTableAccessor Instance { get { return Singleton<DefinesTableAccessor>.Instance; } }
	public static DefinesTableAccessor InstanceOrNull { get { return Singleton<DefinesTableAccessor>.InstanceOrNull; } }
	// Each setting is the "value" of the row named like the property.
	public int accessoryCostLimit { get { return (int)getLong("accessoryCostLimit"); } }
	/// <summary>
	/// The double is rounded to float, so a stored 0.1 reads back as about 0.100000001.
	/// </summary>
	public float multiResultTimeLimit { get { return (float)getDouble("multiResultTimeLimit"); } }
	public bool isNewStageClearDemo { get { return getBool("isNewStageClearDemo"); } }
	/// <summary>
	/// A string setting is returned as stored, with no conversion.
	/// </summary>
	public string cfgDefaultBirthday { get { return getString("cfgDefaultBirthday"); } }
	public float battleWarningHp { get { return (float)getDouble("battleWarningHp"); } }
	/// <summary>
	/// In C#'s default unchecked context the (int) cast keeps the low 32 bits, so a stored long
	/// above int.MaxValue wraps instead of throwing.
	/// </summary>
	public int charaArmaMaxLevel { get { return (int)getLong("charaArmaMaxLevel"); } }
	public int customKitEquipAmount { get { return (int)getLong("customKitEquipAmount"); } }
	public bool eyeglassLensReflection { get { return getBool("eyeglassLensReflection"); } }
	/// <summary>
	/// Being a property getter, each read calls getDouble again; read it into a local where it is
	/// used many times.
	/// </summary>
	public float multiHostSleepTime { get { return (float)getDouble("multiHostSleepTime"); } }
	public int qualityMax { get { return (int)getLong("qualityMax"); } }
	public float materialExpRate { get { return (float)getDouble("materialExpRate"); } }
	public float spSkillMusicFadeDefaultTime { get { return (float)getDouble("spSkillMusicFadeDefaultTime"); } }
	public float spSkillMusicFadeStopTime { get { return (float)getDouble("spSkillMusicFadeStopTime"); } }
	public float spSkillMusicForceStopTime { get { return (float)getDouble("spSkillMusicForceStopTime"); } }
	public int suggestGoodWeaponAttr { get { return (int)getLong("suggestGoodWeaponAttr"); } }
	public int suggestGoodWeaponGear { get { return (int)getLong("suggestGoodWeaponGear"); } }
	public int suggestOtherEquipmentAttr { get { return (int)getLong("suggestOtherEquipmentAttr"); } }
	public float suggestPrivateRatio { get { return (float)getDouble("suggestPrivateRatio"); } }
	public float suggestQualityRatio { get { return (float)getDouble("suggestQualityRatio"); } }
	public int suggestReverseEquipmentAttr { get { return (int)getLong("suggestReverseEquipmentAttr"); } }
	public int suggestSameEquipmentAttr { get { return (int)getLong("suggestSameEquipmentAttr"); } }
	/// <summary>
	/// Array settings come back as ParameterTable.IArray&lt;double&gt; with no narrowing, unlike
	/// the single-value floats.
	/// </summary>
	public ParameterTable.IArray<double> analyzeBulkBonus { get { return getDoubleArray("analyzeBulkBonus"); } }
	public int analyzeMinutePerPrice { get { return (int)getLong("analyzeMinutePerPrice"); } }
	public int analyzeMinutePerTicket { get { return (int)getLong("analyzeMinutePerTicket"); } }
	/// <summary>
	/// The key string, not the property name, picks the row, so renaming either one alone changes
	/// which row is read.
	/// </summary>
	public int battleScoreUnitHPBonus { get { return (int)getLong("battleScoreUnitHPBonus"); } }
	public int battleScoreQuestTimeBonus { get { return (int)getLong("battleScoreQuestTimeBonus"); } }
	public float battleScoreHPBonusPenalty { get { return (float)getDouble("battleScoreHPBonusPenalty"); } }
	public float battleScoreAttackHitFactor { get { return (float)getDouble("battleScoreAttackHitFactor"); } }
	public float battleScoreAttackHitLevelRate { get { return (float)getDouble("battleScoreAttackHitLevelRate"); } }
	public float battleScoreMagnificationMin { get { return (float)getDouble("battleScoreMagnificationMin"); } }
	public float battleScoreMagnificationMax { get { return (float)getDouble("battleScoreMagnificationMax"); } }
	public float battleScoreReasonDefeat { get { return (float)getDouble("battleScoreReasonDefeat"); } }
	public float battleScoreReasonMelleHit { get { return (float)getDouble("battleScoreReasonMelleHit"); } }
	/// <summary>Max and min factor, step seconds and step value of the early defeat bonus.</summary>
	public ParameterTable.IArray<double> battleScoreReasonFastBreak { get { return getDoubleArray("battleScoreReasonFastBreak"); } }
	public float battleScoreReasonErased { get { return (float)getDouble("battleScoreReasonErased"); } }
	public float battleScoreReasonChained { get { return (float)getDouble("battleScoreReasonChained"); } }
	public float battleScoreReasonEscape { get { return (float)getDouble("battleScoreReasonEscape"); } }
	public float battleScoreReasonHitDamage { get { return (float)getDouble("battleScoreReasonHitDamage"); } }
	public float battleScoreReasonZeroStamina { get { return (float)getDouble("battleScoreReasonZeroStamina"); } }
	public float battleScoreReasonHitBulletRatio { get { return (float)getDouble("battleScoreReasonHitBulletRatio"); } }
	/// <summary>Scale of the actress points a battle gives, by rarity (index 0 is rarity 1).</summary>
	public ParameterTable.IArray<double> actressPointScalesByRarity { get { return getDoubleArray("actressPointScalesByRarity"); } }

	/// <summary>
	/// Loads the "defines" table, not from Resources.
	/// </summary>
	public DefinesTableAccessor()
		: base("defines", false)
	{
	}
}
