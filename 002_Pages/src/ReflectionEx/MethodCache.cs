using System;
using System.Reflection;

namespace ReflectionEx
{
	//-----------------------------------------------
	/// <summary>
	/// Delegateを使って、リフレクションをキャッシングして呼び出しオーバーヘッドを減らすためのクラス(引数1&戻り値なし)
	/// </summary>
	/// <typeparam name='A1'>
	/// 引数1
	/// </typeparam>
	public sealed class MethodCache<A1> : IMethodCache1Arg
	{
		private delegate void Method(A1 arg1);
		private Method cache_;


		//------------------------------------------
		public MethodCache(object targetObj, MethodInfo methodInfo)
		{
			// A null method leaves the cache empty; the signal structs build one only so the
			// generic type exists ahead of time.
			if (methodInfo != null) { cache_ = Delegate.CreateDelegate(typeof(Method), targetObj, methodInfo) as Method; }
		}


		//------------------------------------------
		public void invoke(A1 arg1)
		{ cache_.Invoke(arg1); }


		//------------------------------------------
		object IMethodCache1Arg.invoke(object arg1)
		{
			if (arg1.GetType() == typeof(A1))
			{
				cache_.Invoke((A1)arg1);
				return null;
			}
			Diagnostics.Error.stop(string.Empty, null);
			return null;
		}
	}
}
