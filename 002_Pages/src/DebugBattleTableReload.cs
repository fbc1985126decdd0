/*
 * Holds a global switch and a reload hook whose calls compile away unless UNITY_EDITOR is defined.
 */
using UnityEngine;

//=============================================================================
/// <summary>
/// バトルテーブルの再読み込み
/// </summary>
public sealed class DebugBattleTableReload
{
	/// <summary>
	/// Public and static, so any code can turn the reload check off.
	/// </summary>
	static public bool debugEnableTableReload_g = true;

	//=============================================================================
	/// <summary>
	/// 更新と再読み込み
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void reloadIfNeeded()
	{
		if( !debugEnableTableReload_g ) return;
	}
}
