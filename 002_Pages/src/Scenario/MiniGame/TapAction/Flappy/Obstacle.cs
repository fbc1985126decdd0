/*
 * A scrolling obstacle made of upper and lower parts, whose offsets come from a gap shared by all
 * instances. setup sets the offsets, and setPosition places the obstacle and applies them. reset
 * reactivates the obstacle with a new index and a cleared pass flag.
 */
using UnityEngine;
using Scenario.MiniGame.TapAction.Flappy.Data;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 障害物
	/// </summary>
	public class Obstacle : MonoBehaviourEx
	{
		[SerializeField]
		private Transform up_ = null;

		[SerializeField]
		private Transform down_ = null;

		/// <summary>
		/// Static, so the most recent setup call on any obstacle sets the gap for every obstacle.
		/// Until setup runs, both offsets are zero.
		/// </summary>
		private static UnityEngine.Vector3 upPos_g = UnityEngine.Vector3.zero;
		private static UnityEngine.Vector3 downPos_g = UnityEngine.Vector3.zero;

		private bool isPassing_ = false;

		private int index_ = 0;

		public bool IsPassing { get { return isPassing_; } }

		public int Index { get { return index_; } }

		public void setup(float gap)
		{
			// With a gap of 1, the upper part sits 1 unit above the centre and the lower part 1
			// unit below it.
			upPos_g = new UnityEngine.Vector3(0, gap, 0);
			downPos_g = new UnityEngine.Vector3(0, -gap, 0);
		}

		public void reset(int index)
		{
			gameObject.SetActive(true);

			index_ = index;

			setPassing(false);
		}

		public void setPosition(UnityEngine.Vector3 vec)
		{
			transform.localPosition = vec;
			// The parts are placed relative to this obstacle, so a call before setup puts both
			// parts at its centre.
			up_.localPosition = upPos_g;
			down_.localPosition = downPos_g;
		}

		public void update(float speed)
		{
			// Moves by speed per call in world space, without scaling by frame time.
			transform.position += new UnityEngine.Vector3(speed, 0, 0);
		}

		/// <summary>
		/// UICtrl.addPassingCount()呼び出し済みにする
		/// </summary>
		public void setPassing(bool b)
		{
			isPassing_ = b;
		}

		public bool isInvisible()
		{
			var renderRect = Body.Instance.RenderRect;
			var pos = transform.localPosition;
			// True once the obstacle is half a unit past the left edge, for example at x of -2.3
			// or less when the edge is at -1.8.
			if((pos.x + 0.5f) <= renderRect.xMin)
			{
				return true;
			}
			return false;
		}
	}
}
