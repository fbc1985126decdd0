namespace Script {
	using System.Collections.Generic;
	using System.Xml;

	/// <summary>
	/// The interpreter's run states, one per call depth; the top one runs.
	/// </summary>
	public class StateStack {
		/// <summary>Push: the state's node has not run yet, so the first next() runs it instead of moving on.</summary>
		public enum StateType {
			None,
			Push,
		}

		public class State {
			public State() {
			}

			public State(XmlNode pc, Environment env, int depth) {
				Pc = pc;
				Env = env;
				Depth = depth;
			}

			public State(XmlNode pc, int depth, int flag) : this(pc, new Environment(), depth) {
				StateFlag = (StateType)flag;
			}

			/// <summary>Scope whose variables this state reads and writes.</summary>
			public Environment Env { get; set; }

			/// <summary>The node that runs now; null when the state has run out.</summary>
			public XmlNode Pc { get; set; }

			public int Depth { get; set; }

			public StateType StateFlag { get; set; }

			/// <summary>Result of the last if, read by the else after it.</summary>
			public bool CompareFlag { get; set; }

			public XmlNode next() {
				if (StateType.Push == StateFlag) {
					StateFlag = StateType.None;
				} else if (null != Pc) {
					Pc = Pc.NextSibling;
				}
				return Pc;
			}

			/// <summary>Goes on at a label node: the next node to run is the one after it.</summary>
			public void jump(object label) {
				Pc = label as XmlNode;
			}
		}

		private List<State> states_ = new List<State>();

		public StateStack() {
		}

		public StateStack(State state) {
			push(state);
		}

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

		public int count {
			get { return states_.Count; }
		}
	}
}
