/*
 * Converts a boxed number of any built-in integer or floating type, a ParameterTable.Value, or a
 * numeric string into one chosen numeric type. Each method reads the runtime type of its argument,
 * unboxes it as that exact type, and then casts or parses it into the target type. The exact type
 * matters because a boxed value can only be unboxed as its own type, so a direct (int)obj on a
 * boxed short would fail. The ten methods share no state and can be called in any order. Any other
 * type is passed by name to Diagnostics.Error.stop, and the method yields 0 if that call returns.
 */
namespace PMath
{
	/// <summary>
	/// 数値型の変換のユーティリティメソッド。
	/// </summary>
	public static class NumericalConvert
	{
		/// <summary>
		/// sbyteに変換します。
		/// </summary>
		public static sbyte ToSByte(object value)
		{
			// A null argument throws here, before any type is tested. The branches below compare
			// exact types, so an enum or any unlisted type falls to the last branch even if it
			// wraps a number.
			System.Type type = value.GetType();
			
			// In an unchecked context, narrowing casts keep only the low 8 bits, so an int 300
			// gives 44 and an int 200 gives -56. Floats and doubles are truncated toward zero, so
			// 3.9 gives 3. A string such as "200" is different: it is out of range and makes
			// sbyte.Parse throw rather than wrap.
			if (type == typeof(sbyte)) return (sbyte)value;
			else if (type == typeof(short)) return (sbyte)((short)value);
			else if (type == typeof(int)) return (sbyte)((int)value);
			else if (type == typeof(long)) return (sbyte)((long)value);
			else if (type == typeof(byte)) return (sbyte)((byte)value);
			else if (type == typeof(ushort)) return (sbyte)((ushort)value);
			else if (type == typeof(uint)) return (sbyte)((uint)value);
			else if (type == typeof(ulong)) return (sbyte)((ulong)value);
			else if (type == typeof(float)) return (sbyte)((float)value);
			else if (type == typeof(double)) return (sbyte)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (sbyte)((int)((ParameterTable.Value)value));
			else if (type == typeof(string)) return sbyte.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			// Reached only when Error.stop returns control, so the caller sees 0 for an
			// unsupported type.
			return 0;
		}

