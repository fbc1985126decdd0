/*
 * Adds Split overloads that take string separators; without options, empty entries are kept, so
 * "a,,b".Split(",") gives "a", "", "b".
 */
using System;

/// <summary>
/// 文字列区切りの拡張
/// </summary>
public static class StringExtensions
{
	public static string[] Split(this string self, string separator)
	{
		return self.Split(new string[] { separator }, StringSplitOptions.None);
	}

	public static string[] Split(this string self, string separator, StringSplitOptions options)
	{
		return self.Split(new string[] { separator }, options);
	}

	public static string[] Split(this string self, params string[] separator)
	{
		return self.Split(separator, StringSplitOptions.None);
	}
}
