/*
 * Draws the outline of a rounded rectangle as a band of constant width along the rect's edges,
 * with quarter-circle corners split into roundDivCnt steps. OnPopulateMesh reduces the optional
 * sprite to a fixed U and a V range and passes it, with the rect and shape settings, to the reused
 * Populater. Populater.build places the vertices at both ends of the four sides in a pooled array,
 * emits them, then adds the straight side quads and the corner arcs. V runs from the top of that
 * range at the outer edge to its bottom at the inner edge, with the middle rows at its midpoint.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace Common.UI.Unit
{
	[ExecuteInEditMode]
	public class RoundSquareLine : MaskableGraphic, ICanvasRaycastFilter
	{
		//! for accessor
		[HideInInspector][SerializeField] private Sprite sprite_;
		public Sprite Sprite
		{
			get { return this.sprite_;					}
			set { if (Core.SetPropertyUtility.SetClass(ref this.sprite_, value)) { SetAllDirty(); } }
		}
		/// <summary>
		/// Falls back from the sprite's texture to the material's main texture, then to the
		/// built-in white texture.
		/// </summary>
		public override Texture mainTexture
		{
			get
			{
				if (this.sprite_ == null)
				{
					if (this.material != null && this.material.mainTexture != null)
					{
						return this.material.mainTexture;
					}else{
						return s_WhiteTexture;
					}
				}else{
					return this.sprite_.texture;
				}
			}
		}
		[HideInInspector][SerializeField] private float width_ = 5.0f;
		public float Width{ get{ return this.width_; } set{ if (Core.SetPropertyUtility.SetStruct(ref this.width_, value)) { SetVerticesDirty(); } }}
		[HideInInspector][SerializeField] private float edgeMargin_ = 1.0f;
		public float EdgeMargin{ get{ return this.edgeMargin_; } set{ if (Core.SetPropertyUtility.SetStruct(ref this.edgeMargin_, value)) { SetVerticesDirty(); } }}
		[HideInInspector][SerializeField] private float roundR_ = 7.0f;
		public float RoundR{ get{ return this.roundR_; } set{ if (Core.SetPropertyUtility.SetStruct(ref this.roundR_, value)) { SetVerticesDirty(); } }}
		[HideInInspector][SerializeField] private int roundDivCnt_ = 20;
		public int RoundDivCnt{ get{ return this.roundDivCnt_; } set{ if (Core.SetPropertyUtility.SetStruct(ref this.roundDivCnt_, value)) { SetVerticesDirty(); } }}

		private Populater populater_ = new Populater();

		protected RoundSquareLine()
		{
			useLegacyMeshGeneration = false;
		}

		//! サイズをGraphic.mainTextureに合わせることはしない
		public override void SetNativeSize()
		{
		}
		
		public  bool  forceCutoffRaycast = true;
		bool  ICanvasRaycastFilter.IsRaycastLocationValid(Vector2 sp, Camera ec) { return !this.forceCutoffRaycast; }

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			var r = this.GetPixelAdjustedRect();
			var fillRect = default(Rect);
			if (this.sprite_ == null)
			{
				fillRect = new Rect(0.0f, 0.0f, 0.0f, 1.0f);
			}else{
				var tSize = new Vector2(this.sprite_.texture.width, this.sprite_.texture.height);
				var wRect = this.sprite_.rect;
				// U is the horizontal centre of the sprite rect in texture space and V spans its
				// rows, so one column of texels is sampled.
				var cx    = (wRect.x + wRect.xMax) / 2.0f / tSize.x;
				fillRect  = new Rect(cx, wRect.y / tSize.y, 0.0f, wRect.height / tSize.y);
			}
			populater_.build(vh, new Populater.ShapeParam(ref r, this.width_, this.roundR_, this.roundDivCnt_, fillRect, this.edgeMargin_), this.color);
		}

		private class Populater
		{
			/// <summary>
			/// Sides run clockwise top, right, bottom, left. t is each side's outward direction and
			/// n runs along it clockwise; l and r link to the previous and next side.
			/// </summary>
			public LineSet[]  lineSets;

			public Populater()
			{
				this.lineSets = new LineSet[] {
					new LineSet(){ n = new Vector2(1, 0), t = new Vector2(0, 1) },
					new LineSet(){ n = new Vector2(0, -1), t = new Vector2(1, 0) },
					new LineSet(){ n = new Vector2(-1, 0), t = new Vector2(0, -1) },
					new LineSet(){ n = new Vector2(0, 1), t = new Vector2(-1, 0) }
				};
				for (int i = 0;  i < 4; i++) {
					this.lineSets[i].l = this.lineSets[(i+3)%4];
					this.lineSets[i].r = this.lineSets[(i+1)%4];
				}
			}

			public int VertCnt{ get{ return vh_.currentVertCount; } }

			/// <summary>
			/// vh_, shapePrm_ and col_ are working state read by the helper methods during this
			/// call.
			/// </summary>
			public void build( VertexHelper vh, ShapeParam shapePrm, Color col )
			{
				vh.Clear();
				this.vh_          = vh;
				this.shapePrm_    = shapePrm;
				this.col_         = col;
				this.priVertVCnt_ = 0;

				foreach (var ls in lineSets) {
					ls.vLT  = allocPriVert(1.0f);
					ls.vLMT = allocPriVert(0.5f);
					ls.vLMB = (!shapePrm.draw3Line) ? ls.vLMT : allocPriVert(0.5f);
					ls.vLB  = allocPriVert(0.0f);
					// lp and rp are the corner arc centres at the side's two ends, inset roundR
					// from both outer edges.
					ls.lp   = calcVPos(-ls.n, ls.t, shapePrm.roundR);
					ls.rp   = calcVPos(+ls.n, ls.t, shapePrm.roundR);
				}

				{
					var lw = (shapePrm.width / 2f);
					// rm is the outer middle row's depth, capped at half the width, and lm is the
					// inner middle row. With width 5 and edgeMargin 1, rm is 1 and lm is 4; with
					// three rows lm equals rm.
					var rm = Mathf.Min(lw, shapePrm.edgeMargin);
					var lm = (!shapePrm.draw3Line) ? rm : (shapePrm.width-rm);

					foreach (var ls in lineSets) {
						// When roundR is no larger than a row's depth, calcVPos insets both ends
						// by that depth on both axes, so the next side's vertex is reused as the
						// mitred corner point.
						ls.vRT  = (shapePrm.roundR <= 0.0f) ? ls.r.vLT  : allocPriVert(1.0f);
						ls.vRMT = (shapePrm.roundR <= rm  ) ? ls.r.vLMT : allocPriVert(0.5f);
						if (shapePrm.draw3Line) {
							ls.vRMB = (shapePrm.roundR <= lm  ) ? ls.r.vLMB : allocPriVert(0.5f);
						}else{
							ls.vRMB = ls.vRMT;
						}
						ls.vRB  = (shapePrm.roundR <= shapePrm.width) ? ls.r.vLB : allocPriVert(0.0f);
					}

					foreach (var ls in lineSets) {
						var rs = ls.l;
						setVPosCore(rs, ls, rs.vRT,  ls.vLT , 0.0f);
						setVPosCore(rs, ls, rs.vRMT, ls.vLMT, rm  );
						if (shapePrm.draw3Line) {
							setVPosCore(rs, ls, rs.vRMB, ls.vLMB, lm  );
						}
						setVPosCore(rs, ls, rs.vRB,  ls.vLB , shapePrm.width);
					}

					foreach (var ls in lineSets) {
						// An arc centre inside the band becomes a hub vertex whose V matches its
						// depth: rm 1 and roundR 0.5 give 0.75.
						if (0.0f < shapePrm.roundR && shapePrm.roundR < shapePrm.width) {
							var r = (shapePrm.roundR < rm) ? (1.0f-(shapePrm.roundR/rm)/2.0f) : ((shapePrm.roundR < lm) ? (0.5f) : (0.5f-((shapePrm.roundR-lm)/(shapePrm.width-lm))/2.0f) );
							ls.vLP = allocPriVert(r);
							ls.vLP.pos = ls.lp;
						}else{
							ls.vLP = null;
						}
					}

					foreach (var ls in lineSets) {
						ls.vRP = ls.r.vLP;
					}

					// Pool slots are emitted in allocation order right after vh.Clear, so each
					// PriVert.idx equals its VertexHelper index.
					for (int i = 0;  i < priVertVCnt_; ++i) {
						addVert(this.priVertsPool_[i].pos, this.priVertsPool_[i].uvYRate);
					}

					// Each band between two rows is one quad, or two quads split through the hubs
					// when the arc centre lies in that band.
					foreach (var ls in lineSets) {
						if (0.0f < shapePrm.roundR && shapePrm.roundR < rm) {
							addFace(ls.vLT.idx, ls.vLP.idx, ls.vRP.idx, ls.vRT.idx);
							addFace(ls.vLP.idx, ls.vLMT.idx, ls.vRMT.idx, ls.vRP.idx);
						}else{
							addFace(ls.vLT.idx, ls.vLMT.idx, ls.vRMT.idx, ls.vRT.idx);
						}
						if (shapePrm.draw3Line) {
							if (rm <= shapePrm.roundR && shapePrm.roundR < lm) {
								addFace(ls.vLMT.idx, ls.vLP.idx, ls.vRP.idx, ls.vRMT.idx);
								addFace(ls.vLP.idx, ls.vLMB.idx, ls.vRMB.idx, ls.vRP.idx);
							}else{
								addFace(ls.vLMT.idx, ls.vLMB.idx, ls.vRMB.idx, ls.vRMT.idx);
							}
						}
						if (lm <= shapePrm.roundR && shapePrm.roundR < shapePrm.width) {
							addFace(ls.vLMB.idx, ls.vLP.idx, ls.vRP.idx, ls.vRMB.idx);
							addFace(ls.vLP.idx, ls.vLB.idx, ls.vRB.idx, ls.vRP.idx);
						}else{
							addFace(ls.vLMB.idx, ls.vLB.idx, ls.vRB.idx, ls.vRMB.idx);
						}
					}

					// Each corner arc runs from this side's right end to the next side's left end.
					// Rows whose radius would reach past the arc centre fan into the hub, and rows
					// already mitred get no arc.
					if (0.0f < shapePrm.roundR) {
						foreach (var ls in lineSets) {
							var left = ls.r;
							var lT   = ls.vRT.idx;
							var lMT  = ls.vRMT.idx;
							var lMB  = ls.vRMB.idx;
							var lB   = ls.vRB.idx;
							for (int i = 1; i < shapePrm.roundDivCnt; ++i) {
								var r     = (Mathf.PI/2.0f) * i / shapePrm.roundDivCnt;
								var cr    = Mathf.Cos(r);
								var sr    = Mathf.Sin(r);
								// This is t rotated clockwise by i·90°/roundDivCnt; after the last
								// step, the next side's left-end vertices close the arc.
								var n     = new Vector2(ls.t.x*cr + ls.t.y*sr, ls.t.x*(-sr) + ls.t.y*cr);
								var pT    = ls.rp + n * (shapePrm.roundR);
								var pMT   = ls.rp + n * (shapePrm.roundR-rm);
								var pMB   = ls.rp + n * (shapePrm.roundR-lm);
								var pB    = ls.rp + n * (shapePrm.roundR-shapePrm.width);
								var T     = addVert(pT , 1.0f);
								if (shapePrm.roundR < rm) {
									addFace(ls.vRP.idx, T, lT);
								}else{
									var MT  = addVert(pMT, 0.5f);
									addFace(lMT, MT, T, lT);
									if (shapePrm.draw3Line) {
										if (shapePrm.roundR < lm) {
											addFace(ls.vRP.idx, MT, lMT);
										}else{
											var MB  = addVert(pMB, 0.5f);
											addFace(lMB, MB, MT, lMT);
											if (shapePrm.roundR < shapePrm.width) {
												addFace(ls.vRP.idx, MB, lMB);
											}else{
												var B = addVert(pB, 0.0f);
												addFace(lB, B, MB, lMB);
												lB = B;
											}
											lMB = MB;
										}
									}else if (shapePrm.roundR < shapePrm.width) {
										addFace(ls.vRP.idx, MT, lMT);
									}else{
										var B = addVert(pB, 0.0f);
										addFace(lB, B, MT, lMT);
										lB = B;
									}
									lMT = MT;
								}
								lT  = T;
							}

							// With roundDivCnt of 1 or less, the loop is skipped and these faces
							// join the side's right end straight to the next side.
							if (shapePrm.roundR < rm) {
								addFace(ls.vRP.idx, left.vLT.idx, lT);
							}else{
								addFace(lMT , left.vLMT.idx, left.vLT.idx , lT);
								if (shapePrm.draw3Line) {
									if (shapePrm.roundR < lm) {
										addFace(ls.vRP.idx, left.vLMT.idx, lMT);
									}else{
										addFace(lMB, left.vLMB.idx, left.vLMT.idx, lMT);
										if (shapePrm.roundR < shapePrm.width) {
											addFace(ls.vRP.idx, left.vLMB.idx, lMB);
										}else{
											addFace(lB, left.vLB.idx, left.vLMB.idx, lMB);
										}
									}
								}else if (shapePrm.roundR < shapePrm.width) {
									addFace(ls.vRP.idx, left.vLMT.idx, lMT);
								}else{
									addFace(lB, left.vLB.idx, left.vLMT.idx, lMT);
								}
							}
						}
					}
				}
			}

			private int addVert( Vector2 pos, float uvYRate )
			{
				vh_.AddVert(pos, col_, new Vector2(this.shapePrm_.spRect.x, this.shapePrm_.spRect.y + this.shapePrm_.spRect.height*uvYRate));
				return vh_.currentVertCount-1;
			}

			public void addFace( int idx0, int idx1, int idx2 )
			{
				vh_.AddTriangle(idx0, idx1, idx2);
			}

			/// <summary>
			/// Split into two triangles sharing diagonal idx0–idx2.
			/// </summary>
			public void addFace( int idx0, int idx1, int idx2, int idx3 )
			{
				vh_.AddTriangle(idx0, idx1, idx2);
				vh_.AddTriangle(idx0, idx2, idx3);
			}

			public struct ShapeParam
			{
				public readonly Rect  srcRect;
				public readonly Vector2  center;
				public readonly Vector2  r;
				public readonly float width;
				public readonly float roundR;
				public readonly int  roundDivCnt;
				public readonly Rect  spRect;
				public readonly float edgeMargin;
				public readonly bool  draw3Line;
				public ShapeParam( ref Rect iSrcRect, float width, float roundR, int roundDivCnt, Rect spRect, float edgeMargin ) {
					this.srcRect     = iSrcRect;
					this.center      = this.srcRect.center;
					this.r           = this.srcRect.size/2.0f;
					this.width       = width;
					this.roundR      = roundR;
					this.roundDivCnt = roundDivCnt;
					this.spRect      = spRect;
					this.edgeMargin  = edgeMargin;
					// With width 5, edgeMargin 1 gives four rows, while edgeMargin 2.5 merges the
					// middle rows into three.
					this.draw3Line   = (this.edgeMargin*2.0f < width);
				}
			}

			/// <summary>
			/// L and R are a side's start and end, T, MT, MB and B are the rows from outer to inner
			/// edge, and P is the arc-centre hub.
			/// </summary>
			public class LineSet
			{
				public PriVert vLT;
				public PriVert vRT;
				public PriVert vLMT;
				public PriVert vRMT;
				public PriVert vLMB;
				public PriVert vRMB;
				public PriVert vLB;
				public PriVert vRB;
				public PriVert vLP;
				public PriVert vRP;
				public LineSet l;
				public LineSet r;
				public Vector2 n;
				public Vector2 t;
				public Vector2 lp;
				public Vector2 rp;
			}

			public class PriVert
			{
				public Vector2 pos;
				public float uvYRate;
				public readonly int idx;
				public PriVert( int idx ) {
					this.idx = idx;
				}
			}

			private VertexHelper vh_;
			private ShapeParam   shapePrm_;
			private Color col_;

			/// <summary>
			/// Each side allocates at most nine slots (four rows per end plus a hub), and 36 for
			/// four sides is the pool size. The count restarts at each build.
			/// </summary>
			private PriVert[] priVertsPool_ = Enumerable.Range(1,36).Select(i=>new PriVert(i-1)).ToArray();
			private int  priVertVCnt_;

			private void setVPosCore( LineSet l, LineSet r, PriVert lv, PriVert rv, float tOfs )
			{
				rv.pos = calcVPos(-r.n, r.t, tOfs);
				lv.pos = calcVPos(+l.n, l.t, tOfs);
			}

			/// <summary>
			/// Starts at the rect corner given by n and t and moves inward tOfs along t and
			/// max(roundR, tOfs) along n, so rows shallower than the radius stop where the arc
			/// begins.
			/// </summary>
			private Vector2 calcVPos( Vector2 n, Vector2 t, float tOfs )
			{
				return shapePrm_.center + new Vector2(t.x*shapePrm_.r.x, t.y*shapePrm_.r.y) - t*tOfs
					 + new Vector2(n.x*shapePrm_.r.x, n.y*shapePrm_.r.y) - n*Mathf.Max(shapePrm_.roundR, tOfs);
			}

			private PriVert allocPriVert( float uvYRate )
			{
				var v     = priVertsPool_[priVertVCnt_++];
				v.uvYRate = uvYRate;
				return v;
			}
		}
	}
}
