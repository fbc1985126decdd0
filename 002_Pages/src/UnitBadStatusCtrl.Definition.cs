/*
 * Holds the shared sentinel constant for invalid category and type values.
 */
using CollisionDefine;

using ParameterTable;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	/// <summary>
	/// Returned by combineBadstatusCategoryType and written by divideBadstatusCategoryType when the
	/// input is invalid.
	/// </summary>
	public const int INVALID_CATEGORY_TYPE = -1;
}
