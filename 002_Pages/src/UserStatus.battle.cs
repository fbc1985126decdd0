/// <summary>
/// 出撃の設定と結果（出撃前のページが battleSetting を置き、Battle が btlResult に書き、結果のページが読む）.
/// </summary>
public sealed partial class UserStatus
{
	public BattleStartSetting battleSetting;

	public BattleResult btlResult = new BattleResult();
}
