using System;
using System.Collections.Generic;

/// <summary>
/// Grade-up lines looked up by (gradeup type, rarity); subclasses build one line a table row in
/// their constructor through setup.
/// </summary>
public abstract class GradeupTableAccessorBase<T> where T : GradeupTableAccessorBase<T>.LineBase
{
	public class LineBase
	{
		public readonly uint gradeupType;
		public readonly int rarity;

		public LineBase(uint gradeupType, int rarity)
		{
			this.gradeupType = gradeupType;
			this.rarity = rarity;
		}
	}

	readonly Dictionary<ulong, T> lines_ = new Dictionary<ulong, T>();
	bool reportMissing_;

	protected GradeupTableAccessorBase(string tableName)
	{
		TableName = tableName;
	}

	public string TableName { get; private set; }

	/// <summary>
	/// With reportMissing, get of a pair that no row has reports an error before returning null.
	/// </summary>
	protected void setup(uint[] hashKeys, Func<uint, T> makeLine, bool reportMissing)
	{
		lines_.Clear();
		reportMissing_ = reportMissing;
		foreach (var id in hashKeys)
		{
			var line = makeLine(id);
			lines_[makeKey(line.gradeupType, line.rarity)] = line;
		}
	}

	public T get(uint gradeupType, int rarity)
	{
		T line;
		if (lines_.TryGetValue(makeKey(gradeupType, rarity), out line))
		{
			return line;
		}
		if (reportMissing_)
		{
			UnityEngine.Debug.LogError("gradeup line not found: " + gradeupType + "/" + rarity);
		}
		return null;
	}

	static ulong makeKey(uint gradeupType, int rarity)
	{
		return ((ulong)gradeupType << 32) | (uint)rarity;
	}
}
