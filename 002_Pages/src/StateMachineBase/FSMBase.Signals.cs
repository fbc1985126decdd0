namespace StateMachineBase
{
	/// <summary>
	/// The names the battle and minigame states give the signals, and the state a machine runs.
	/// </summary>
	public partial class FSMBase
	{
		public const int INIT = SignalBoot;
		public const int ENTER = SignalBoot;
		public const int SIG_INIT = SignalBoot;
		public const int STATE_ENTER = SignalBoot;
		public const int SIGNAL_ENTER = SignalBoot;
		public const int stInit = SignalBoot;

		public const int UPDATE = SignalUpdate;
		public const int EXEC = SignalUpdate;
		public const int SIG_UPDATE = SignalUpdate;
		public const int STATE_UPDATE = SignalUpdate;
		public const int SIGNAL_UPDATE = SignalUpdate;
		public const int stUpdate = SignalUpdate;

		public const int RELEASE = SignalTerm;
		public const int EXIT = SignalTerm;
		public const int LEAVE = SignalTerm;
		public const int SIG_FIN = SignalTerm;
		public const int STATE_RELEASE = SignalTerm;
		public const int SIGNAL_EXIT = SignalTerm;

		/// <summary>A second entry into a running state; this machine does not send it.</summary>
		public const int stEnter = -4;

		/// <summary>What a state returns when it has nothing to report.</summary>
		public const int NONE = 0;

		public static class ActionState
		{
			public const int Enter = SignalBoot;
			public const int Update = SignalUpdate;
			public const int Continue = NONE;
		}

		/// <summary>Whether state is the one running now.</summary>
		public bool equals(State state)
		{
			return current_ == state;
		}
	}
}
