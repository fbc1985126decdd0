/// <summary>
/// Section judge continue kinds, with Undef as the default 0, followed by Every, OneFrame and
/// FalseSection.
/// </summary>
public enum LogicSectionJudgeContinueType
{
	Undef,
	Every,
	OneFrame,
	FalseSection
}
