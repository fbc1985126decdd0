public static class LockTargetYAdjustTypeHelper
{
	/// <summary>
	/// With the adjustment off the type is Weak (no adjustment); with it on, Undef becomes Strong
	/// and an explicit type is kept.
	/// </summary>
	public static LockTargetYAdjustType convert( LockTargetYAdjustType self, bool isValid )
	{
		if ( !isValid ) return LockTargetYAdjustType.Weak;
		if ( self != LockTargetYAdjustType.Undef ) return self;
		return LockTargetYAdjustType.Strong;
	}
}
