/*
 * Routes a script's native function calls, by name and argument count, to the first registered
 * binder that returns a proxy for them. Binders are searched in the dictionary's enumeration
 * order, so if two binders handle the same name and count, the registration name does not decide
 * which one wins. call copies the arguments and runs the proxy, then either hands the result to
 * ret at once or returns a coroutine through running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FunctionUtil
{
	/// <summary>
	/// 名前を付けた FunctionBinder の束。スクリプトのネイティブ関数呼び出しを、最初に見つかった binder へ渡す
	/// </summary>
	public class FunctionCallMediator
	{
		Dictionary<string, FunctionBinder> binders_ = new Dictionary<string, FunctionBinder>();

		/// <summary>
		/// 同じ名前は差し替え
		/// </summary>
		public void add(string binderName, FunctionBinder binder)
		{
			binders_[binderName] = binder;
		}

		public void remove(string binderName)
		{
			binders_.Remove(binderName);
		}

		public void clear()
		{
			binders_.Clear();
		}

		/// <summary>
		/// Returns null when no binder has a proxy for this name and count; isExist and call both
		/// rely on that.
		/// </summary>
		FunctionBinder.Proxy find(string funcName, int argc)
		{
			foreach (var binder in binders_.Values) {
				var proxy = binder.getProxy(funcName, argc);
				if (null != proxy) {
					return proxy;
				}
			}
			return null;
		}

		/// <summary>
		/// Int, float and string values are copied by value; any other type gets a new ScrArg that
		/// shares the same Obj reference.
		/// </summary>
		static ScrArg copy(ScrArg arg)
		{
			switch (arg.ArgType) {
			case ScrArg.Type.TypeInt:	return new ScrArg() { I64 = arg.I64 };
			case ScrArg.Type.TypeFloat:	return new ScrArg() { Dbl = arg.Dbl };
			case ScrArg.Type.TypeStr:	return new ScrArg() { Str = arg.Str };
			}
			return new ScrArg() { Obj = arg.Obj };
		}

		public bool isExist(string funcName, int argc)
		{
			return null != find(funcName, argc);
		}

		/// <summary>
		/// すぐ終わる関数は ret に戻り値（void は null）を渡す。コルーチン版は running に入れ、呼び手がそれを回し終えてから戻り値を書く
		/// </summary>
		public void call(string funcName, ScrArg[] argv, int argc, ref IEnumerator running, Action<ScrArg> ret)
		{
			var proxy = find(funcName, argc);
			if (null == proxy) {
				throw new NotImplementedException("'" + funcName + "' is not bound.");
			}
			// インタプリタは引数の ScrArg を使い回すので、関数が持ち続けてもよいよう写しを渡す
			var args = new ScrArg[argc];
			for (int i = 0; i < argc; ++i) {
				args[i] = copy(argv[i]);
			}
			IEnumerator coroutine = null;
			ScrArg result = proxy.call(args, ref coroutine);
			// When the proxy starts a coroutine, ret is not called here and result is discarded.
			if (null != coroutine) {
				running = coroutine;
				return;
			}
			ret(result);
		}
	}
}
