/*
 * Builds and drives the ground layer of a hex-grid map. build turns a grid of HexData into one
 * nullable GlidType per cell plus a list of status icons per cell, and buildCore turns these into
 * inputs for a stack of meshes (base, upper, search highlight, net, labels, status icons) and two
 * statue layers. Cells sit in offset columns spaced by cellR_+cellMargin_, and getCellIdx,
 * getGndPos and checkHexIsTouched convert and compare positions in that layout. build must run
 * before showSearchGlid, because it reads the types and the search array that buildCore allocates.
 * update takes a frame delta and camera data, moves the net mesh with the camera and ticks the
 * fader and statues.
 */
using UnityEngine;

using PMath;
using Diagnostics;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/Root")]
	public sealed class Root : MonoBehaviourEx {
		/// <summary>
		/// One shared visual used for every cell that has a type in the base layer; cells with a
		/// null type get no base.
		/// </summary>
		[SerializeField] private Cell.VisInfo baseCVI_;
		[SerializeField] private VisInfoSetList visInfos_;
		[SerializeField] private CellMesh cMeshBase_;
		[SerializeField] private CellMesh cMeshUpper_;
		[SerializeField] private CellMesh cMeshSearch_;
		[SerializeField] private NetMesh nMesh_;
		[SerializeField] private LabelMesh lMesh_;
		[SerializeField] private StIconMesh siMesh_;
		[SerializeField] private StatueMdl.Root4Simple statues_;
		[SerializeField] private StatueMdl.Root4KeyHint statuesKeyHint_;
		[SerializeField] private MatFaderCtrl matFaderCtrl_;
		/// <summary>
		/// All cell spacing uses cellR_+cellMargin_ as its unit, so the margin widens the gap
		/// between hexes without changing the shapes passed to the cell meshes.
		/// </summary>
		[SerializeField] private float cellR_=1.0f;
		[SerializeField] private float cellMargin_=0.08f;
		[SerializeField] private float lblOfsY3D_=1.0f;

		private const float sqrt3d2_ = 0.8660254f;

		/// <summary>
		/// Null until the first build; buildCore checks it to decide whether the meshes still need
		/// their one-time setup.
		/// </summary>
		private GlidType?[,] glidTypes_ = null;
		/// <summary>
		/// Reallocated and cleared by each build, then filled by showSearchGlid; only Hidden cells
		/// ever get a search visual.
		/// </summary>
		private Cell.VisInfo[,] cMeshSearchVI_;
		private Int2 cellNum_;

		public float CellR { get { return cellR_; } }
		public float CellMargin { get { return cellMargin_; } }
		public Int2 CellNum { get { return cellNum_; } }
		public Vector2 MeshSize {
			// Width in units follows the column layout; height is sqrt(3)/2*(2*rows+1) units, so 4
			// rows give 0.866*9 ≈ 7.79 units.
			get { return new Vector2((cellNum_.x+1)/2*2+cellNum_.x/2, (sqrt3d2_*(cellNum_.y*2+1))) * (cellR_+cellMargin_); }
		}
		

		public Int2 getCellIdx(Vector3 gndPos) {
			// Columns are 1.5 units apart and centred on the origin. With 5 columns, x=0 gives
			// round(0+2)=2, the middle column.
			int x = Mathf.RoundToInt( gndPos.x / (cellR_+cellMargin_) / 1.5f + 0.5f*(cellNum_.x-1) );
			// Odd columns are shifted half a row before dividing by the row pitch of sqrt(3)
			// units. With 4 rows, z=0 in an even column gives round(2.25-0.5)=2.
			int z = Mathf.RoundToInt( (gndPos.z - ((x%2==0)? 0.0f : (cellR_*0.866025f))) / ((cellR_+cellMargin_)*1.73205f) + 0.5f*(cellNum_.y+0.5f) - 0.5f );
			// Rows are flipped so row 0 lies at the largest z; the example row 2 becomes 4-1-2=1.
			z = cellNum_.y - 1 - z;
			return new Int2(x, z);
		}

		public Vector3 getGndPos(Int2 cellIdx) {
			// Maps an index back to a ground position through the shared MeshBase helper, using
			// the same spacing unit as the meshes.
			return MeshBase.get3DPosFromCellIdx(cellIdx, cellNum_, cellR_+cellMargin_);
		}

		/// <summary>
		/// Input is indexed [column,row]; a null entry is treated like a Secret one, with no type
		/// and no icons.
		/// </summary>
		public void build(HexData[,] hexDatas) {
			int w = hexDatas.GetLength(0);
			int h = hexDatas.GetLength(1);
			GlidType?[,] glidTypes = new GlidType?[w,h];
			StIconMesh.Status[,][] statusLst = new StIconMesh.Status[w,h][];
			var stLst = new System.Collections.Generic.List<StIconMesh.Status>();
			for (int ix = 0; ix < w; ++ix) {
				for (int iy = 0; iy < h; ++iy) {
					// Null means the cell is not drawn at all; it stays null for Secret cells and
					// for end cells in a status the goal branch doesn't list.
					GlidType? gType = default;
					HexData hexData = hexDatas[ix, iy];
					stLst.Clear();
					if (hexData != null) {
						if (hexData.CurStatus == HexData.Status.Secret) {
							gType = default;
						}
						else if (hexData.CurStatus == HexData.Status.Disable) {
							gType = GlidType.Hidden;
						}
						else if (hexData.IsTimed) {
							gType = (hexData.CurStatus == HexData.Status.Lock)? GlidType.LockedTimed : GlidType.Timed;
						}
						else if (hexData.IsGuarded) {
							gType = (hexData.CurStatus==HexData.Status.Lock)? GlidType.LockedGuard : GlidType.Guard;
						}
						else if (hexData.termType == Frontier_HexTableAccessor.TermType.Start) {
							gType = GlidType.Start;
						}
						else if (hexData.termType == Frontier_HexTableAccessor.TermType.End) {
							// A cleared goal takes the reached look of its hex type (Scenario,
							// MiniGame, otherwise battle); Lock and UnLock give the locked and
							// open goal.
							gType = (hexData.CurStatus==HexData.Status.Clear)? ((hexData.hexType==Frontier_HexTableAccessor.HexType.Scenario)? GlidType.ReachedScena
																							  :(hexData.hexType==Frontier_HexTableAccessor.HexType.MiniGame)? GlidType.ReachedMinigame
																							  : GlidType.ReachedBtl)
							                         : (hexData.CurStatus==HexData.Status.Lock)? GlidType.LockedGoal
							                         : (hexData.CurStatus==HexData.Status.UnLock)? GlidType.Goal
							                         : gType;
						}
						else if (hexData.CurStatus == HexData.Status.Clear) {
							// Cleared cells with a voice line still to show get the Hitokoe
							// variant; Scenario, MiniGame and Endless reach the error stop here.
							if (hexData.hitokoeId != 0 && hexData.showHitokoeAgain) {
								switch (hexData.hexType) {
								case Frontier_HexTableAccessor.HexType.Enemy:
								case Frontier_HexTableAccessor.HexType.Boss:
								case Frontier_HexTableAccessor.HexType.Rare:
									gType = GlidType.ReachedHitokoeBtl;
									break;
								case Frontier_HexTableAccessor.HexType.Normal:
								case Frontier_HexTableAccessor.HexType.Bonus:
								case Frontier_HexTableAccessor.HexType.Heal:
								case Frontier_HexTableAccessor.HexType.PowUpEne:
								case Frontier_HexTableAccessor.HexType.PowUpAct:
								case Frontier_HexTableAccessor.HexType.PowUpRwd:
								case Frontier_HexTableAccessor.HexType.PowDwnEne:
								case Frontier_HexTableAccessor.HexType.PowDwnAct:
								case Frontier_HexTableAccessor.HexType.PowDwnRwd:
									gType = GlidType.ReachedHitokoeNml;
									break;
								default:
									Error.stop("invalid hexType:"+hexData.hexType);
									break;
								}
							}
							else {
								switch (hexData.hexType) {
								case Frontier_HexTableAccessor.HexType.Scenario:   gType = GlidType.ReachedScena;    break;
								case Frontier_HexTableAccessor.HexType.MiniGame:   gType = GlidType.ReachedMinigame; break;
								case Frontier_HexTableAccessor.HexType.Enemy:
								case Frontier_HexTableAccessor.HexType.Boss:
								case Frontier_HexTableAccessor.HexType.Rare:       gType = GlidType.ReachedBtl; break;
								case Frontier_HexTableAccessor.HexType.Normal:
								case Frontier_HexTableAccessor.HexType.Bonus:
								case Frontier_HexTableAccessor.HexType.Heal:
								case Frontier_HexTableAccessor.HexType.PowUpEne:
								case Frontier_HexTableAccessor.HexType.PowUpAct:
								case Frontier_HexTableAccessor.HexType.PowUpRwd:
								case Frontier_HexTableAccessor.HexType.PowDwnEne:
								case Frontier_HexTableAccessor.HexType.PowDwnAct:
								case Frontier_HexTableAccessor.HexType.PowDwnRwd:  gType = GlidType.ReachedNml; break;
								case Frontier_HexTableAccessor.HexType.Endless:    gType = GlidType.ReachedEndless; break;
								default:
									Error.stop("invalid hexType:"+hexData.hexType);
									break;
								}
							}
						}
						else if (hexData.CurStatus == HexData.Status.Lock) {
							switch (hexData.hexType) {
							case Frontier_HexTableAccessor.HexType.Scenario:   gType = GlidType.LockedScena;    break;
							case Frontier_HexTableAccessor.HexType.MiniGame:   gType = GlidType.LockedMinigame; break;
							case Frontier_HexTableAccessor.HexType.Normal:     gType = GlidType.LockedBlank;   break;
							case Frontier_HexTableAccessor.HexType.Enemy:      gType = GlidType.LockedEnemy;   break;
							case Frontier_HexTableAccessor.HexType.Boss:       gType = GlidType.LockedBoss;    break;
							case Frontier_HexTableAccessor.HexType.Rare:       gType = GlidType.LockedRare;    break;
							case Frontier_HexTableAccessor.HexType.Heal:       gType = GlidType.LockedHeal;    break;
							case Frontier_HexTableAccessor.HexType.Bonus:      gType = GlidType.LockedItem;    break;
							case Frontier_HexTableAccessor.HexType.Endless:    gType = GlidType.LockedEndless; break;

							case Frontier_HexTableAccessor.HexType.PowUpEne:   gType = GlidType.LockedPowUpEne;    break;
							case Frontier_HexTableAccessor.HexType.PowUpAct:   gType = GlidType.LockedPowUpAct;    break;
							case Frontier_HexTableAccessor.HexType.PowUpRwd:   gType = GlidType.LockedPowUpRwd;    break;
							case Frontier_HexTableAccessor.HexType.PowDwnEne:  gType = GlidType.LockedPowDwnEne;   break;
							case Frontier_HexTableAccessor.HexType.PowDwnAct:  gType = GlidType.LockedPowDwnAct;   break;
							case Frontier_HexTableAccessor.HexType.PowDwnRwd:  gType = GlidType.LockedPowDwnRwd;   break;
							default:
								Error.stop("invalid hexType:"+hexData.hexType);
								break;
							}
						}
						else if (hexData.CurStatus == HexData.Status.UnLock) {
							switch (hexData.hexType) {
							case Frontier_HexTableAccessor.HexType.Scenario:   gType = GlidType.Scena;    break;
							case Frontier_HexTableAccessor.HexType.MiniGame:   gType = GlidType.MiniGame; break;
							case Frontier_HexTableAccessor.HexType.Normal:     gType = GlidType.Blank;   break;
							case Frontier_HexTableAccessor.HexType.Enemy:      gType = GlidType.Enemy;   break;
							case Frontier_HexTableAccessor.HexType.Boss:       gType = GlidType.Boss;    break;
							case Frontier_HexTableAccessor.HexType.Rare:       gType = GlidType.Rare;    break;
							case Frontier_HexTableAccessor.HexType.Heal:       gType = GlidType.Heal;    break;
							case Frontier_HexTableAccessor.HexType.Bonus:      gType = GlidType.Item;    break;
							case Frontier_HexTableAccessor.HexType.Endless:    gType = GlidType.Endless; break;

							case Frontier_HexTableAccessor.HexType.PowUpEne:   gType = GlidType.PowUpEne;    break;
							case Frontier_HexTableAccessor.HexType.PowUpAct:   gType = GlidType.PowUpAct;    break;
							case Frontier_HexTableAccessor.HexType.PowUpRwd:   gType = GlidType.PowUpRwd;    break;
							case Frontier_HexTableAccessor.HexType.PowDwnEne:  gType = GlidType.PowDwnEne;   break;
							case Frontier_HexTableAccessor.HexType.PowDwnAct:  gType = GlidType.PowDwnAct;   break;
							case Frontier_HexTableAccessor.HexType.PowDwnRwd:  gType = GlidType.PowDwnRwd;   break;
							default:
								Error.stop("invalid hexType:"+hexData.hexType);
								break;
							}
						}
						else {
							// Any status other than those handled above stops with an error.
							Error.stop("");
						}

						// Status icons are only added for unlocked cells. Index 0 and 1 of
						// evalVals count only for battle cells and index 2 for any type but
						// Normal; a negative value picks the down icon, otherwise the up icon.
						if (hexData.CurStatus == HexData.Status.UnLock) {
							var variations = hexData.CurBuff.evalVals;
							if (hexData.isBattle) {
								if (variations[0]!=null) { stLst.Add( (variations[0]<0)? StIconMesh.Status.PowDwnEne :  StIconMesh.Status.PowUpEne); }
								if (variations[1]!=null) { stLst.Add( (variations[1]<0)? StIconMesh.Status.PowDwnAct :  StIconMesh.Status.PowUpAct); }
							}
							if (hexData.hexType != Frontier_HexTableAccessor.HexType.Normal) {
								if (variations[2]!=null) { stLst.Add( (variations[2]<0)? StIconMesh.Status.PowDwnRwd :  StIconMesh.Status.PowUpRwd); }
							}
						}
					}
					glidTypes[ix, iy] = gType;
					// stLst is reused for every cell, so its contents are copied out with ToArray;
					// cells without icons store null, which StIconMesh skips.
					statusLst[ix, iy] = (stLst.Count != 0)? stLst.ToArray() : null;
				}
			}
			buildCore(hexDatas, glidTypes, statusLst);
		}

		/// <summary>
		/// Clears every search visual, then marks the Hidden cells inside a hex-shaped area around
		/// the centre cell.
		/// </summary>
		public void showSearchGlid(int centerX, int centerZ, int range) {
			for (int ix = 0; ix < cellNum_.x; ix++) {
				for (int iy = 0; iy < cellNum_.y; iy++) {
					cMeshSearchVI_[ix, iy] = null;
				}
			}
			for (int tt = 0; tt != range*2; tt++) {
				// Rows alternate around centerZ, with the side set by the parity of tt+centerX.
				// With centerX=0, centerZ=5 and range=2, tt from 0 to 3 visits rows 5, 4, 6 and 3,
				// since integer division truncates toward zero.
				int iy = centerZ + (((tt+centerX)%2!=0)? -(tt+1) : (tt+1))/2;
				if (iy < 0 || cellNum_.y <= iy) { continue; }
				// The column half-width narrows for the last rows: in that example ixOfs is 2, 2,
				// 1 and 0, giving columns -1 to 1, -1 to 1, only 0, and none.
				int ixOfs = System.Math.Min( (range*2-1)-tt, range );
				for (int ix = centerX - ixOfs+1; ix < centerX + ixOfs; ix++) {
					if (ix < 0 || cellNum_.x <= ix) { continue; }
					// Indexes outside the grid were skipped above; only Hidden cells get the
					// Search visual, so other cells in range keep no highlight.
					if (glidTypes_[ix, iy] == GlidType.Hidden) {
						cMeshSearchVI_[ix, iy] = visInfos_.get(GlidType.Search).CellVis;
					}
				}
			}
			cMeshSearch_.rebuild (cellR_, cellMargin_, cMeshSearchVI_);
		}

		public static bool checkHexIsTouched(Int2 posA, Int2 posB) {
			if (1 < System.Math.Abs(posA.x-posB.x)) { return false; }
			// Same column: neighbours are within one row, and a cell counts as touching itself.
			if (posA.x == posB.x) { return System.Math.Abs(posA.y - posB.y) <= 1; }

			// Neighbouring column: which two rows touch depends on posB's column parity. For
			// posB=(2,3), A in column 3 touches at rows 3 and 4; for posB=(3,3), A in column 2
			// touches at rows 2 and 3.
			var rx = posA.y-posB.y+posB.x%2;
			return rx == 0 || rx == 1;
		}

		public void update(float dt, CamController.CamData camData) {
			var pos = camData.Pos;
			var frwd = camData.Rot * new Vector3(0.0f, 0.0f, 1.0f);
			// Distance along the camera's forward direction to the ground plane y=0; it is
			// positive only when the camera faces the plane.
			var cr = -pos.y/frwd.y;
			if (0.0f < cr) {
				var gPos = pos + cr * frwd;
				var xUnit = cellR_ + cellMargin_;
				var zUnit = xUnit * (2 * sqrt3d2_);
				// The point the camera looks at is truncated to whole x and z units, so the net
				// mesh follows the camera in steps of one cell pitch, with a fixed shift of 0.75
				// rows in z.
				nMesh_.transform.localPosition = new Vector3((int)(gPos.x/xUnit)*xUnit, 0, ((int)(gPos.z/zUnit) - 0.75f)*zUnit);
			}
			// These run every update, even when the camera does not face the ground.
			matFaderCtrl_.update();

			statues_.update(dt, camData);
			statuesKeyHint_.update(dt, camData);
		}


		/// <summary>
		/// True once buildCore has stored a type grid.
		/// </summary>
		private bool IsInitialized { get { return !(glidTypes_ == null); } }

		private void buildCore (HexData[,] hexDatas, GlidType?[,] glidTypes, StIconMesh.Status[,][] statusLst) {
			// The mesh components are set up only on the first build; later builds go straight to
			// rebuild.
			if (glidTypes_ == null) {
				cMeshBase_.setup();
				cMeshUpper_.setup();
				cMeshSearch_.setup();
				nMesh_.setup();
				lMesh_.setup();
				siMesh_.setup();
			}
			glidTypes_ = glidTypes;
			// The grid size always comes from the new types, so a build may change the map's
			// dimensions.
			cellNum_ = new Int2(glidTypes.GetLength(0), glidTypes.GetLength(1));

			var cMeshBaseVI   = new Cell.VisInfo   [cellNum_.x, cellNum_.y];
			var cMeshUpperVI  = new Cell.VisInfo   [cellNum_.x, cellNum_.y];
			cMeshSearchVI_    = new Cell.VisInfo   [cellNum_.x, cellNum_.y];
			var lMeshLblMat   = new Material       [cellNum_.x, cellNum_.y];
			var statuePrefabs = new StatueMdl.Elem [cellNum_.x, cellNum_.y];

			for (int ix = 0; ix < cellNum_.x; ix++) {
			for (int iy = 0; iy < cellNum_.y; iy++) {
				// Cells without a type get no base, upper, label or statue; typed cells take all
				// three from the VisInfoSetList entry for their type.
				if (!glidTypes_[ix, iy].HasValue) {
					cMeshBaseVI  [ix, iy] = null;
					cMeshUpperVI [ix, iy] = null;
					lMeshLblMat  [ix, iy] = null;
					statuePrefabs[ix, iy] = null;
				}
				else {
					cMeshBaseVI[ix, iy] = baseCVI_;
					cMeshUpperVI[ix, iy] = visInfos_.get(glidTypes[ix, iy].Value).CellVis;
					lMeshLblMat[ix, iy] = visInfos_.get(glidTypes[ix, iy].Value).LabelMat;
					statuePrefabs[ix, iy] = visInfos_.get(glidTypes[ix, iy].Value).Statue;
				}
			}
			}

			cMeshBase_  .rebuild(cellR_, cellMargin_, cMeshBaseVI);
			cMeshUpper_ .rebuild(cellR_, cellMargin_, cMeshUpperVI);
			// The search layer is rebuilt empty here, so each build removes any earlier search
			// highlight.
			cMeshSearch_.rebuild(cellR_, cellMargin_, cMeshSearchVI_);
			nMesh_      .rebuild(cellR_+cellMargin_);
			lMesh_      .rebuild(cellR_+cellMargin_, lblOfsY3D_, lMeshLblMat);
			statues_    .rebuild(cellR_+cellMargin_, hexDatas, statuePrefabs);
			statuesKeyHint_.rebuild(cellR_+cellMargin_, hexDatas);
			siMesh_     .rebuild(cellR_+cellMargin_, lblOfsY3D_, statusLst);
			// Runs last so the fader receives the renderers of the meshes that were just rebuilt.
			matFaderCtrl_.rebuild(cMeshBase_.Renderer, cMeshUpper_.Renderer, lMesh_.Renderer, nMesh_.Renderer);
		}
	}
}
