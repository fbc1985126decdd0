/*
 * Draws a row of small status icons over each cell of the ground grid, all in one mesh. rebuild
 * gets a [column,row] grid of Status arrays, skips null cells, and for each other cell adds one
 * quad per status, picking its material by the enum value and spreading the quads evenly to both
 * sides of the cell centre.
 */
using UnityEngine;
using PMath;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/StIconMesh")]
	public sealed class StIconMesh : MeshBase {
		/// <summary>
		/// The integer value of each member indexes statusMatLst_, so the order here must match
		/// that material list.
		/// </summary>
		public enum Status {
			PowUpEne,
			PowDwnEne,
			PowUpAct,
			PowDwnAct,
			PowUpRwd,
			PowDwnRwd,
		}

		public class Icon {
			/// <summary>
			/// Two triangles that share corners 1 and 2 make a quad; all four vertices sit at pos
			/// and differ only in UV corner and in offset.
			/// </summary>
			public Icon (RawMeshBuilder rMBldr, Material mat, Vector3 pos, Vector2 offset) {
				rMBldr.addTri (mat, 0, 1, 2);
				rMBldr.addTri (mat, 2, 1, 3);
				rMBldr.addVert(pos, new Vector2(0, 1), offset);
				rMBldr.addVert(pos, new Vector2(1, 1), offset);
				rMBldr.addVert(pos, new Vector2(0, 0), offset);
				rMBldr.addVert(pos, new Vector2(1, 0), offset);
			}
		}

		public class IconsPerCell {
			Icon[] icons;
			public IconsPerCell (RawMeshBuilder rMBldr, Material[] mat, int matNum, Vector3 pos, float offsetY, float marginX) {
				icons = new Icon[matNum];
				for (int ix = 0; ix < matNum; ix++) {
					// Icons are centred on the cell: with 3 icons and marginX 20 the x offsets are
					// -20, 0 and 20, and with 2 icons -10 and 10.
					icons[ix] = new Icon (rMBldr, mat[ix], pos, new Vector2((-0.5f*(matNum-1)+ix) * marginX, offsetY));
				}
			}
		}

		[SerializeField] float marginX_ = 20.0f;
		[SerializeField] float offsetY_;
		[SerializeField] Material[] statusMatLst_;

		IconsPerCell[,] Icons_;

		public void rebuild (float cellR, float posOfsY3D, StIconMesh.Status[,][] statusLst) {
			// Scratch list reused for every cell and refilled before use, so a cell can hold at
			// most 20 statuses.
			var matLst = new Material[20];
			var cellNum = new Int2(statusLst.GetLength(0), statusLst.GetLength(1));
			rMBldr_.reset();
			body_.Clear();
			Icons_ = new IconsPerCell[cellNum.x, cellNum.y];
			for (int ix = 0; ix < cellNum.x; ix++) {
				for (int iy = 0; iy < cellNum.y; iy++) {
					var statusLst1 = statusLst[ix, iy];
					if (statusLst1 == null) { continue; }
					for (int ii = 0; ii < statusLst1.Length; ii++) {
						matLst[ii] = statusMatLst_[(int)statusLst1[ii]];
					}
					Icons_[ix,iy] = (statusLst1 != null)? new IconsPerCell(rMBldr_, matLst, statusLst1.Length, get3DPosFromCellIdx(new Int2(ix,iy), cellNum, cellR) + new Vector3(0.0f, posOfsY3D, 0.0f), offsetY_, marginX_)
					                                    : null;
				}
			}
			rMBldr_.flash(body_, renderer_);
			// A 1000-unit box around the origin gives the combined mesh bounds wide enough that it
			// is not culled.
			body_.bounds = new Bounds(new Vector3(0.0f,0.0f,0.0f), new Vector3(1000,1000,1000));			
		}

		/// <summary>
		/// Reports two UV data sets per vertex; each addVert above passes two Vector2 values.
		/// </summary>
		protected override int UVDataNum { get { return 2; } }

	}

}
