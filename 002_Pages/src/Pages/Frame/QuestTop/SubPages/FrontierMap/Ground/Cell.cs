using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground {
	/// <summary>
	/// One hexagon of a cell mesh: a centre and six corners (flat top, as the cells are laid out), uv over the hexagon's square.
	/// </summary>
	public class Cell {
		[System.Serializable]
		public class VisInfo {
			public Material mat;
		}

		public Cell (RawMeshBuilder rMBldr, VisInfo visInfo, Vector3 pos, float cellR) {
			for (int ix = 0; ix < 6; ix++) {
				rMBldr.addTri (visInfo.mat, 0, 1 + (ix + 1) % 6, 1 + ix);
			}
			rMBldr.addVert(pos, new Vector2(0.5f, 0.5f));
			for (int ix = 0; ix < 6; ix++) {
				var ang = ix * Mathf.PI / 3.0f;
				var ofs = new Vector2(Mathf.Cos(ang), Mathf.Sin(ang));
				rMBldr.addVert(pos + new Vector3(ofs.x, 0.0f, ofs.y) * cellR, ofs * 0.5f + new Vector2(0.5f, 0.5f));
			}
		}
	}
}
