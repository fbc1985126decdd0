/// <summary>
/// Action command types the special skill sends with SynchronizedObject2.requestActionCommand, after the shot (0)
/// and counter (1) commands of PlayerActionCtrl, which hands them to the member's UnitSpSkillCtrl.
/// </summary>
public enum ActionType
{
	DERIVED = 2,
	SP_SKILL_BRANCH = 3,
}

/// <summary>
/// The direction flag of an action command; the special skill's commands carry none.
/// </summary>
public enum ActionDirType
{
	NOT_USE = 0,
}
