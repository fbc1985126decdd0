/*
 * Rebuilds the ground mesh from a grid of cell visuals: it resets the builder and body, creates
 * every cell, then flushes them into the renderer.
 */
using UnityEngine;
using PMath;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/CellMesh")]
	public sealed class CellMesh : MeshBase {
		Cell[,] cells_;

		/// <summary>A null VisInfo leaves its cell out.</summary>
		public void rebuild (float cellR, float cellMargin, Cell.VisInfo[,] visInfos) {
			var cellNum = new Int2(visInfos.GetLength(0), visInfos.GetLength(1));
			rMBldr_.reset();
			body_.Clear();
			cells_ = new Cell[cellNum.x, cellNum.y];
			for (int ix = 0; ix < cellNum.x; ix++) {
				for (int iy = 0; iy < cellNum.y; iy++) {
					if (visInfos[ix, iy] == null) { continue; }
					// Each cell is placed by its grid index with a spacing of cellR plus
					// cellMargin and drawn with radius cellR; skipped slots stay null in cells_.
					cells_[ix, iy] = new Cell(rMBldr_, visInfos[ix, iy], get3DPosFromCellIdx(new Int2(ix, iy), cellNum, cellR+cellMargin), cellR);
				}
			}
			rMBldr_.flash(body_, renderer_);
		}

		protected override int UVDataNum { get { return 1; } }
	}
}
