/*
 * Plays one named Animator state from its start, and stops it by disabling the Animator, which
 * freezes the current pose. With keepPose false, stop first rewinds to the start and evaluates
 * once, so the first frame is what stays on screen.
 */
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// ステート一つのアニメーションを頭から再生・停止するだけの部品
	/// </summary>
	public class SimpleAnim : MonoBehaviourEx
	{
		[SerializeField]
		private Animator anim_ = null;

		[SerializeField]
		private string stateName_ = "Play";

		/// <summary>
		/// 頭から再生
		/// </summary>
		public void play()
		{
			if ( anim_ == null ) {
				return;
			}
			anim_.enabled = true;
			anim_.Play( stateName_, 0, 0f );
		}

		/// <summary>
		/// 停止。keepPose が false なら先頭の姿勢に戻す
		/// </summary>
		public void stop( bool keepPose )
		{
			if ( anim_ == null ) {
				return;
			}
			if ( !keepPose ) {
				anim_.Play( stateName_, 0, 0f );
				anim_.Update( 0f );
			}
			anim_.enabled = false;
		}

		private void Reset()
		{
			// Reset runs when the component is added or reset in the editor, and fills the
			// Animator from the same object.
			anim_ = GetComponent<Animator>();
		}
	}
}
