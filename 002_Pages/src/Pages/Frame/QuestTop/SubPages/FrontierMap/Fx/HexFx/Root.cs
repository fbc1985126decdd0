using System.Collections.Generic;
using UnityEngine;
using PMath;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx
{
	/// <summary>
	/// Effects played on one cell of the map (release, clear, open): one prefab a FxType, set on the cell and removed after its life time.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Fx/HexFx/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		/// <summary>The order is the index into fxPrefabs_.</summary>
		public enum FxType
		{
			Open,
			OpenRemote,
			Clear,
			RelGuard,
			RelTimed,
		}

		[SerializeField] GameObject[] fxPrefabs_;
		[SerializeField] float lifeTime_ = 2.0f;

		float cellR_;
		Int2 cellNum_;
		readonly List<KeyValuePair<GameObject, float>> fxs_ = new List<KeyValuePair<GameObject, float>>();

		/// <summary>Takes the grid of the ground just built; effects still playing are removed.</summary>
		public void reset(float cellR, Int2 cellNum)
		{
			cellR_ = cellR;
			cellNum_ = cellNum;
			foreach (var fx in fxs_) { Destroy(fx.Key); }
			fxs_.Clear();
		}

		public void show(HexData hex, FxType type)
		{
			var obj = Instantiate(fxPrefabs_[(int)type], transform, false);
			obj.transform.localPosition = Ground.MeshBase.get3DPosFromCellIdx(hex.Pos, cellNum_, cellR_);
			fxs_.Add(new KeyValuePair<GameObject, float>(obj, lifeTime_));
		}

		public void update(float dt)
		{
			for (int ix = fxs_.Count - 1; ix >= 0; ix--) {
				var rest = fxs_[ix].Value - dt;
				if (0.0f < rest) {
					fxs_[ix] = new KeyValuePair<GameObject, float>(fxs_[ix].Key, rest);
					continue;
				}
				Destroy(fxs_[ix].Key);
				fxs_.RemoveAt(ix);
			}
		}
	}
}
