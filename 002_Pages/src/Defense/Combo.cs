/*
 * Shows one combo count and score, then removes itself. The only Destroy is scheduled in setup, so
 * an instance that never gets setup stays up.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// コンボ数と得点の表示. 時間で消える.
	/// </summary>
	public class Combo : MonoBehaviour
	{
		[SerializeField]
		private UI.NumericText.Root	combo_;

		[SerializeField]
		private UI.NumericText.Root	score_;

		[SerializeField]
		private float				lifeTime_ = 1.0f;


		public void setup(int combo, int score)
		{
			if (null != combo_) combo_.setValue(combo);
			if (null != score_) score_.setValue(score);
			GameObject.Destroy(gameObject, lifeTime_);
		}
	}
}
