using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground.StatueMdl {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/StatueMdl/Root4KeyHint")]
	public class Root4KeyHint : RootBase {
		[SerializeField] Elem4KeyHint elemPrefab_;

		public void rebuild(float cellR, HexData[,] hexDatas) {
			// A hint statue appears on unlocked cells, and on cleared Endless cells, but only when
			// hintKeyList is present.
			rebuildCore(cellR, hexDatas, (int x, int y) => {
				var hexData = hexDatas[x, y];
				return (hexData == null || hexData.hintKeyList == null) ? null
				     : (hexData.CurStatus==HexData.Status.UnLock)? elemPrefab_
				     : (hexData.CurStatus==HexData.Status.Clear && hexData.hexType==Frontier_HexTableAccessor.HexType.Endless)? elemPrefab_
				     : null;
			});
		}
	}
}
