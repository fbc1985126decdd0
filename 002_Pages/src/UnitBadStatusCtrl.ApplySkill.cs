/*
 * Shows a status that works by granting the unit a system skill, and takes that skill away again
 * when the status ends. The controller adds the skill after setup and stores the returned number
 * in BuffUniqueNumber. Both reset and remove stop the loop effect and call stopBuff, which removes
 * the skill once and then clears the number.
 */
using BattleUI;
using CollisionDefine;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	private sealed class ApplySkill : BadStatusBase
	{
		/// <summary>
		/// Number returned by addSystemSkill for the granted skill; 0 means no skill is held.
		/// </summary>
		public uint BuffUniqueNumber{ get; set; }

		public override void setup( UnitBase parentUnit, BadStatusParam param, UIStatusIconCtrl iconCtrl )
		{
			// 親クラスの実行
			base.setup( parentUnit, param, iconCtrl );

			// ステータス異常Effect生成.
			loopEffectActive( true, parentUnit, effectId_ );

			//ステータス異常SE.
			playSe( parentUnit );
		}

		/// <summary>
		/// Calls base.reset first so the loop effect and SE are already stopped when the skill is
		/// taken.
		/// </summary>
		public override void reset( UnitBase parentUnit )
		{
			// 基底処理でenable解除していいないと、正常に動作しない
			base.reset( parentUnit );

			// ステータス異常Effect撤去.
			loopEffectActive( false );

			// スキルデータのステータス異常OFF (buffSkillの元の倍率に戻します。
			stopBuff( parentUnit );
		}

		/// <summary>
		/// The controller calls reset and then remove for the same status, so stopBuff runs twice;
		/// the second call finds 0 and returns.
		/// </summary>
		public override void remove( UnitBase parentUnit )
		{
			base.remove(parentUnit);

			// ステータス異常Effect撤去.
			loopEffectActive( false );

			// スキルデータのステータス異常OFF (buffSkillの元の倍率に戻します。
			stopBuff( parentUnit );
		}

		/// <summary>
		/// Removes the granted system skill once and clears the number so later calls do nothing.
		/// </summary>
		protected void stopBuff( UnitBase parentUnit )
		{
			// Also covers a status whose table row has no skillId, since the controller then never
			// sets this number.
			if( 0 == BuffUniqueNumber )
			{
				return;
			}

			if( null == parentUnit || null == parentUnit.SkillCtrl )
			{
				return;
			}

			// システムスキルの削除.
			parentUnit.SkillCtrl.takeSystemSkill( BuffUniqueNumber );
			// Zeroed only after a real removal, so a missing SkillCtrl leaves the number for a
			// later attempt.
			BuffUniqueNumber = 0;
		}
	}
}
