namespace StateMachineBase.SimpleHFSM
{
	/// <summary>
	/// The outermost machine, which owns the states.
	/// </summary>
	public interface IMachine : ICoreMachineBase
	{
	}
}
