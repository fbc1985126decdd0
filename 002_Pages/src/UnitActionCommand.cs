/// <summary>
/// Action command types of the skill buttons, numbered after the special skill's (<see cref="ActionType"/>).
/// </summary>
public static class UnitActionCommand
{
	public static class Command
	{
		public const int Skill = 4;
	}
}
