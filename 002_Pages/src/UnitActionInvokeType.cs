/// <summary>
/// Unit action invoke conditions valued from Time (0) to LiveShipUnder (37). Max, valued 38, equals
/// the number of members before it.
/// </summary>
public enum UnitActionInvokeType
{
	Time,
	Close,
	Close2,
	Leave,
	DefenceDist,
	AnybodyDist,
	Defend,
	Damage,
	Defeat,
	InSight,
	InRootSight,
	LockAngle,
	LockRootAngle,
	InAngle,
	OutAngle,
	InRootAngle,
	OutRootAngle,
	LockInXZRect,
	LifeRange,
	LifeAbove,
	LifeUnder,
	DeadParent,
	DeadChild,
	LiveChildUnder,
	LiveCruesUnder,
	InnerCamera,
	LockedOn,
	SkillEnd,
	ChildLifeRange,
	ChildLifeUnder,
	ChildLifeAbove,
	RingOut,
	RingOut2,
	ShotReloadNeed,
	Neutral,
	ComboCommandId,
	DemoState,
	LiveShipUnder,
	Max
}
