namespace StateMachineBase
{
	/// <summary>
	/// The signal names the minigame states switch on, with what a state returns when it has nothing to report.
	/// </summary>
	public static class State
	{
		public const int ENTER = FSMBase.SignalBoot;
		public const int UPDATE = FSMBase.SignalUpdate;
		public const int LEAVE = FSMBase.SignalTerm;
		public const int None = FSMBase.NONE;
	}
}
