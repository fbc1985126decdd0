/*
 * Marks a status that adds time to another active status and plays its arrival cues. Setup plays
 * the status SE once and a one-shot effect pushed toward the camera by the smallest enemy collider
 * radius; there is no looping effect. Its own time_ then counts down through the base update.
 */
using BattleUI;
using CollisionDefine;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	private sealed class AdditionalTime : BadStatusBase
	{
		public override void setup( UnitBase parentUnit, BadStatusParam param, UIStatusIconCtrl iconCtrl )
		{
			// 親クラスの実行
			base.setup( parentUnit, param, iconCtrl );

			// 状態異常SE.
			playSe( parentUnit );

			// 発動エフェクト生成
			float offset = getEnemyCollisionRadius( parentUnit );
			// For non-enemy units getEnemyCollisionRadius returns 0, so the effect plays at the
			// unit's centre.
			playOneshotEffect( parentUnit, offset );
		}
	}
}
