/// <summary>
/// Logic judge operants Above, Under and LessThan, valued 0 to 2.
/// </summary>
public enum LogicJudgeOperant
{
	Above,
	Under,
	LessThan
}
