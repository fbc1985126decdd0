using System;
using System.Reflection;

namespace ReflectionEx
{
	//-----------------------------------------------
	/// <summary>
	/// リフレクションのヘルパー
	/// </summary>
	public static class ReflectionEx
	{
		//------------------------------------------
		/// <summary>
		/// targetObj に束縛した methodInfo の Delegate を作る（private なメソッドも呼べる）
		/// </summary>
		public static T getDelegate<T>(object targetObj, MethodInfo methodInfo) where T : class
		{
			return Delegate.CreateDelegate(typeof(T), targetObj, methodInfo) as T;
		}
	}
}
