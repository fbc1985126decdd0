/*
 * Three logic judge reset event kinds: Enter, BackEnter and Complete, valued 0 to 2.
 */
namespace Btl.UnitCtrl.Logic
{
	public enum LogicJudgeResetEventType
	{
		Enter,
		BackEnter,
		Complete
	}
}
