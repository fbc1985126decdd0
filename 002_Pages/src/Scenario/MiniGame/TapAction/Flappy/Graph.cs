/*
 * Race progress bar: reset sizes the course, and update widens the gauge by the distance scrolled
 * each frame.
 */
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// レース進捗
	/// </summary>
	public class Graph : MonoBehaviourEx
	{
		[UnityEngine.SerializeField]
		private UnityEngine.RectTransform gauge_ = null;

		private float stageDistance_ = 0;

		private float progress_ = 0;

		/// <summary>
		/// リセット
		/// </summary>
		public void reset(bool isRace, int enemyMax)
		{
			setActive(isRace);
			if(!isRace)
			{
				return;
			}

			// Course length is one spacing per enemy plus the start offset. For example, 10
			// enemies, spacing 6 and offset 7.5 give 67.5.
			stageDistance_ = enemyMax * RaceManager.Instance.Space + RaceManager.Instance.StartPosX;
			progress_ = 0;
		}

		public void setActive(bool b)
		{
			gameObject.SetActive(b);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void update()
		{
			if(!gameObject.activeSelf)
			{
				return;
			}

			var distance = UnityEngine.Mathf.Abs(RaceManager.Instance.Scroll);
			// Progress is a fraction of the course. At a scroll magnitude of 3 per second, the
			// example course fills in 22.5 seconds.
			progress_ += distance / stageDistance_ * UnityEngine.Time.deltaTime;
			gauge_.offsetMax = new UnityEngine.Vector2(rectTransform.sizeDelta.x * progress_, 0);
		}
	}
}
