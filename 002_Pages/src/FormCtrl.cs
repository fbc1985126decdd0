using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A formation of enemies (a wave group on a spline): its members, and how many of them may shoot
/// at a time (the wave data's shot approve count; 0 lets all shoot).
/// </summary>
public sealed class FormCtrl : MonoBehaviour
{
	public readonly List<UnitBase> childUnits = new List<UnitBase>();

	/// <summary>Chain parts of one enemy shoot with it and take no place of their own.</summary>
	private readonly List<UnitBase> chainParts_ = new List<UnitBase>();

	public int shotApproveNumber = 0;

	public void add(UnitBase unit, bool isChainPart = false)
	{
		if (null == unit) {
			return;
		}
		var list = isChainPart ? chainParts_ : childUnits;
		if (!list.Contains(unit)) {
			list.Add(unit);
		}
	}

	public void remove(UnitBase unit)
	{
		childUnits.Remove(unit);
		chainParts_.Remove(unit);
	}

	/// <summary>Whether unit is among the first shotApproveNumber members still there.</summary>
	public bool checkShotApprove(UnitBase unit)
	{
		if (shotApproveNumber <= 0) {
			return true;
		}
		int index = 0;
		foreach (var member in childUnits) {
			if (null == member) {
				continue;
			}
			if (member == unit) {
				return index < shotApproveNumber;
			}
			++index;
		}
		// A chain part or a unit outside the formation is not held back by it.
		return true;
	}
}
