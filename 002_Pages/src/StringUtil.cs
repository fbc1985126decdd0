/*
 * Static string helpers for display text: full-width digit conversion, signed number text, color
 * text, removal of line breaks and of a trailing separator, and an escape-code test. Each method
 * works only on its arguments and keeps no state.
 */
using UnityEngine;

using System.Text;
using System;


public static class StringUtil
{
	[Obsolete("string.IsNullOrEmptyを使用する事")]
	public static bool isEmpty(string v)
	{
		return string.IsNullOrEmpty(v);
	}

	[Obsolete("string.IsNullOrEmptyを使用する事")]
	public static bool isNotEmpty(string v)
	{
		return !string.IsNullOrEmpty(v);
	}

	/// <summary> 数字を全角文字列に変換する. default = 0 全角指定桁数. 0なら0パディングしない </summary>
	public static string toZenkakuNumber(int number, int digit = 0)
	{
		// A digit of 0 uses N0, which adds the current culture's group separators (12345 gives
		// "12,345" under a comma culture, then "１２，３４５"). Otherwise D pads with zeros, so 42 with
		// digit 4 gives "0042" and then "００４２".
		string format = null;
		if (digit == 0)
		{
			format = "N0";
		}
		else
		{
			format = "D" + digit;
		}
		return toZenkakuNumber(number.ToString(format));
	}
	public static string toZenkakuNumber(string str)
	{
		char[] chs = str.ToCharArray();
		for (int i = 0; i < chs.Length; i++)
		{
			// Characters with no full-width mapping, such as a minus sign or a period, are kept as
			// they are.
			chs[i] = getZenkakurChar(chs[i]);
		}

		return new string(chs);
	}

	private static char getZenkakurChar(char ch)
	{
		switch (ch)
		{
			// 数字全角化
			case '0': return '０';
			case '1': return '１';
			case '2': return '２';
			case '3': return '３';
			case '4': return '４';
			case '5': return '５';
			case '6': return '６';
			case '7': return '７';
			case '8': return '８';
			case '9': return '９';
			// カンマ全角化
			case ',': return '，';
		}

		return ch;
	}

	public static string getColorTag(Color color)
	{
		// Builds text like "RGBA(1,0,0,1)" for Color(1,0,0,1); each float is appended using the
		// current culture's number format.
		var builder = new StringBuilder("RGBA(");
		builder.Append(color.r);
		builder.Append(",");
		builder.Append(color.g);
		builder.Append(",");
		builder.Append(color.b);
		builder.Append(",");
		builder.Append(color.a);
		builder.Append(")");
		return builder.ToString();
	}

	public static string getPlusMinusNumber(int number)
	{
		return getPlusMinusNumber(number, "N0");
	}
	public static string getPlusMinusNumber(int number, string numberFormat)
	{
		// Zero counts as positive and gets a plus, so 0 gives "+0"; -3 keeps the sign from
		// ToString and gives "-3".
		if (0 <= number)
		{
			return "+" + number.ToString(numberFormat);
		}
		return number.ToString(numberFormat);
	}

	public static string removeLineBreak(string str)
	{
		// Removes every CR and LF, wherever they occur, so "a\r\nb" becomes "ab".
		return str.Replace("\r", string.Empty).Replace("\n", string.Empty);
	}

	/// <summary> エスケープ文字コードかのチェック </summary>
	public static bool isEscape(int code)
	{
		// The char cases compare as their int codes; only code 0 and these seven control
		// characters return true, and any other code, such as 27, returns false.
		switch (code)
		{
			// \0     // 空文字(NULL)       → ¥0
			case 0:
			// \a     // ベル(呼出し符号)   → ¥a
			case '\a':
			// \b     // バックスペース     → ¥b
			case '\b':
			// \f     // 改ページ           → ¥f
			case '\f':
			// \n     // 改行(LF)           → ¥n
			case '\n':
			// \r     // キャリッジリターン → ¥r
			case '\r':
			// \t     // 水平タブ           → ¥t 
			case '\t':
			// \v     // 垂直タブ           → ¥v  
			case '\v':
				return true;
		}

		return false;
	}

	/// <summary> SplitのOverflow文字を取り除く </summary>
	public static void removeOverflowSplitCode(StringBuilder sb, char splitCode)
	{
		// 余分なSplit文字を取り除く処理.
		var last = sb.Length - 1;
		// Removes at most one trailing split character: "a,b," becomes "a,b" and "a,," becomes
		// "a,". An empty builder is left unchanged.
		if (last < 0)
		{
			return;
		}
		if (sb[last] != splitCode)
		{
			return;
		}

		sb.Remove(last, 1);
	}
}
