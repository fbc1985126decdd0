using UnityEngine;

namespace Defense
{
	/// <summary>
	/// ・スコアマネージャー
	/// </summary>
	public class ScoreManager : MonoBehaviour
	{
		/// <summary>
		/// スコア
		/// </summary>
		[SerializeField]
		private UI.NumericText.Root uiScore_;

		/// <summary>
		/// ハイスコア
		/// </summary>
		[SerializeField]
		private UI.NumericText.Root uiHighScore_;

		/// <summary>
		/// モードの最大数
		/// </summary>
		private int modeMax_;

		/// <summary>
		/// スコア
		/// </summary>
		private int[] score_;

		/// <summary>
		/// ハイスコア
		/// </summary>
		private int[] highScore_;

		/// <summary>
		/// ハイスコア更新フラグ
		/// </summary>
		public bool isUpdateHighScore = false;

		/// <summary>
		/// スコアプロパティ
		/// </summary>
		public int Score
		{
			get {
				// Before setup both properties return 0 instead of throwing. The index follows the
				// mode currently selected on Defense.
				return score_ != null ? score_[getIndex()] : 0;
			}
		}

		/// <summary>
		/// ハイスコアプロパティ
		/// </summary>
		public int HighScore
		{
			get {
				return highScore_ != null ? highScore_[getIndex()] : 0;
			}
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		/// <param name="modeMax">モード数</param>
		public void setup(int modeMax)
		{
			// All per-mode arrays are sized here. addScore before setup would dereference null
			// arrays.
			modeMax_ = modeMax;
			score_ = new int[modeMax_];
			highScore_ = new int[modeMax_];

			for (int i=0; i<modeMax_; ++i)
			{
				score_[i] = 0;
				// Each mode's high score starts at 10000 and is not loaded from anywhere.
				highScore_[i] = 10000;
			}
			isUpdateHighScore = false;
			updateScore();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void init()
		{
			// Clears only the current scores; high scores survive for the rest of the session.
			for (int i=0; i<modeMax_; ++i)
			{
				score_[i] = 0;
			}
			isUpdateHighScore = false;
			updateScore();
		}

		/// <summary>
		/// スコア加算
		/// </summary>
		/// <param name="score">追加スコア</param>
		public void addScore(int score)
		{
			int index = getIndex();

			score_[index] += score;
			// Strictly greater, so only exceeding the high score counts as an update, not tying
			// it.
			if (score_[index] > highScore_[index])
			{
				highScore_[index] = score_[index];
				isUpdateHighScore = true;
			}

			updateScore();
		}

		/// <summary>
		/// インデックス番号の取得
		/// </summary>
		/// <returns></returns>
		private int getIndex()
		{
			Defense def = Defense.Instance;
			// Falls back to mode 0 when no Defense instance exists. nowMode must be below
			// modeMax_.
			if (null == def) return 0;
			return def.nowMode;
		}

		/// <summary>
		/// スコア更新
		/// </summary>
		private void updateScore()
		{
			uiScore_.setValue(Score);
			uiHighScore_.setValue(HighScore);
		}

	}
}
