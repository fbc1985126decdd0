namespace Script {
	using System.Collections.Generic;

	/// <summary>
	/// The interpreter's run states, one per call depth; the top one runs.
	/// </summary>
	public class StateStack {
		public class State {
			/// <summary>Scope whose variables this state reads and writes.</summary>
			public Environment Env { get; set; }
		}

		private List<State> states_ = new List<State>();

		public void push(State state) {
			states_.Add(state);
		}

		public State pop() {
			var state = peek();
			states_.RemoveAt(states_.Count - 1);
			return state;
		}

		public State peek() {
			return states_[states_.Count - 1];
		}

		public int count() {
			return states_.Count;
		}
	}
}
