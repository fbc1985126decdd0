/*
 * Holds one value of a script call in the slot for its type and converts it on read. Each setter
 * stores its value and sets ArgType, and each getter converts from whichever type was stored last.
 * The ret overloads and toScrArg wrap native results this way.
 */
using System;

/// <summary>
/// スクリプトとネイティブ関数の間でやり取りする引数・戻り値。
/// 整数 / 浮動小数 / 文字列 / オブジェクトのいずれかを持ち、読み出し側の型に変換して返す
/// </summary>
public class ScrArg
{
	public enum Type
	{
		TypeInt,
		TypeFloat,
		TypeStr,
		TypeObj,
	}

	long	i64_;
	double	dbl_;
	string	str_	= string.Empty;
	object	obj_;

	/// <summary>
	/// A new ScrArg is TypeInt holding 0, because TypeInt is the first enum value.
	/// </summary>
	public Type ArgType { get; private set; }

	public long I64
	{
		get
		{
			switch (ArgType)
			{
				case Type.TypeFloat:	return (long)dbl_;
				// A string that is not a whole number goes through Dbl and is truncated: "2.7"
				// gives 2 and "abc" gives 0.
				case Type.TypeStr:		{ long v; return long.TryParse(str_, out v) ? v : (long)Dbl; }
				case Type.TypeObj:		return 0L;
			}
			return i64_;
		}
		set { i64_ = value; ArgType = Type.TypeInt; }
	}

	public double Dbl
	{
		get
		{
			switch (ArgType)
			{
				case Type.TypeInt:		return i64_;
				case Type.TypeStr:		{ double v; return double.TryParse(str_, out v) ? v : 0.0; }
				case Type.TypeObj:		return 0.0;
			}
			return dbl_;
		}
		set { dbl_ = value; ArgType = Type.TypeFloat; }
	}

	public string Str
	{
		get
		{
			switch (ArgType)
			{
				case Type.TypeInt:		return i64_.ToString();
				case Type.TypeFloat:	return dbl_.ToString();
				case Type.TypeObj:		return (null == obj_) ? string.Empty : obj_.ToString();
			}
			return str_;
		}
		set { str_ = value ?? string.Empty; ArgType = Type.TypeStr; }
	}

	public object Obj
	{
		get
		{
			switch (ArgType)
			{
				case Type.TypeInt:		return i64_;
				case Type.TypeFloat:	return dbl_;
				case Type.TypeStr:		return str_;
			}
			return obj_;
		}
		set { obj_ = value; ArgType = Type.TypeObj; }
	}

	public int		I32		{ get { return (int)I64; } }
	public uint		UI32	{ get { return (uint)I64; } }
	public float	F		{ get { return (float)Dbl; } }

	/// <summary>
	/// 0 以外の数値、"true" / 数値 0 以外の文字列、null 以外のオブジェクトが真
	/// </summary>
	public bool Bool
	{
		get
		{
			switch (ArgType)
			{
				// For example, "true" gives true, "0" gives false, "1.5" gives true through Dbl,
				// and "abc" gives false because Dbl reads it as 0.
				case Type.TypeStr:		{ bool b; return bool.TryParse(str_, out b) ? b : (0.0 != Dbl); }
				case Type.TypeObj:		return null != obj_;
			}
			return 0.0 != Dbl;
		}
	}

	public static implicit operator long(ScrArg arg)	{ return arg.I64; }
	public static implicit operator double(ScrArg arg)	{ return arg.Dbl; }
	public static implicit operator string(ScrArg arg)	{ return arg.Str; }

	public static ScrArg ret(long value)	{ return new ScrArg() { I64 = value }; }
	public static ScrArg ret(bool value)	{ return new ScrArg() { I64 = value ? 1L : 0L }; }
	public static ScrArg ret(double value)	{ return new ScrArg() { Dbl = value }; }
	public static ScrArg ret(string value)	{ return new ScrArg() { Str = value }; }
	public static ScrArg ret(object value)	{ return toScrArg(value); }

	/// <summary>
	/// コルーチンなどが返した値を ScrArg にする（ScrArg はそのまま、数値・文字列はその型、他はオブジェクト）
	/// </summary>
	public static ScrArg toScrArg(object value)
	{
		if (value is ScrArg)	{ return (ScrArg)value; }
		// The tests run in order. An existing ScrArg is returned as the same object, and bool is
		// caught before the numeric checks, so it becomes 1 or 0.
		if (value is bool)		{ return ret((bool)value); }
		if (value is string)	{ return ret((string)value); }
		if (value is float || value is double || value is decimal)	{ return ret(Convert.ToDouble(value)); }
		if (value is int || value is long || value is uint || value is short || value is ushort || value is byte || value is sbyte || value is ulong || value is Enum)
		{
			// Enums become their numeric value. A ulong above long.MaxValue makes Convert.ToInt64
			// throw OverflowException.
			return ret(Convert.ToInt64(value));
		}
		return new ScrArg() { Obj = value };
	}
}
