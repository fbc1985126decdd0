/*
 * Draws a UI graphic as one flat octagon: a rectangle with its four corners cut diagonally, which
 * a fill rate can shrink toward one of nine anchor positions. OnPopulateMesh builds the fill
 * rectangle from the pixel-adjusted rect, the anchor pivot and the fill rate, then trims it when
 * it is narrower than the corner size. It then derives a separate cut for each corner and hands
 * everything to populateMeshCore. The setters mark vertices dirty only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.UI.Unit
{
	[ExecuteInEditMode]
	public class Octagon : MaskableGraphic, ICanvasRaycastFilter
	{
		//! for accessor
		[HideInInspector][SerializeField] private float cornerSize_ = 4.0f;
		public float CornerSize{ get{ return cornerSize_; } }
		[HideInInspector][SerializeField] private float fillRate_ = 1.0f;
		public float FillRate{ get{ return fillRate_; } }
		/// <summary>
		/// Anchor n is stored as n + 0.5 and read back by truncating the float to the enum.
		/// </summary>
		[HideInInspector][SerializeField] private float fillAnchor_ = (float)TextAnchor.MiddleCenter + 0.5f;
		public TextAnchor FillAnchor{ get{ return (TextAnchor)fillAnchor_; } }
		public void setCornerSize( float value )
		{
			if (Core.SetPropertyUtility.SetStruct(ref this.cornerSize_, value)) { SetVerticesDirty(); }
		}
		public void setFillRate( float value )
		{
			if (Core.SetPropertyUtility.SetStruct(ref this.fillRate_, value)) { SetVerticesDirty(); }
		}
		public void setFillAnchor( TextAnchor value )
		{
			if (Core.SetPropertyUtility.SetStruct(ref this.fillAnchor_, (int)value + 0.5f)) { SetVerticesDirty(); }
		}

		protected Octagon()
		{
			useLegacyMeshGeneration = false;
		}

		//! サイズをGraphic.mainTextureに合わせることはしない
		public override void SetNativeSize()
		{
		}

		/// <summary>
		/// While true, every point is reported invalid, so this graphic never catches raycasts.
		/// </summary>
		public bool forceCutoffRaycast = true;
		bool ICanvasRaycastFilter.IsRaycastLocationValid(Vector2 sp, Camera ec) { return !this.forceCutoffRaycast; }

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			var r = this.GetPixelAdjustedRect();
			var af = this.getFillAnchorPivot();
			// Each axis is lerped from 1 toward fillRate_ by the pivot's distance from the centre.
			// With MiddleLeft (0, 0.5), fillRate_ 0.5 and a 100×40 rect, the width becomes 50 and
			// the height stays 40.
			var sz = new Vector2(r.size.x * Mathf.Lerp(1.0f, this.fillRate_, Mathf.Abs(af.x*2.0f-1.0f)), r.size.y * Mathf.Lerp(1.0f, this.fillRate_, Mathf.Abs(af.y*2.0f-1.0f)));
			var fillRect = new Rect((r.size.x - sz.x) * af.x + r.xMin, (r.size.y - sz.y) * af.y + r.yMin, sz.x, sz.y);
			// A fill narrower than the corner loses height by the shortfall. A centred pivot takes
			// it from both top and bottom; a pivot of 0 takes it only from the bottom, and a pivot
			// of 1 only from the top.
			if (sz.x < this.cornerSize_)
			{
				fillRect.yMin += (this.cornerSize_-sz.x) * System.Math.Min(2.0f - af.y * 2.0f, 1.0f);
				fillRect.yMax -= (this.cornerSize_-sz.x) * System.Math.Min(              af.y * 2.0f, 1.0f);
			}
			if (sz.y < this.cornerSize_)
			{
				fillRect.xMin += (this.cornerSize_-sz.y) * System.Math.Min(2.0f - af.x * 2.0f, 1.0f);
				fillRect.xMax -= (this.cornerSize_-sz.y) * System.Math.Min(              af.x * 2.0f, 1.0f);
			}
			// Trimming can invert the rect, so size is clamped at zero.
			sz = new Vector2(System.Math.Max(0.0f,fillRect.width), System.Math.Max(0.0f,fillRect.height));
			fillRect.size = sz;
			this.populateMeshCore(vh, fillRect, 
				populateCornerSize(new Vector2(0.0f, 0.0f), af, r.size, sz),
				populateCornerSize(new Vector2(1.0f, 0.0f), af, r.size, sz),
				populateCornerSize(new Vector2(0.0f, 1.0f), af, r.size, sz),
				populateCornerSize(new Vector2(1.0f, 1.0f), af, r.size, sz));
		}

		/// <summary>
		/// The lerp picks the gap between fill and outer rect on this corner's own sides (pivot
		/// share for left or bottom, the rest for right or top), and the cut shrinks by that gap so
		/// the fill's corners follow the outer diagonals. With cornerSize_ 4, a left gap of 3 and
		/// no bottom gap, the result is 1. It is capped by the fill's shorter side and floored at
		/// zero.
		/// </summary>
		private float populateCornerSize( Vector2 cornerAnchor, Vector2 pivot, Vector2 srcSize, Vector2 dstSize )
		{
			return System.Math.Max(System.Math.Min(System.Math.Min(this.cornerSize_, System.Math.Min(dstSize.x,dstSize.y)),
				System.Math.Min(this.cornerSize_ - Mathf.Lerp(pivot.x, 1.0f-pivot.x, cornerAnchor.x)*(srcSize.x - dstSize.x),
				                this.cornerSize_ - Mathf.Lerp(pivot.y, 1.0f-pivot.y, cornerAnchor.y)*(srcSize.y - dstSize.y))),0.0f);
		}

		private void populateMeshCore( VertexHelper vh, Rect r, float cornerSizeLB, float cornerSizeRB, float cornerSizeLT, float cornerSizeRT )
		{
			vh.Clear();

			var c = this.color;
			// Vertex pairs run bottom to top: 0–1 on the bottom edge, 2–3 and 4–5 at the ends of
			// the side edges, and 6–7 on the top edge.
			populateMeshCoreAddVert(vh, c, r,    r.min.x + cornerSizeLB, r.min.y);
			populateMeshCoreAddVert(vh, c, r,    r.max.x - cornerSizeRB, r.min.y);
			populateMeshCoreAddVert(vh, c, r,    r.min.x              , r.min.y + cornerSizeLB);
			populateMeshCoreAddVert(vh, c, r,    r.max.x              , r.min.y + cornerSizeRB);
			populateMeshCoreAddVert(vh, c, r,    r.min.x              , r.max.y - cornerSizeLT);
			populateMeshCoreAddVert(vh, c, r,    r.max.x              , r.max.y - cornerSizeRT);
			populateMeshCoreAddVert(vh, c, r,    r.min.x + cornerSizeLT, r.max.y);
			populateMeshCoreAddVert(vh, c, r,    r.max.x - cornerSizeRT, r.max.y);

			// The six triangles form three stacked quads.
			vh.AddTriangle(0,2,1);
			vh.AddTriangle(2,3,1);
			vh.AddTriangle(2,4,3);
			vh.AddTriangle(4,5,3);
			vh.AddTriangle(4,6,5);
			vh.AddTriangle(6,7,5);
		}

		private void populateMeshCoreAddVert( VertexHelper vh, Color32 c, Rect r, float posX, float posY )
		{
			vh.AddVert(new Vector3(posX, posY), c, new Vector2((posX - r.min.x) / r.width, (posY - r.min.y) / r.height));
		}

		protected Vector2 getFillAnchorPivot()
		{
			// An unlisted value warns and falls back to pivot (0, 0).
			switch ((TextAnchor)this.fillAnchor_) {
			case TextAnchor.UpperLeft     :  return new Vector2(0.0f, 1.0f);
			case TextAnchor.UpperCenter   :  return new Vector2(0.5f, 1.0f);
			case TextAnchor.UpperRight    :  return new Vector2(1.0f, 1.0f);
			case TextAnchor.MiddleLeft    :  return new Vector2(0.0f, 0.5f);
			case TextAnchor.MiddleCenter  :  return new Vector2(0.5f, 0.5f);
			case TextAnchor.MiddleRight   :  return new Vector2(1.0f, 0.5f);
			case TextAnchor.LowerLeft     :  return new Vector2(0.0f, 0.0f);
			case TextAnchor.LowerCenter   :  return new Vector2(0.5f, 0.0f);
			case TextAnchor.LowerRight    :  return new Vector2(1.0f, 0.0f);
			}
			Diagnostics.Error.warn("invalid anchor type:" + (TextAnchor)this.fillAnchor_);
			return Vector2.zero;
		}
	}
}
