/*
 * Adapts a pair of delegates to IEqualityComparer<T>, so that collections such as Dictionary or
 * HashSet use custom equality and hashing.
 */
using System;
using System.Collections.Generic;

namespace Container
{
	// Dictionaryのキーにビット演算を施した数字や文字列を使用するとキーの一意性が保たれているのにキーの重複エラーが発生する場合があるので
	// そのような場合の重複を避けるためにラムダ式を使って自由な比較方法のComparerを作成するクラス
	public class LambdaComparer<T> : IEqualityComparer<T>
	{
		readonly Func<T, T, bool> lambdaComparer_;
		readonly Func<T, int> lambdaHash_;
 
		/// <summary>
		/// Without a hash delegate every key hashes to 0, so all keys share one bucket and each
		/// lookup compares through the equality delegate one key at a time.
		/// </summary>
		public LambdaComparer(Func<T, T, bool> lambdaComparer):
			this(lambdaComparer, o => 0)
		{
		}
 
		public LambdaComparer(Func<T, T, bool> lambdaComparer, Func<T, int> lambdaHash)
		{
			// Null delegates are rejected here, so Equals and GetHashCode never call a null.
			if(lambdaComparer == null)
				throw new ArgumentNullException("lambdaComparer");
			if(lambdaHash == null)
				throw new ArgumentNullException("lambdaHash");
 
			lambdaComparer_ = lambdaComparer;
			lambdaHash_ = lambdaHash;
		}
 
		/// <summary>
		/// Implemented explicitly, so these members are reachable only through
		/// IEqualityComparer&lt;T&gt;.
		/// </summary>
		bool IEqualityComparer<T>.Equals(T x, T y)
		{
			return lambdaComparer_(x, y);
		}
 
		int IEqualityComparer<T>.GetHashCode(T obj)
		{
			return lambdaHash_(obj);
		}
	}
}
