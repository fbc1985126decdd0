/*
 * Converts between screen points and a RectTransform, passing the camera of its nearest parent
 * Canvas to RectTransformUtility. reset captures that camera once, so it must be called again if
 * the target moves to another canvas. The static helpers resize a rect while keeping its anchors.
 */
using UnityEngine;

namespace UI
{
	/// <summary>
	/// RectTransform とスクリーン座標の変換。所属する Canvas のカメラ（オーバーレイなら null）を使う。
	/// サイズ設定の static ヘルパーも持つ。
	/// </summary>
	public class RectTransTransformer
	{
		private RectTransform rectTrans_;
		private Camera camera_;

		public RectTransTransformer(RectTransform rectTrans)
		{
			reset(rectTrans);
		}

		public bool IsEnable
		{
			get { return rectTrans_ != null; }
		}

		/// <summary>対象を差し替え、Canvas のカメラを取り直す</summary>
		public void reset(RectTransform rectTrans)
		{
			rectTrans_ = rectTrans;
			var canvas = (rectTrans != null) ? rectTrans.GetComponentInParent<Canvas>() : null;
			camera_ = (canvas != null) ? canvas.worldCamera : null;
		}

		public Vector2 screenToLocal(Vector2 screenPos)
		{
			Vector2 local;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans_, screenPos, camera_, out local);
			return local;
		}

		/// <summary>スクリーン座標を、対象の面上の Canvas 単位の座標（ピボット基準）にする</summary>
		public Vector2 ScreenToCanvas(Vector2 screenPos)
		{
			return screenToLocal(screenPos);
		}

		public Vector3 screenToWorld(Vector2 screenPos)
		{
			// The local point on the rect's plane is turned back into world space by
			// TransformPoint.
			return rectTrans_.TransformPoint(screenToLocal(screenPos));
		}

		/// <summary>対象の矩形のスクリーン上の大きさと左下の位置</summary>
		public void getSizeAndOffsetPosOfScreen(out Vector2 size, out Vector2 pos)
		{
			var corners = new Vector3[4];
			rectTrans_.GetWorldCorners(corners);
			// GetWorldCorners gives bottom-left first and top-right third, so a bottom-left of
			// (100,50) and a top-right of (300,150) give pos (100,50) and size (200,100).
			pos = RectTransformUtility.WorldToScreenPoint(camera_, corners[0]);
			size = RectTransformUtility.WorldToScreenPoint(camera_, corners[2]) - pos;
		}

		public static void setRectSize(RectTransform rectTrans, Vector2 size)
		{
			setRectWidth(rectTrans, size.x);
			setRectHeight(rectTrans, size.y);
		}

		public static void setRectWidth(RectTransform rectTrans, float width)
		{
			// The size is applied along the current anchors, so stretched anchors stay as they are
			// and only the size delta changes.
			rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
		}

		public static void setRectHeight(RectTransform rectTrans, float height)
		{
			rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
		}
	}
}
