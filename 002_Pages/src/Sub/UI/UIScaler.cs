/*
 * Shrinks a RectTransform's local scale while growing its rect so its on-screen size stays the
 * same, and uses this to fit a Text's string into its width. Per axis, scale picks a sizeDelta
 * change for point anchors or a symmetric offset change for stretched anchors, then multiplies
 * localScale. setText measures the string and calls scale with the width ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sub.UI
{
	/// <summary>
	/// サイズが変わらない UI拡縮処理をまとめたクラス
	/// </summary>
	public static class UGUIKeepSizeScaler
	{
		/// <summary>
		/// 対象の UI の見た目のサイズを一定に保ったまま Scale を変更することができます.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="scale">Scale.</param>
		public static void scale(RectTransform target, float scale)
		{
			// A zero scale returns early, so the helpers never divide by zero.
			if (scale == 0) {
				return;
			}

			// Only the absolute value resizes the rect; the sign reaches localScale alone, so a
			// negative scale also mirrors.
			var scaleABS = Mathf.Abs(scale);

			// anchor が X軸方向に 1 つの点として定義される場合 (Top, Middle, Bottom)
			if (target.anchorMin.x == target.anchorMax.x) {
				scaleX(target, scaleABS);
			} else {
				scaleXWithAnchor(target, scaleABS);
			}
			
			// anchor が Y軸方向に 1 つの点として定義される場合 (Left, Center, Right)
			if (target.anchorMin.y == target.anchorMax.y) {
				scaleY(target, scaleABS);
			} else {
				scaleYWithAnchor(target, scaleABS);
			}


			// 指定された scale を掛けておく (もし node tree 上にさらに親要素がいれば、サイズは後で調整される)
			target.localScale = target.localScale * scale;
		}

		private static void scaleX(RectTransform target, float scale)
		{
			// サイズを変更するが見た目のサイズは変更前と同じ放置を維持する
			var sizeDelta = target.sizeDelta;
			// Example: width 200, scale 0.5 gives sizeDelta.x 400, drawn at 400 × 0.5 = 200.
			target.sizeDelta = new Vector2(sizeDelta.x / scale, sizeDelta.y);
		}

		private static void scaleXWithAnchor(RectTransform target, float scale)
		{
			// サイズを変更するが見た目のサイズは変更前と同じ放置を維持する
			var invScale = 1 / scale;
			var targetSize = target.rect;
			// Example: width 200, scale 0.5 gives delta −200 and half −100. Each edge moves out
			// 100, giving width 400 about the same centre.
			var delta = targetSize.width - (targetSize.width * invScale);
			var half = delta / 2;
			var offsetMin = target.offsetMin;
			var offsetMax = target.offsetMax;
			offsetMin.x += half;
			offsetMax.x -= half;
			target.offsetMin = offsetMin;
			target.offsetMax = offsetMax;
		}

		private static void scaleY(RectTransform target, float scale)
		{
			// サイズを変更するが見た目のサイズは変更前と同じ放置を維持する
			var sizeDelta = target.sizeDelta;
			target.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y / scale);
		}

		private static void scaleYWithAnchor(RectTransform target, float scale)
		{
			// サイズを変更するが見た目のサイズは変更前と同じ放置を維持する
			var invScale = 1 / scale;
			var targetSize = target.rect;
			var delta = targetSize.height - (targetSize.height * invScale);
			var half = delta / 2;
			var offsetMin = target.offsetMin;
			var offsetMax = target.offsetMax;
			offsetMin.y += half;
			offsetMax.y -= half;
			target.offsetMin = offsetMin;
			target.offsetMax = offsetMax;
		}
	}

	/// <summary>
	/// Textのサイズを調整する
	/// </summary>
	public static class UITextScaler
	{
		public static void setText(Text text, string str)
		{
			var rt = text.rectTransform;

			// The capacity is at least 1, so an empty string still builds a generator.
			TextGenerator generator    = new TextGenerator (Mathf.Max (1, str.Length));
			var           settings     = text.GetGenerationSettings (rt.rect.size);
			generator.Populate(str, settings);
			var           preferedSize = new Vector2 (generator.GetPreferredWidth (str, settings), generator.GetPreferredHeight (str, settings));
			// Both sizes are multiplied by localScale, so they are compared as drawn.
			preferedSize.x *= rt.localScale.x;
			preferedSize.y *= rt.localScale.y;
			var writeRectSize = new Vector2 (rt.rect.width * rt.localScale.x, rt.rect.height * rt.localScale.y);
			// Only width overflow shrinks the text. Example: preferred 300 against 200 gives scale
			// 0.667.
			if (preferedSize.x >= writeRectSize.x) {
				var xScale = writeRectSize.x / preferedSize.x;
				UGUIKeepSizeScaler.scale(rt, xScale);
			}
			text.text = str;
		}
	}
}
