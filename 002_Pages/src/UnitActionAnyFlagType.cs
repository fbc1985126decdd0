/// <summary>
/// Unit action flag conditions: Undef (0), then a stage check and supporter appear-count checks.
/// </summary>
public enum UnitActionAnyFlagType
{
	Undef,
	VcolonyStage,
	SupporterAppearCountIsFirst,
	SupporterAppearCountIsOddNumber,
	SupporterAppearCountIsEvenNumber
}
