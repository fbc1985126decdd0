/*
 * Result screen that shows score and high score with count-up labels. It plays a high-score
 * animation when the two match and calls the restart action on a short tap while active. Shooting
 * calls setup once, fills it through setHighScore and ticks update every frame.
 */
using System;
using UnityEngine;
using InputSystem;
using UI.NumericText;



namespace Shooting
{
	public class Result : MonoBehaviourEx
	{
		[SerializeField]
		private Animator	animator_;
		[SerializeField]
		private CountUpFx	scoreLabel_;
		[SerializeField]
		private CountUpFx	highScoreLabel_;


		private FingerInput	fingerInput_ = new FingerInput(false);

		private Action		onTapRestart_;

		private bool		isHighScore_;
		private bool		isAnimInisialize_;


		public void	setup(Action onTapRestart)
		{
			onTapRestart_ = onTapRestart;
		}

		public void update(float dt)
		{
			fingerInput_.update(true);
			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			if (fingerInput_.IsLastTapped)
			{
				if (fingerInput_.LastTappedParam.isShortTap)
				{
					onTapRestart_();
				}
			}

			setupHifhScoreState();
		}

		public void	setHighScore(uint score, uint highScore)
		{
			scoreLabel_.setTargetValue(score, false);
			highScoreLabel_.setTargetValue(highScore, false);

			// A tie counts as a high score, e.g. score 500 with high score 500, which is what
			// ScoreManager produces when the best is matched or beaten.
			isHighScore_ = (score == highScore);
			isAnimInisialize_ = false;
		}

		private void setupHifhScoreState()
		{
			if (!isHighScore_)
			{
				return;
			}

			// Play waits until the animator is initialized and then runs once per setHighScore
			// call, since that call resets the flag.
			if (isAnimInisialize_ || !animator_.isInitialized)
			{
				return;
			}

			isAnimInisialize_ = true;
			animator_.Play("HighScore");
		}

	}
}
