/*
 * Holds the serialized event number of this collider-bearing banner and exposes it through
 * EventId.
 */
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// ステージのバナー。タッチしたらイベント番号を ScenarioPlayerHome に送る.
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public class Banner : MonoBehaviourEx
	{
		[SerializeField]
		private int eventId_;

		public int EventId
		{
			get { return eventId_; }
		}
	}
}
