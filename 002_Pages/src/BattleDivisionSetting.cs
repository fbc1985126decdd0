/// <summary>
/// 脚の種類ごとの移動とスタミナの設定 (battleDivisionSetting テーブルの 1 行).
/// </summary>
public sealed class BattleDivisionSetting
{
	/// <summary>
	/// Holds one leg type's movement and stamina values as plain fields. getDivisionSetting fills
	/// them in one pass from the shared table accessor and builds a new object on every call, so
	/// callers can keep or change it freely.
	/// </summary>
	public int legTypeId;
	public float accelRatio;
	public float decelRatio;
	public float dashStaminaSec;
	public float dashForceMax;
	public float dashStartForceMax;
	public float dashStartSec;
	public float staminaRecoverSec;
	public float staminaRecoverWait;

	/// <summary>
	/// 脚の種類の設定を読む. 行の ID は "division_" と 2 桁の脚の種類 (例 "division_01"); 行が無ければ全て 0.
	/// </summary>
	public static BattleDivisionSetting getDivisionSetting(byte legTypeId)
	{
		var table = Singleton<BattledivisionsettingTableAccessor>.Instance;
		// D2 pads to two digits: legTypeId 3 gives "division_03", 12 gives "division_12", and
		// values of 100 or more give three digits.
		string key = "division_" + legTypeId.ToString("D2");
		var setting = new BattleDivisionSetting();
		setting.legTypeId = legTypeId;
		setting.accelRatio = table.getAccelRatio(key);
		setting.decelRatio = table.getDecelRatio(key);
		setting.dashStaminaSec = table.getDashStaminaSec(key);
		setting.dashForceMax = table.getDashForceMax(key);
		setting.dashStartForceMax = table.getDashStartForceMax(key);
		setting.dashStartSec = table.getDashStartSec(key);
		setting.staminaRecoverSec = table.getStaminaRecoverSec(key);
		setting.staminaRecoverWait = table.getStaminaRecoverWait(key);
		return setting;
	}
}
