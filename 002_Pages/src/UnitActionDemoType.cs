/// <summary>
/// Unit action demo kinds for boss info beginnings, tutorial success and slow motion start and end.
/// </summary>
public enum UnitActionDemoType
{
	BossAppearInfoBegin,
	BossDefeatInfoBegin,
	BossEscapeInfoBegin,
	TutorialSuccess,
	SlowMotionStart,
	SlowMotionEnd
}
