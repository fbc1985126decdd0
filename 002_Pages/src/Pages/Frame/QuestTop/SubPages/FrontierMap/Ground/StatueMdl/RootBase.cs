using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground.StatueMdl {
	/// <summary>
	/// The statues on the cells of the map: one Elem a cell whose prefab is given; an Elem of the same prefab on the same cell is kept.
	/// </summary>
	public abstract class RootBase : MonoBehaviourEx {
		readonly List<Elem> elems_ = new List<Elem>();

		protected void rebuildCore(float cellR, HexData[,] hexDatas, Func<int, int, Elem> prefabOf) {
			var cellNum = new Int2(hexDatas.GetLength(0), hexDatas.GetLength(1));
			var olds = new Dictionary<int, Elem>();
			foreach (var e in elems_) { olds[e.PosIdx.x * cellNum.y + e.PosIdx.y] = e; }
			elems_.Clear();
			for (int ix = 0; ix < cellNum.x; ix++) {
				for (int iy = 0; iy < cellNum.y; iy++) {
					var prefab = prefabOf(ix, iy);
					Elem old;
					if (olds.TryGetValue(ix * cellNum.y + iy, out old)) {
						olds.Remove(ix * cellNum.y + iy);
						if (prefab != null && old.Origin == prefab) {
							old.setup(hexDatas[ix, iy]);
							elems_.Add(old);
							continue;
						}
						Destroy(old.gameObject);
					}
					if (prefab == null) { continue; }
					var idx = new Int2(ix, iy);
					elems_.Add(prefab.instantiate(transform, MeshBase.get3DPosFromCellIdx(idx, cellNum, cellR), idx, hexDatas[ix, iy]));
				}
			}
			foreach (var e in olds.Values) { Destroy(e.gameObject); }
		}

		public void update(float dt, CamController.CamData camData) {
			foreach (var e in elems_) { e.update(dt, camData); }
		}
	}
}
