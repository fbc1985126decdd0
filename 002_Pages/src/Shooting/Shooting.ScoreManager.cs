/*
 * Accumulates the run's score and shows it on a count-up label, and ignores further points after
 * game over. It keeps the best score seen by this instance and copies it into the static
 * Shooting.score.
 */
using UnityEngine;
using UI.NumericText;



namespace Shooting
{
	public	class ScoreManager : MonoBehaviourEx
	{
		public	uint	Score		{ get { return score_; } }
		public	uint	HighScore	{ get { return highScore_; } }


		[SerializeField]
		private CountUpFx scoreLabel_;


		private uint	score_;
		private uint	highScore_;

		//パワーアップアイテムの個数
		public int		powupLevel;

		// 死亡した回数
		public int deadCount;

		// ゲームオーバーしたか
		private bool isGameOver_;


		public void setup()
		{
			clear();
		}

		public void update(float dt)
		{

		}

		public	void	clear()
		{
			score_ = 0;
			powupLevel = 0;
			deadCount = 0;
			isGameOver_ = false;

			scoreLabel_.setTargetValue(0, true);
		}

		public	void	addScore(uint score)
		{
			if (isGameOver_)
			{
				return;
			}

			score_ += score;

			scoreLabel_.setTargetValue(score_, false);
		}


		public	void	onGameOver()
		{
			isGameOver_ = true;
			// Ties take the current score, so matching the best score still leaves score equal to
			// highScore_.
			highScore_ = (score_ >= highScore_) ? score_ : highScore_;
			Shooting.score = highScore_;
		}
	}
}
