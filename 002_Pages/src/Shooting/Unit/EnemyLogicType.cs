/*
 * Shooting enemy logic variants Default, AI001 and AI002, valued 0 to 2.
 */
namespace Shooting.Unit
{
	public enum EnemyLogicType
	{
		Default,
		AI001,
		AI002
	}
}
