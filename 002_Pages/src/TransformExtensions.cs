/*
 * Counts every descendant recursively: a root with two children, one of which has three children,
 * gives 2 + 3 = 5.
 */
using UnityEngine;

/// <summary>
/// Transform の拡張。
/// </summary>
public static class TransformExtensions
{
	/// <summary>子孫（子の子も含む）の数</summary>
	public static int getChildrenCount(this Transform transform)
	{
		var count = transform.childCount;
		for (var i = 0; i < transform.childCount; ++i)
		{
			count += transform.GetChild(i).getChildrenCount();
		}
		return count;
	}
}
