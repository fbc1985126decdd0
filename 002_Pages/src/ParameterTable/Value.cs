/*
 * Wraps one raw unpacked value and converts it on request. get<T> returns default for null;
 * otherwise it casts what convert gives back. convert returns the raw object when it already fits
 * the type, sends numeric targets through NumericalConvert and uses ToString for strings. Any
 * other type also gets the raw object unchanged, so a mismatched non-numeric type reaches the cast
 * in get<T> as it is.
 */
using System;
using PMath;

namespace ParameterTable
{
	/// <summary>
	/// One element of a table Array as it was unpacked; get&lt;T&gt; and the casts convert it to the
	/// type the getter declares.
	/// </summary>
	public struct Value
	{
		readonly object raw_;

		public Value(object raw)
		{
			raw_ = raw;
		}

		public object Raw { get { return raw_; } }

		public T get<T>()
		{
			if (raw_ == null)
			{
				return default(T);
			}
			return (T)convert(typeof(T));
		}

		internal object convert(Type type)
		{
			if (raw_ == null || type.IsInstanceOfType(raw_))
			{
				return raw_;
			}
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.SByte: return NumericalConvert.ToSByte(raw_);
				case TypeCode.Int16: return NumericalConvert.ToInt16(raw_);
				case TypeCode.Int32: return NumericalConvert.ToInt32(raw_);
				case TypeCode.Int64: return NumericalConvert.ToInt64(raw_);
				case TypeCode.Byte: return NumericalConvert.ToByte(raw_);
				case TypeCode.UInt16: return NumericalConvert.ToUInt16(raw_);
				case TypeCode.UInt32: return NumericalConvert.ToUInt32(raw_);
				case TypeCode.UInt64: return NumericalConvert.ToUInt64(raw_);
				case TypeCode.Single: return NumericalConvert.ToSingle(raw_);
				case TypeCode.Double: return NumericalConvert.ToDouble(raw_);
				case TypeCode.String: return raw_.ToString();
			}
			return raw_;
		}

		/// <summary>
		/// Unlike get&lt;T&gt;, these operators hand the raw value, null included, straight to
		/// NumericalConvert.
		/// </summary>
		public static explicit operator int(Value v) { return NumericalConvert.ToInt32(v.raw_); }
		public static explicit operator long(Value v) { return NumericalConvert.ToInt64(v.raw_); }
		public static explicit operator float(Value v) { return NumericalConvert.ToSingle(v.raw_); }
		public static explicit operator double(Value v) { return NumericalConvert.ToDouble(v.raw_); }

		public override string ToString()
		{
			return raw_ == null ? string.Empty : raw_.ToString();
		}
	}
}
