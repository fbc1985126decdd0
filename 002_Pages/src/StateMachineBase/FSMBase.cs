/*
 * A state machine whose states are delegates taking a signal. Any non-null state may be the target
 * of transition, and update and call return the current state's result, or 0 when no state is set.
 */
namespace StateMachineBase
{
	/// <summary>
	/// 関数を状態とする簡易ステートマシン。状態関数はシグナルを受け取り、update の戻り値を返す。
	/// transition は即座に切り替え、旧状態に TERM、新状態に INIT（Boot）を送る。
	/// シグナルの予約値は負で、0 以上は call で送る利用者のシグナル。
	/// </summary>
	public partial class FSMBase
	{
		public const int SignalBoot = -3;
		public const int SignalUpdate = -2;
		public const int SignalTerm = -1;

		public static class eState
		{
			public const int INIT = SignalBoot;
			public const int UPDATE = SignalUpdate;
			public const int TERM = SignalTerm;
		}

		public delegate int State(int signal);

		private State current_;

		public void transition(State next)
		{
			exit();
			// current_ is set before Boot is sent, so the Boot handler already runs as the current
			// state; transition(null) only exits.
			current_ = next;
			if (current_ != null)
			{
				current_(SignalBoot);
			}
		}

		/// <summary>現在の状態を終了し、状態なしにする</summary>
		public void exit()
		{
			// current_ is cleared before TERM is sent, so calling exit again from the TERM handler
			// does nothing.
			var cur = current_;
			current_ = null;
			if (cur != null)
			{
				cur(SignalTerm);
			}
		}

		public int update()
		{
			return call(SignalUpdate);
		}

		public int call(int signal)
		{
			return (current_ != null) ? current_(signal) : 0;
		}
	}
}
