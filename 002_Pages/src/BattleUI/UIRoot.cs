/*
 * Gives read access to a serialized RectTransform array by count and by index.
 */
using UnityEngine;


namespace BattleUI
{
	public class UIRoot : MonoBehaviourEx {

		//----- params -----

		[SerializeField]
		RectTransform[] children_;


		//----- property -----

		public int Count {
			get {return children_.Length;}
		}
		public RectTransform this[int index] {
			get {return children_[index];}
		}
	}
}
