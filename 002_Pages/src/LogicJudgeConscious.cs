/// <summary>
/// Judge focus kinds; Target and Defense are both aliases of Lockon, which is 0.
/// </summary>
public enum LogicJudgeConscious
{
	Lockon,
	Anybody,
	Self,
	Target = Lockon,
	Defense = Lockon
}
