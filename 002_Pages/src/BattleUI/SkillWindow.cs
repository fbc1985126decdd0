/*
 * Shows a skill's name and description. setSkill fills the texts from the active-skill table and
 * reports whether there is a description to show. play shows the window and starts an optional
 * countdown, which Update runs down only outside pause. stop hides through the animator's Visible
 * flag when there is an animator and otherwise deactivates at once; reset always deactivates
 * immediately.
 */
using UI;
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// スキル説明ウィンドウ：スキル名と説明を time 秒（負なら stop まで）表示する
	/// </summary>
	public class SkillWindow : MonoBehaviourEx
	{
		[SerializeField]
		private UITextEx name_ = null;

		[SerializeField]
		private UITextEx desc_ = null;

		[SerializeField]
		private Animator anim_ = null;

		/// <summary>
		/// Seconds left on screen; a negative value means no timeout, so the window stays until
		/// stop or reset.
		/// </summary>
		private float remainTime_ = -1f;

		public bool IsPlayed { get; private set; }

		/// <summary>
		/// 表示するスキルの設定。説明の無いスキルは false
		/// </summary>
		public bool setSkill( UnitBase owner, string sheetId, UISkillButton.SkillType type )
		{
			if ( null == owner || string.IsNullOrEmpty( sheetId ) ) {
				return false;
			}
			var skillTable = Singleton<SkillactiveTableAccessor>.Instance;
			var desc = skillTable.getDesc( sheetId );
			if ( string.IsNullOrEmpty( desc ) ) {
				return false;
			}
			name_.text = Configs.getMessageStr( skillTable.getName( sheetId ) );
			desc_.text = Configs.getMessageStr( desc );
			return true;
		}

		public void play( float time )
		{
			IsPlayed = true;
			remainTime_ = time;
			gameObject.SetActive( true );
			if ( anim_ != null ) {
				anim_.SetBool( Common.AnimNHash.Visible, true );
			}
		}

		public void stop()
		{
			// Repeat calls are ignored, so a timeout and a manual stop do not both start the hide.
			if ( !IsPlayed ) {
				return;
			}
			IsPlayed = false;
			remainTime_ = -1f;
			if ( anim_ != null ) {
				anim_.SetBool( Common.AnimNHash.Visible, false );
			} else {
				gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// 即座に非表示
		/// </summary>
		public void reset()
		{
			IsPlayed = false;
			remainTime_ = -1f;
			gameObject.SetActive( false );
		}

		private void Update()
		{
			if ( !IsPlayed || remainTime_ < 0f || Common.AppTime.Instance.IsPause ) {
				return;
			}
			remainTime_ -= Time.deltaTime;
			// Example: play(2) hides after about 2 seconds of unpaused frames, and play(0) hides
			// on the first unpaused frame.
			if ( remainTime_ <= 0f ) {
				stop();
			}
		}
	}
}