		/// <summary>
		/// shortに変換します。
		/// </summary>
		public static short ToInt16(object value)
		{
			System.Type type = value.GetType();
			
			// sbyte and byte widen without loss. Wider integers keep their low 16 bits, so an int
			// 70000 becomes 4464.
			if (type == typeof(sbyte)) return (sbyte)value;
			else if (type == typeof(short)) return (short)value;
			else if (type == typeof(int)) return (short)((int)value);
			else if (type == typeof(long)) return (short)((long)value);
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (short)((ushort)value);
			else if (type == typeof(uint)) return (short)((uint)value);
			else if (type == typeof(ulong)) return (short)((ulong)value);
			else if (type == typeof(float)) return (short)((float)value);
			else if (type == typeof(double)) return (short)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (short)((int)((ParameterTable.Value)value));
			else if (type == typeof(string)) return short.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// intに変換します。
		/// </summary>
		public static int ToInt32(object value)
		{
			System.Type type = value.GetType();
			
			// A uint above int.MaxValue wraps to a negative value, so 3000000000 gives
			// -1294967296, and a ulong keeps only its low 32 bits. ToSByte, ToInt16, ToByte and
			// ToUInt16 also send ParameterTable.Value through this int conversion before narrowing
			// it.
			if (type == typeof(sbyte)) return (sbyte)value;
			else if (type == typeof(short)) return (short)value;
			else if (type == typeof(int)) return (int)value;
			else if (type == typeof(long)) return (int)((long)value);
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (int)((uint)value);
			else if (type == typeof(ulong)) return (int)((ulong)value);
			else if (type == typeof(float)) return (int)((float)value);
			else if (type == typeof(double)) return (int)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (int)((ParameterTable.Value)value);
			else if (type == typeof(string)) return int.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			// Same fallback as the other methods, so a caller cannot tell an unsupported type
			// apart from a real zero.
			return 0;		
		}

		/// <summary>
		/// longに変換します。
		/// </summary>
		public static long ToInt64(object value)
		{
			System.Type type = value.GetType();
			
			// Every type up to uint fits in long without loss. Only a ulong above long.MaxValue
			// wraps, so ulong.MaxValue gives -1.
			if (type == typeof(sbyte)) return (sbyte)value;
			else if (type == typeof(short)) return (short)value;
			else if (type == typeof(int)) return (int)value;
			else if (type == typeof(long)) return (long)value;
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (uint)value;
			else if (type == typeof(ulong)) return (long)((ulong)value);
			else if (type == typeof(float)) return (long)((float)value);
			else if (type == typeof(double)) return (long)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (long)((ParameterTable.Value)value);
			else if (type == typeof(string)) return long.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// byteに変換します。
		/// </summary>
		public static byte ToByte(object value)
		{
			System.Type type = value.GetType();
			
			// Negative inputs wrap to large values, so sbyte -1 gives 255. An int 256 gives 0
			// because only the low 8 bits remain.
			if (type == typeof(sbyte)) return (byte)((sbyte)value);
			else if (type == typeof(short)) return (byte)((short)value);
			else if (type == typeof(int)) return (byte)((int)value);
			else if (type == typeof(long)) return (byte)((long)value);
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (byte)((ushort)value);
			else if (type == typeof(uint)) return (byte)((uint)value);
			else if (type == typeof(ulong)) return (byte)((ulong)value);
			else if (type == typeof(float)) return (byte)((float)value);
			else if (type == typeof(double)) return (byte)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (byte)((int)((ParameterTable.Value)value));
			else if (type == typeof(string)) return byte.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// ushortに変換します。
		/// </summary>
		public static ushort ToUInt16(object value)
		{
			System.Type type = value.GetType();
			
			// A short -1 becomes 65535, while byte and ushort pass through unchanged.
			if (type == typeof(sbyte)) return (ushort)((sbyte)value);
			else if (type == typeof(short)) return (ushort)((short)value);
			else if (type == typeof(int)) return (ushort)((int)value);
			else if (type == typeof(long)) return (ushort)((long)value);
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (ushort)((uint)value);
			else if (type == typeof(ulong)) return (ushort)((ulong)value);
			else if (type == typeof(float)) return (ushort)((float)value);
			else if (type == typeof(double)) return (ushort)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (ushort)((int)((ParameterTable.Value)value));
			else if (type == typeof(string)) return ushort.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// uintに変換します。
		/// </summary>
		public static uint ToUInt32(object value)
		{
			System.Type type = value.GetType();
			
			// Negative signed inputs wrap modulo 2^32, so sbyte -1 gives 4294967295. Unlike the
			// narrower methods, ParameterTable.Value is converted through long here, not int.
			if (type == typeof(sbyte)) return (uint)((sbyte)value);
			else if (type == typeof(short)) return (uint)((short)value);
			else if (type == typeof(int)) return (uint)((int)value);
			else if (type == typeof(long)) return (uint)((long)value);
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (uint)value;
			else if (type == typeof(ulong)) return (uint)((ulong)value);
			else if (type == typeof(float)) return (uint)((float)value);
			else if (type == typeof(double)) return (uint)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (uint)((long)((ParameterTable.Value)value));
			else if (type == typeof(string)) return uint.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// ulongに変換します。
		/// </summary>
		public static ulong ToUInt64(object value)
		{
			System.Type type = value.GetType();
			
			// Signed inputs are sign-extended and then reinterpreted, so int -1 gives
			// 18446744073709551615. ParameterTable.Value goes through long before this
			// reinterpretation.
			if (type == typeof(sbyte)) return (ulong)((sbyte)value);
			else if (type == typeof(short)) return (ulong)((short)value);
			else if (type == typeof(int)) return (ulong)((int)value);
			else if (type == typeof(long)) return (ulong)((long)value);
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (uint)value;
			else if (type == typeof(ulong)) return (ulong)value;
			else if (type == typeof(float)) return (ulong)((float)value);
			else if (type == typeof(double)) return (ulong)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (ulong)((long)((ParameterTable.Value)value));
			else if (type == typeof(string)) return ulong.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// floatに変換します。
		/// </summary>
		public static float ToSingle(object value)
		{
			System.Type type = value.GetType();
			
			// Every integer converts implicitly but loses precision above 2^24, so int 16777217
			// becomes 16777216. A double is rounded to the nearest float, and float.Parse reads
			// the string with the current culture's number format.
			if (type == typeof(sbyte)) return (sbyte)value;
			else if (type == typeof(short)) return (short)value;
			else if (type == typeof(int)) return (int)value;
			else if (type == typeof(long)) return (long)value;
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (uint)value;
			else if (type == typeof(ulong)) return (ulong)value;
			else if (type == typeof(float)) return (float)value;
			else if (type == typeof(double)) return (float)((double)value);
			else if (type == typeof(ParameterTable.Value)) return (float)((ParameterTable.Value)value);
			else if (type == typeof(string)) return float.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			return 0;
		}

		/// <summary>
		/// doubleに変換します。
		/// </summary>
		public static double ToDouble(object value)
		{
			System.Type type = value.GetType();
			
			// Integers convert exactly up to 2^53, while larger long and ulong values are rounded.
			// double.Parse uses the current culture, so a string such as "1.5" may fail or read
			// differently on a machine whose decimal separator is a comma.
			if (type == typeof(sbyte)) return (sbyte)value;
			else if (type == typeof(short)) return (short)value;
			else if (type == typeof(int)) return (int)value;
			else if (type == typeof(long)) return (long)value;
			else if (type == typeof(byte)) return (byte)value;
			else if (type == typeof(ushort)) return (ushort)value;
			else if (type == typeof(uint)) return (uint)value;
			else if (type == typeof(ulong)) return (ulong)value;
			else if (type == typeof(float)) return (float)value;
			else if (type == typeof(double)) return (double)value;
			else if (type == typeof(ParameterTable.Value)) return (double)((ParameterTable.Value)value);
			else if (type == typeof(string)) return double.Parse((string)value);
			else Diagnostics.Error.stop("type is " + type);
			// Reached only if Error.stop returns, so the caller receives 0.0.
			return 0;
		}
	}
}
