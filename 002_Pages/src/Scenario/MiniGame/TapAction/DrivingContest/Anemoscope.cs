using UnityEngine;

namespace Scenario.MiniGame.TapAction.DrivingContest
{
	/// <summary>
	/// The wind vane: points at the wind direction in degrees (0 straight ahead, + to the right).
	/// </summary>
	public class Anemoscope : MonoBehaviourEx
	{
		[SerializeField] private RectTransform arrow_ = null;

		public void setup()
		{
			setDirection(0f);
		}

		public void setDirection(float deg)
		{
			arrow_.localRotation = Quaternion.Euler(0f, 0f, -deg);
		}
	}
}
