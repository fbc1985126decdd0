/*
 * Plays a caption effect: play shows it and fades the fader to bgColor_ over 0.2 s. Update ends it
 * once the Animator's layer-0 state reaches normalizedTime 1, stopping the fader first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleUI.Fx
{
	/// <summary>
	/// テロップ演出用の基底クラス
	/// </summary>
	public class BattleTelop : BattleFxBase
	{
		[SerializeField]
		Color bgColor_ = Color.clear;

		Animator animator_;

		bool isEnded_;

		protected override bool play( FxParam param ) {
			gameObject.SetActive( true );
			loadAnimator();
			isEnded_ = false;
			ctrl_.Fader.play( bgColor_, 0.2f );

			return true;
		}

		/// <summary>
		/// Caches the Animator on first play; without one, Update never ends the effect.
		/// </summary>
		void loadAnimator() {
			if( animator_ != null ) {
				return;
			}
			animator_ = GetComponent<Animator>();
		}

		void Update() {
			if( isEnded_ || animator_ == null ) {
				return;
			}

			AnimatorStateInfo state = animator_.GetCurrentAnimatorStateInfo( 0 );

			if( state.normalizedTime >= 1f ) {
				isEnded_ = true;
				ctrl_.Fader.stop();
				end();
			}
		}
	}
}
