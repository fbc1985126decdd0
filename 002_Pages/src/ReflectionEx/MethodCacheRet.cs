using System;
using System.Reflection;

namespace ReflectionEx
{
	//-----------------------------------------------
	/// <summary>
	/// Delegateを使って、リフレクションをキャッシングして呼び出しオーバーヘッドを減らすためのクラス(引数4&戻り値あり)
	/// </summary>
	/// <typeparam name='A1'>
	/// 引数1
	/// </typeparam>
	/// <typeparam name='A2'>
	/// 引数2
	/// </typeparam>
	/// <typeparam name='A3'>
	/// 引数3
	/// </typeparam>
	/// <typeparam name='A4'>
	/// 引数4
	/// </typeparam>
	/// <typeparam name='R'>
	/// 返却値
	/// </typeparam>
	public sealed class MethodCacheRet<A1, A2, A3, A4, R> : IMethodCache4Arg
	{
		/// <summary>
		/// Typed delegate bound once in the constructor, so each call avoids the cost of
		/// MethodInfo.Invoke.
		/// </summary>
		private delegate R Method(A1 arg1, A2 arg2, A3 arg3, A4 arg4);
		private Method cache_;


		//------------------------------------------
		public MethodCacheRet(object targetObj, MethodInfo methodInfo)
		{ cache_ = Delegate.CreateDelegate(typeof(Method), targetObj, methodInfo) as Method; }


		//------------------------------------------
		/// <summary>
		/// メソッドを実行する。キャッシュされていたメソッドが見当たらない場合は、エラー表示の上null返し
		/// </summary>
		/// <param name='arg1'>
		/// 引数1
		/// </param>
		/// <param name='arg2'>
		/// 引数2
		/// </param>
		/// <param name='arg3'>
		/// 引数3
		/// </param>
		/// <param name='arg4'>
		/// 引数4
		/// </param>
		public R invoke(A1 arg1, A2 arg2, A3 arg3, A4 arg4)
		{ return cache_.Invoke(arg1, arg2, arg3, arg4); }


		//------------------------------------------
		/// <summary>
		/// メソッドを実行する。キャッシュされていたメソッドが見当たらない場合は、エラー表示の上null返し
		/// </summary>
		/// <param name='arg1'>
		/// 引数1
		/// </param>
		/// <param name='arg2'>
		/// 引数2
		/// </param>
		/// <param name='arg3'>
		/// 引数3
		/// </param>
		/// <param name='arg4'>
		/// 引数4
		/// </param>
		object IMethodCache4Arg.invoke(object arg1, object arg2, object arg3, object arg4)
		{
			// Exact type match, not assignability: a subclass or interface implementation of
			// A1..A4 falls through to the error path, and a null argument throws on GetType.
			if (arg1.GetType() == typeof(A1)
				&& arg2.GetType() == typeof(A2)
				&& arg3.GetType() == typeof(A3)
				&& arg4.GetType() == typeof(A4))
			{ return cache_.Invoke((A1)arg1, (A2)arg2, (A3)arg3, (A4)arg4); }

			// On mismatch the cached method is not called and the caller gets null instead of an
			// R.
			Diagnostics.Error.stop(string.Empty, null);
			return null;
		}
	}
}
