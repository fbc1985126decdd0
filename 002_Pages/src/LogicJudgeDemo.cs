/// <summary>
/// Six demo-related logic judge conditions, valued 0 to 5.
/// </summary>
public enum LogicJudgeDemo
{
	EnableBossDemo,
	EnableBossDemoAppear,
	EnableBossDemoDefeat,
	FinishBossDemo,
	Continued,
	Restarted
}
