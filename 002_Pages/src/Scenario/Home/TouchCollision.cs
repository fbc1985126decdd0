/*
 * Tags a collider with a serialized EventId and a settable Information that holds its node's
 * index. Whatever handles the touch can then tell both the event and the node.
 */
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// ホームのアバターの当たり一つ。タップされると ScenarioPlayerHome が Event に応じたイベントを起こす.
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public class TouchCollision : MonoBehaviourEx
	{
		public enum EventId
		{
			HomeTap0,
			HomeTap1,
			HomeTap2,
			DressTap0,
			DressTap1,
			DressTap2,
			HomeSwitch,
		}

		/// <summary>どのノードの当たりか（NodeInfo の idx）</summary>
		public class Information
		{
			public int Idx { get; private set; }

			public Information(int idx)
			{
				Idx = idx;
			}
		}

		[SerializeField]
		private EventId event_;

		public EventId Event
		{
			get { return event_; }
		}

		public Information Info { get; set; }
	}
}
