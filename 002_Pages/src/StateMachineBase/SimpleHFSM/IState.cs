/*
 * A state is itself a core machine, and adds links to its parent and root machines.
 */
namespace StateMachineBase.SimpleHFSM
{
	public interface IState : ICoreMachineBase
	{
		CoreMachineBase Parent { get; }

		CoreMachineBase Root { get; }
	}
}
