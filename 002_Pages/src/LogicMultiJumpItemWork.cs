/// <summary>
/// 抽選の作業用: 条件を通った飛び先.
/// </summary>
public sealed class LogicMultiJumpItemWork
{
	public LogicSectionMultiJumpCond.JumpItem jumpItem;
}
