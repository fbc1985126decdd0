/// <summary>
/// Apply range for lock target Y adjustment: None, Part or All, valued 0 to 2.
/// </summary>
public enum LockTargetYAdjustApplyRangeType
{
	None,
	Part,
	All
}
