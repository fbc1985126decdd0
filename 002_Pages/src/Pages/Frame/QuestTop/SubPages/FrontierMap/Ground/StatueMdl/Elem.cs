/*
 * Base for per-cell statue objects: instantiate clones a prefab under a parent at a local
 * position, records the prefab and grid index, then calls setup with the cell's HexData.
 * Subclasses override setup and update.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground.StatueMdl {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/StatueMdl/Elem")]
	public class Elem : MonoBehaviourEx {
		protected HexData hexData_;

		public Elem Origin { get; private set; }
		public PMath.Int2 PosIdx { get; private set; }

		public Elem instantiate(Transform parent, Vector3 pos, PMath.Int2 posIdx, HexData hexData) {
			// Passing false keeps the clone in the parent's local space, so pos below is a local
			// position.
			var elem = Instantiate (this, parent, false);
			elem.Origin = this;
			elem.PosIdx = posIdx;
			elem.transform.localPosition = pos;
			elem.setup(hexData);
			return elem;
		}

		public virtual void setup(HexData hexData) {
			hexData_ = hexData;
		}

		public virtual void update (float dt, CamController.CamData camData) {
		}
	}
}
