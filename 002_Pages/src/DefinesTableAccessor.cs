using MsgPackTable;

public class DefinesTableAccessor : DefinesTableAccessorBase
{
	public static DefinesTableAccessor Instance { get { return Singleton<DefinesTableAccessor>.Instance; } }
	public static DefinesTableAccessor InstanceOrNull { get { return Singleton<DefinesTableAccessor>.InstanceOrNull; } }
	// Each setting is the "value" of the row named like the property.
	public int accessoryCostLimit { get { return (int)getLong("accessoryCostLimit"); } }
	public float multiResultTimeLimit { get { return (float)getDouble("multiResultTimeLimit"); } }
	public bool isNewStageClearDemo { get { return getBool("isNewStageClearDemo"); } }
	public string cfgDefaultBirthday { get { return getString("cfgDefaultBirthday"); } }
	public float battleWarningHp { get { return (float)getDouble("battleWarningHp"); } }
	public int charaArmaMaxLevel { get { return (int)getLong("charaArmaMaxLevel"); } }
	public int customKitEquipAmount { get { return (int)getLong("customKitEquipAmount"); } }
	public bool eyeglassLensReflection { get { return getBool("eyeglassLensReflection"); } }
	public float multiHostSleepTime { get { return (float)getDouble("multiHostSleepTime"); } }
	public int qualityMax { get { return (int)getLong("qualityMax"); } }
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
	/// Loads the "defines" table, not from Resources.
	/// </summary>
	public DefinesTableAccessor()
		: base("defines", false)
	{
	}
}
