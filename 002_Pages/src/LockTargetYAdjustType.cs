/// <summary>
/// Lock target Y adjustment kinds, with Undef as the default value 0.
/// </summary>
public enum LockTargetYAdjustType
{
	Undef,
	Weak,
	Strong,
	Ground
}
