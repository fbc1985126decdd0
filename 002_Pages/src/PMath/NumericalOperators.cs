using System;
using UnityEngine;

namespace PMath
{
	/// <summary>
	/// 数値用演算子インターフェイス。
	/// </summary>
	/// <typeparam name="T">演算対象クラスの型またはインターフェイス</typeparam>
	/// <remarks>
	/// 静的コンストラクタでシングルトン変数設定。
	/// これで、int型ならNumericalOperators&lt;int&gt;.Instance.Addで数値加算が行える。
	/// </remarks>
	public abstract class NumericalOperators<T>
	{
		/// <summary>
		/// int型からの変換処理ラムダ式。
		/// </summary>
		public abstract Func<int, T> CreateFromInt { get; }
		
		/// <summary>
		/// float型からの変換処理ラムダ式。
		/// </summary>
		public abstract Func<float, T> CreateFromFloat { get; }
		
		/// <summary>
		/// double型からの変換処理ラムダ式。
		/// </summary>
		public abstract Func<double, T> CreateFromDouble { get; }
		
		/// <summary>
		/// 値の符号を反転させる。
		/// </summary>
		public abstract Func<T, T> SwitchSign { get; }
				
		/// <summary>
		/// 加算処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Add { get; }
		
		/// <summary>
		/// 減算処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Minus { get; }
		
		/// <summary>
		/// 乗算処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Mult { get; }
		
		/// <summary>
		/// int型との乗算処理ラムダ式。	
		/// </summary>
		public abstract Func<T, int, T> MultInt { get; }
		
		/// <summary>
		/// float型との乗算処理ラムダ式。
		/// </summary>
		public abstract Func<T, float, T> MultFloat { get; }
		
		/// <summary>
		/// double型との乗算処理ラムダ式。
		/// </summary>
		public abstract Func<T, double, T> MultDouble { get; }

		/// <summary>
		/// 除算処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Div { get; }
		
		/// <summary>
		/// int型との除算処理ラムダ式。
		/// </summary>
		public abstract Func<T, int, T> DivInt { get; }
		
		/// <summary>
		/// float型との除算処理ラムダ式。
		/// </summary>
		public abstract Func<T, float, T> DivFloat { get; }
		
		/// <summary>
		/// double型との除算処理ラムダ式。
		/// </summary>
		public abstract Func<T, double, T> DivDouble { get; }

		/// <summary>
		/// 剰余処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Mod { get; }
		
		/// <summary>
		/// int型との剰余処理ラムダ式。
		/// </summary>
		public abstract Func<T, int, T> ModInt { get; }

		/// <summary>
		/// float型との剰余処理ラムダ式。
		/// </summary>
		public abstract Func<T, float, T> ModFloat { get; }
		
		/// <summary>
		/// double型との剰余処理ラムダ式。
		/// </summary>
		public abstract Func<T, double, T> ModDouble { get; }
		
		/// <summary>
		/// 最大値処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Max { get; }
		
		/// <summary>
		/// 最小値処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, T> Min { get; }
		
		/// <summary>
		/// 絶対値処理ラムダ式。
		/// </summary>
		public abstract Func<T, T> Abs { get; }
		
		/// <summary>
		/// 平方根処理ラムダ式。
		/// </summary>
		public abstract Func<T, T> Sqrt { get; }
		
		/// <summary>
		/// 大小比較処理ラムダ式。
		/// </summary>
		public abstract Func<T, T, int> CompareTo { get; }
		
		/// <summary>
		/// シングルトンインスタンス。
		/// </summary>
		public static NumericalOperators<T> Instance { get; private set; }
		
		/// <summary>
		/// シングルトン初期化処理。
		/// </summary>
		static NumericalOperators() 
		{
			// This runs once per closed T, on first access to any static member, so each T gets
			// exactly one shared instance.
			Type type = typeof(T);
			// The double cast through object is needed because the compiler cannot prove that
			// NumericalOperatorsInt is a NumericalOperators<T> for an open T. Supporting a new
			// type means adding both an operator class and a branch here.
			if(type == typeof(int)) Instance = (NumericalOperators<T>)(object)NumericalOperatorsInt.Instance;
			else if(type == typeof(long)) Instance = (NumericalOperators<T>)(object)NumericalOperatorsLong.Instance;
			else if(type == typeof(float)) Instance = (NumericalOperators<T>)(object)NumericalOperatorsFloat.Instance;
			else if(type == typeof(double)) Instance = (NumericalOperators<T>)(object)NumericalOperatorsDouble.Instance;
			else if(type == typeof(Vector2)) Instance = (NumericalOperators<T>)(object)NumericalOperatorsVector2.Instance;
			else if(type == typeof(Vector3)) Instance = (NumericalOperators<T>)(object)NumericalOperatorsVector3.Instance;
			else throw new System.SystemException("定義されていない型です。定義を追加してください。");
		}
	}
}
