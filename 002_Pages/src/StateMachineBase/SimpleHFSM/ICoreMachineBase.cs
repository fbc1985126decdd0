/*
 * Core state machine contract. It ticks with an optional delta that defaults to 0, has two event
 * methods restricted to Signal types, and transitions to a given state.
 */
namespace StateMachineBase.SimpleHFSM
{
	public interface ICoreMachineBase
	{
		IState CurrentState { get; }

		void tick(float deltaT = 0f);

		void processEvent<T>(T e) where T : Signal;

		void invProcessEvent<T>(T e) where T : Signal;

		void transition(IState nextState);
	}
}
