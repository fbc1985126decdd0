namespace Btl.StateMachineBase
{
	/// <summary>
	/// The signals every state gets; a class adds its own (positive numbers) in a class derived from this.
	/// </summary>
	public class Signal
	{
		public const int ACT_BEGIN = global::StateMachineBase.FSMBase.SignalBoot;
		public const int ACT_UPDATE = global::StateMachineBase.FSMBase.SignalUpdate;
		public const int ACT_END = global::StateMachineBase.FSMBase.SignalTerm;
	}
}
