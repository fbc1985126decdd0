/*
 * Defines a status kind that adds no members, so it behaves exactly as BadStatusBase.
 */
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	private sealed class MoveReverse : BadStatusBase
	{
	}
}
