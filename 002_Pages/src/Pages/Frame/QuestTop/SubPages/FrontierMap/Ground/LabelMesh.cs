using UnityEngine;
using PMath;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground {
	/// <summary>
	/// The label of each cell: one screen-facing quad a cell (as StIconMesh's icons), with the cell's label material.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/LabelMesh")]
	public sealed class LabelMesh : MeshBase {
		[SerializeField] float offsetY_;

		public void rebuild (float cellR, float posOfsY3D, Material[,] lblMats) {
			var cellNum = new Int2(lblMats.GetLength(0), lblMats.GetLength(1));
			rMBldr_.reset();
			body_.Clear();
			for (int ix = 0; ix < cellNum.x; ix++) {
				for (int iy = 0; iy < cellNum.y; iy++) {
					if (lblMats[ix, iy] == null) { continue; }
					new StIconMesh.Icon(rMBldr_, lblMats[ix, iy], get3DPosFromCellIdx(new Int2(ix,iy), cellNum, cellR) + new Vector3(0.0f, posOfsY3D, 0.0f), new Vector2(0.0f, offsetY_));
				}
			}
			rMBldr_.flash(body_, renderer_);
			// Same as StIconMesh: offsets move the vertices away from pos, so the bounds are oversized.
			body_.bounds = new Bounds(new Vector3(0.0f,0.0f,0.0f), new Vector3(1000,1000,1000));
		}

		protected override int UVDataNum { get { return 2; } }
	}
}
