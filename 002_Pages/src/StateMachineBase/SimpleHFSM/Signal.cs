namespace StateMachineBase.SimpleHFSM
{
	/// <summary>
	/// A state handles a signal type with a method "processEvent(T e)" of its own.
	/// </summary>
	public interface Signal
	{
	}

	/// <summary>Sent to a state when it becomes current.</summary>
	public struct SignalEnter : Signal
	{
	}

	/// <summary>Sent to a state when it stops being current.</summary>
	public struct SignalExit : Signal
	{
	}

	/// <summary>Sent by tick to every current state, outermost first.</summary>
	public struct SignalTick : Signal
	{
		public SignalTick(float deltaT) : this()
		{
			DeltaT = deltaT;
		}

		public float DeltaT { get; private set; }
	}
}
