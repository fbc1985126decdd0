/*
 * Decides which single passive skill of a unit shows its loop effect, and turns that effect on or
 * off on each update. setup clears the skill list and sets the unit, and skills are added
 * afterwards. If none is shown, setupValidPassiveSkillEffect picks the first active skill that has
 * an effect prefab name. When IsEnableUpdate is set, update plays the chosen skill's effect while
 * isValidPlayEffect holds. Otherwise it stops the effect, drops the skill if it is inactive, and
 * searches again.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

namespace UnitCtrl.Skill
{
	//=========================================================================
	public sealed class SkillVisualEffector
	{
		//-------------------------------------------------------------------------
		#region public属性.
		public bool IsEnableUpdate { get; set; }
		#endregion

		//-------------------------------------------------------------------------
		#region public関数.
		public SkillVisualEffector()
		{
		}

		public void setup( UnitBase unit )
		{
			passiveSkills_.Clear( );

			unit_ = unit;
		}

		public void update()
		{
			if( !IsEnableUpdate ) return;

			updatePassiveSkillEffect( );
		}

		public void addControlPassiveSkill( PassiveSkill psv )
		{
			if( null == psv ) return;
			passiveSkills_.Add( psv );
		}

		public void addControlPassiveSkills( List<PassiveSkill> psvSkills )
		{
			if( null == psvSkills || 0 == psvSkills.Count ) return;
			passiveSkills_.AddRange( psvSkills );
		}

		public void setVisibleEffectPassiveSkill( PassiveSkill psvSkill )
		{
			if( null == psvSkill ) return;
			if( visiblePsvSkill_ == psvSkill ) return;

			if( null != visiblePsvSkill_ )
			{
				// A candidate with lower priority never replaces the current skill; equal or
				// higher priority stops the current effect and takes over. For example, with the
				// current skill at 3, a new one at 2 is rejected and a new one at 3 replaces it.
				if( visiblePsvSkill_.LoopEffectPriority > psvSkill.LoopEffectPriority )
					return;

				visiblePsvSkill_.stopEffect( );
			}

			visiblePsvSkill_ = psvSkill;
		}

		public void stopPassiveEffect()
		{
			if( null == visiblePsvSkill_ ) return;

			visiblePsvSkill_.stopEffect( );
		}

		public void setupValidPassiveSkillEffect()
		{
			if( !unit_.isAlive ) return;
			// The search runs only when nothing is shown, so it never overrides a skill chosen
			// through setVisibleEffectPassiveSkill.
			if( null != visiblePsvSkill_ ) return;
			if( null == passiveSkills_ || 0 >= passiveSkills_.Count ) return;

			for( int i = 0; i < passiveSkills_.Count; ++i )
			{
				if( !passiveSkills_[i].IsActive ) continue;

				if( string.IsNullOrEmpty( passiveSkills_[i].EffectPrefabName ) ) continue;

				// エフェクトを表示する.
				setVisibleEffectPassiveSkill( passiveSkills_[i] );

				// Since nothing was shown, the first qualifying skill in list order is always
				// accepted, so the loop ends there.
				break;
			}
		}

		public void onDestroy()
		{
			unit_ = null;
			passiveSkills_?.Clear( );
			passiveSkills_ = null;
			visiblePsvSkill_ = null;
		}
		#endregion

		//-------------------------------------------------------------------------
		#region private関数.
		private void updatePassiveSkillEffect()
		{
			if( null == visiblePsvSkill_ ) return;

			if( isValidPlayEffect() )
			{
				// 使用状態になっているなら戦闘開始時のエフェクトを表示する.
				visiblePsvSkill_.playEffect( );
			}
			else
			{
				// エフェクトを非表示.
				visiblePsvSkill_.stopEffect( );
				// A skill that is only blocked, for example during an SP skill, stays chosen and
				// plays again on a later update; only an inactive skill is released, so the search
				// that follows can pick another.
				if( !visiblePsvSkill_.IsActive ) visiblePsvSkill_ = null;
				// 有効な状態のスキルがないか検索.
				setupValidPassiveSkillEffect( );
			}
		}

		private bool isValidPlayEffect()
		{
			// Each check that fails makes updatePassiveSkillEffect stop the effect on this update.
			if( !unit_.isAlive ) return false;
			// Mainじゃないなら無効.
			if( null == unit_.MainCtrl || unit_.MainCtrl.Reserve ) return false;
			// アバターチェンジ中は無効.
			if( UnitManager.Instance.isExecChangePlayer ) return false;
			// 非表示になっているなら無効.
			if( null != unit_.AvatarCtrl && !unit_.AvatarCtrl.getAvatarObj( ).activeSelf ) return false;
			// 使用状態ではないなら無効.
			if( !visiblePsvSkill_.IsActive ) return false;
			// 有効な発動詳細数がないなら無効.
			if( !visiblePsvSkill_.isAnyExecutedDetails( ) ) return false;
			// sp処理中は無効.
			if( unit_.SkillCtrl.IsExecSpSkill ) return false;

			return true;
		}
		#endregion

		//-------------------------------------------------------------------------
		#region メンバ変数.
		private UnitBase unit_;
		private PassiveSkill visiblePsvSkill_;
		/// <summary>
		/// The list is filled in the order skills are added, which sets the search priority, and it
		/// does not filter out duplicates.
		/// </summary>
		private List<PassiveSkill> passiveSkills_ = new List<PassiveSkill>( );
		#endregion
	}// class SkillVisualEffector

} // namespace UnitCtrl.Skill
