namespace StateMachineBase.SimpleHFSM
{
	/// <summary>
	/// The outermost machine, working on a target. Its states are State&lt;S, P&gt; objects built
	/// with their parent (the machine or another state).
	/// </summary>
	public abstract class SimpleMachine<StateMachine, Target> : CoreMachineBase, IMachine
		where StateMachine : SimpleMachine<StateMachine, Target>
	{
		protected Target target_;

		protected SimpleMachine(Target target) : base(null)
		{
			target_ = target;
		}

		public abstract class State<S, P> : CoreMachineBase, IState
			where S : State<S, P>
			where P : CoreMachineBase
		{
			protected State(P parent) : base(parent)
			{
				Parent = parent;
				var m = (CoreMachineBase)parent;
				while (m.ParentMachine != null) m = m.ParentMachine;
				Root = (StateMachine)m;
			}

			public P Parent { get; private set; }

			public StateMachine Root { get; private set; }

			protected Target Tgt
			{
				get { return Root.target_; }
			}

			CoreMachineBase IState.Parent
			{
				get { return Parent; }
			}

			CoreMachineBase IState.Root
			{
				get { return Root; }
			}
		}
	}
}
