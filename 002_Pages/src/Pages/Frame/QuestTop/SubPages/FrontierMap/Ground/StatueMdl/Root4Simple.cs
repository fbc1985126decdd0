using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground.StatueMdl {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/StatueMdl/RootDefault")]
	public class Root4Simple : RootBase {
		public void rebuild(float cellR, HexData[,] hexDatas, Elem[,] prefabs) {
			// Prefabs come from the caller's per-cell grid; a null entry places no statue.
			rebuildCore(cellR, hexDatas, (int x, int y) => prefabs[x,y]);
		}
	}
}
