/*
 * Setter helpers that write a field only when the new value differs, and tell the caller whether
 * it changed.
 */
using System.Collections.Generic;

namespace Core
{
	/// <summary>
	/// プロパティの setter 用: 値が変わった時だけ書き換えて true を返す（呼び出し側はその時だけ Dirty にする）
	/// </summary>
	public static class SetPropertyUtility
	{
		public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
		{
			if (EqualityComparer<T>.Default.Equals(currentValue, newValue)) return false;

			currentValue = newValue;
			return true;
		}

		public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
		{
			// Uses the current object's Equals, so an equal but distinct instance is not stored.
			if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue))) return false;

			currentValue = newValue;
			return true;
		}
	}
}
