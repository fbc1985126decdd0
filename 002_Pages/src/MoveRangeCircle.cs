/*
 * Each frame moves this object to the current player's height while keeping it at the world origin
 * in X and Z.
 */
using UnityEngine;

/// <summary>
/// 足元円
/// </summary>
public sealed class MoveRangeCircle : MonoBehaviourEx
{
	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		var manager = UnitManager.Instance;
		// With no manager the position is left unchanged.
		if( null != manager )
		{
			var target = manager.getCurrentPlayer();
			if( null != target )
			{
				this.transform.position = new Vector3( 0.0f, target.transform.position.y + 0.5f, 0.0f );
			}
			else
			{
				this.transform.position = Vector3.zero;
			}
		}
	}
}
