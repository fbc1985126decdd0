/*
 * setScore only records a target. Each Update moves the shown number one step toward that target,
 * drawn yellow while catching up and white once equal. reset and forceDisplayScore jump straight
 * to the value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleUI
{
	public class UIScore : MonoBehaviourEx {

		/// <summary>
		/// Steps are tried largest first, and none may overshoot. For example, going from 0 to 215
		/// takes 100, 100, 10 and then 1 five times, which is 8 frames.
		/// </summary>
		static readonly int[] score_update_g = { 100, 10, 1 };

		[SerializeField]
		UI.NumericText.Root scoreText_ = null;


		int currentScore_ = 0;
		int displayScore_ = 0;


		public void setScore(int score) {
			currentScore_ = score;
		}

		public void reset() {
			displayScore_ = currentScore_ = 0;
			setDisplayText( displayScore_, Color.white );
		}

		public void forceDisplayScore() {
			displayScore_ = currentScore_;
			setDisplayText(displayScore_, Color.white);
		}

		void setDisplayText(int score, Color color) {
			scoreText_.setValue(score, true);
			scoreText_.color = color;
		}

		void Update() {
			if (displayScore_ != currentScore_) {
				if (displayScore_ < currentScore_) {
					for(int i = 0; i < score_update_g.Length; ++i) {
						int val = score_update_g[i];
						if(displayScore_ + val <= currentScore_) {
							displayScore_ += val;
							break;
						}
					}
				}
				else {
					for (int i = 0; i < score_update_g.Length; ++i) {
						int val = score_update_g[i];
						if (currentScore_ <= displayScore_ - val) {
							displayScore_ -= val;
							break;
						}
					}
				}
				setDisplayText(displayScore_, displayScore_ != currentScore_ ? Color.yellow : Color.white);
			}
		}
	}
}
