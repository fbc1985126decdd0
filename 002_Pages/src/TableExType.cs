using System;

/// <summary>
/// Column types of the tables beyond the plain JSON ones: dates are stored as strings of the table's
/// time zone and read as Timer.Statics reads table time.
/// </summary>
public static class TableExType
{
	public static bool isParse(string str)
	{
		DateTime time;
		return !string.IsNullOrEmpty(str) && DateTime.TryParse(str, out time);
	}

	public static DateTimeOffset stringToDateTime(string str)
	{
		return Timer.Statics.jpTimeStr2JPTime(str);
	}
}
