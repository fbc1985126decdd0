/*
 * Scrolls an enemy left while it bobs up and down, and tracks whether its pass has already been
 * counted.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 敵にあたるとゲームが終了。
	/// 通過するとランクが上がる
	/// </summary>
	public class Enemy : MonoBehaviourEx
	{
		[SerializeField]
		private GameObject[] models_ = null;

		private Data.Enemy.Info info_;

		private int index_ = 0;

		private float range_ = 0;

		private float speed_ = 0;

		private bool isPassing_ = false;

		public bool IsPassing { get { return isPassing_; } }

		public int Index { get { return index_; } }

		public void reset(float x, Data.Enemy.Info info, int index)
		{
			// Shows exactly one model, picked at random. Random.Range with integers never returns
			// models_.Length.
			var rand = UnityEngine.Random.Range(0, models_.Length);
			for(int i = 0; i < models_.Length; i++)
			{
				models_[i].SetActive(rand == i);
			}
			gameObject.SetActive(true);

			setPassing(false);

			info_ = info;
			index_ = index;
			// Keeps the current z; x comes from the caller and the height comes from the data.
			transform.localPosition = new Vector3(x, info_.height, transform.localPosition.z);

			range_ = 0;
			speed_ = info_.speed;
		}

		public void update(float speed)
		{
			var dt = UnityEngine.Time.deltaTime;
			// range_ is the vertical travel since the last turn, and reaching the info range in
			// either direction flips the direction. With speed 2 and range 1, an enemy placed at
			// height h rises to h+1 in half a second, comes back down to h, and repeats.
			range_ += speed_ * dt;
			// Horizontal speed is applied per call without scaling by frame time.
			transform.position += new Vector3(speed, speed_ * dt, 0);
			if(range_ <= -info_.range || info_.range <= range_)
			{
				range_ = 0;
				speed_ *= -1;
			}
		}

		/// <summary>
		/// UICtrl.addPassingCount()呼び出し済みにする
		/// </summary>
		public void setPassing(bool b)
		{
			isPassing_ = b;
		}
	}
}
