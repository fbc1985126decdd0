namespace CollisionDefine
{
	/// <summary>
	/// The category column of the bad status table; 0 is a row with no category.
	/// </summary>
	public enum BadStatusCategoryType
	{
		NONE = 0,
		ACTION,
		SLIP_DAMAGE,
		APPLY_SKILL,
		ADDITIONAL_TIME,
	}
}
