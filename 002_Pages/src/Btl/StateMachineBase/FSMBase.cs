namespace Btl.StateMachineBase
{
	/// <summary>
	/// The battle's state machine: states are int(int) functions that get Signal.ACT_BEGIN, ACT_UPDATE
	/// and ACT_END, and the signals a class adds itself (through call).
	/// </summary>
	public class FSMBase : global::StateMachineBase.FSMBase
	{
	}
}
