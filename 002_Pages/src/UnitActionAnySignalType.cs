/// <summary>
/// Unit action signal kinds: Undef (0), then three specific signals.
/// </summary>
public enum UnitActionAnySignalType
{
	Undef,
	SetVcolonyBossAppear,
	SkillCtrlExecuteSpAltShotFinish,
	BulletReload
}
