using System;
using System.Collections.Generic;
using System.Reflection;
using ReflectionEx;

namespace StateMachineBase.SimpleHFSM
{
	/// <summary>
	/// A machine whose current state may itself hold a current state. processEvent goes to the
	/// innermost current state and up until a state handles it; invProcessEvent and tick go to
	/// every current state from the outside in. Handlers are the states' own
	/// "processEvent(T e)" methods, found by reflection and cached.
	/// </summary>
	public abstract class CoreMachineBase : ICoreMachineBase
	{
		private static readonly Dictionary<KeyValuePair<Type, Type>, MethodInfo> handlerInfos_g = new Dictionary<KeyValuePair<Type, Type>, MethodInfo>();
		private readonly Dictionary<Type, object> handlers_ = new Dictionary<Type, object>();

		private IState currentState_;

		protected CoreMachineBase(CoreMachineBase parent)
		{
			ParentMachine = parent;
		}

		/// <summary>The innermost current state (null when none)</summary>
		public IState CurrentState
		{
			get
			{
				var chain = currentChain();
				return (chain.Count > 1) ? (IState)chain[chain.Count - 1] : null;
			}
		}

		internal CoreMachineBase ParentMachine { get; private set; }

		public void tick(float deltaT = 0f)
		{
			invProcessEvent(new SignalTick(deltaT));
		}

		public void processEvent<T>(T e) where T : Signal
		{
			var chain = currentChain();
			for (var i = chain.Count - 1; 0 <= i; --i)
			{
				if (chain[i].handle(e)) return;
			}
		}

		public void invProcessEvent<T>(T e) where T : Signal
		{
			foreach (var m in currentChain()) m.handle(e);
		}

		/// <summary>
		/// Makes nextState current under its own parent, and that parent current under its
		/// parent, and so on; states left are sent SignalExit (innermost first), states entered
		/// SignalEnter (outermost first).
		/// </summary>
		public void transition(IState nextState)
		{
			var next = (CoreMachineBase)nextState;
			var parent = next.ParentMachine;
			if (parent.ParentMachine != null && parent.ParentMachine.currentState_ != parent)
			{
				parent.ParentMachine.transition((IState)parent);
			}
			if (parent.currentState_ == nextState) return;
			if (parent.currentState_ != null) ((CoreMachineBase)parent.currentState_).exit();
			parent.currentState_ = nextState;
			next.handle(new SignalEnter());
		}

		private void exit()
		{
			if (currentState_ != null)
			{
				((CoreMachineBase)currentState_).exit();
				currentState_ = null;
			}
			handle(new SignalExit());
		}

		// This machine, then its current state, then that state's current state, and so on.
		private List<CoreMachineBase> currentChain()
		{
			var chain = new List<CoreMachineBase>();
			for (CoreMachineBase m = this; m != null; m = (CoreMachineBase)m.currentState_) chain.Add(m);
			return chain;
		}

		private bool handle<T>(T e) where T : Signal
		{
			object cache;
			if (!handlers_.TryGetValue(typeof(T), out cache))
			{
				var info = findHandler(GetType(), typeof(T));
				cache = (info != null) ? new MethodCache<T>(this, info) : null;
				handlers_.Add(typeof(T), cache);
			}
			if (cache == null) return false;
			((MethodCache<T>)cache).invoke(e);
			return true;
		}

		private static MethodInfo findHandler(Type type, Type signalType)
		{
			var key = new KeyValuePair<Type, Type>(type, signalType);
			MethodInfo ret;
			lock (handlerInfos_g)
			{
				if (handlerInfos_g.TryGetValue(key, out ret)) return ret;
				// Private handlers of base classes are found too, nearest class first.
				for (var t = type; t != null && ret == null; t = t.BaseType)
				{
					ret = t.GetMethod("processEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { signalType }, null);
				}
				handlerInfos_g.Add(key, ret);
			}
			return ret;
		}
	}
}
