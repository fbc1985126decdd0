/*
 * A map pin that only carries a string id set in the inspector.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.COPView.DictioTree
{
	/// <summary>地図の上のピン1本（id は Dictio_Data のキー）.</summary>
	[AddComponentMenu("Pages/Frame/QuestTop/COPView/DictioTree/MapPin")]
	public sealed class MapPin : MonoBehaviourEx
	{
		public string id;
	}
}
