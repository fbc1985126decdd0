/*
 * Holds the pins placed on the map in the inspector; PinList returns that same array, not a copy.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.COPView.DictioTree
{
	/// <summary>辞書のピンを立てた地図. ピンは辞書項目の id を持ち、その位置にポップアップが出る.</summary>
	[AddComponentMenu("Pages/Frame/QuestTop/COPView/DictioTree/Map")]
	public sealed class Map : MonoBehaviourEx
	{
		[SerializeField] private MapPin[] pins_ = new MapPin[0];

		public MapPin[] PinList { get { return pins_; } }
	}
}
