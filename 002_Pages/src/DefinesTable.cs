/// <summary>
/// Named numbers the code compares the tables' values with.
/// </summary>
public static class DefinesTable
{
	/// <summary>
	/// The skill detail table's types (SkilldetailTableAccessor.getType): a category times 100 plus the kind of value.
	/// </summary>
	public static class SkilldetailType
	{
		/// <summary>
		/// A detail whose value names an attack attribute (its row in attack_attribute), read as an equipment's attribute
		/// (a guess: the tree holds no number for it; category 13 is the second attribute's, as CalcCharacterParameter reads it).
		/// </summary>
		public const int ATTR_REVISE_BY_COUNT = 1303;
	}
}
