/*
 * Resizes a `UIImageEx` rect along one axis to show `GaugeBarBase`'s 0..1 value, linearly between
 * `minWidth_` and `maxWidth_`. `create` builds one in code, anchored and pivoted on the left or
 * bottom edge so it grows from there. `Start` reads the full size back from the rect and detects
 * stretched anchors. `LateUpdate` writes the size only after `setValue` has flagged a refresh.
 */
namespace UI
{
	using UnityEngine;
	using UnityEngine.UI;

	// Imageで特定形状対応するために一度Imageで受けてから実装か、子階層に自前マスク指定する実装が良い
	// 前者を推します
	[RequireComponent(typeof(UIImageEx))]
	public class GaugeBar : GaugeBarBase
	{
		[SerializeField]
		private float minWidth_;
		private float maxWidth_;

		[SerializeField]
		private bool dirHori_ = true;

		Image image_;

		private RectTransform parent_;
		private bool isStreach_;


		public static GaugeBar create(RectTransform parent, Sprite sprite, float maxWidth, float minWidth = 0.0f, bool dirHori = true) {
			// シーン上にコンポーネントを貼り付けたオブジェクトを作る
			var gameObject = new GameObject("GaugeBar", new[]{typeof(GaugeBar)});
			var r = gameObject.GetComponent<GaugeBar>();
			//コンポーネント取得
			r.transform.SetParent(parent, false);

			// 端を0に
			var pivot = dirHori ? new Vector2(0, 0.5f) : new Vector2(0.5f,0);
			var rt = r.rectTransform;
			r.rectTransform.anchorMax = pivot;
			rt.anchorMin = pivot;
			rt.pivot = pivot;
			rt.sizeDelta = dirHori ? new Vector2(maxWidth, rt.sizeDelta.y) : new Vector2(rt.sizeDelta.x, maxWidth);

			r.image_ = r.GetComponent<Image>();
			r.image_.sprite = sprite;

			r.maxWidth_ = maxWidth;
			r.minWidth_ = minWidth;
			r.dirHori_ = dirHori;

			return r;
		}

		public override void setBarColor( Color color ) {
			if( image_ == null ) {
				image_ = GetComponent<Image>();
			}
			image_.color = color;
		}

		private void Start() {
			if( image_ == null ) {
				image_ = GetComponent<Image>();
			}

			// Start takes maxWidth from the current rect size, which create sets to the given maxWidth.
			maxWidth_ = !dirHori_ ? rectTransform.rect.height : rectTransform.rect.width;
			// Stretched means the anchors span the whole parent on the gauge's axis.
			isStreach_ = !dirHori_ ? rectTransform.anchorMin.y == 0.0f && rectTransform.anchorMax.y == 1.0f : rectTransform.anchorMin.x == 0.0f && rectTransform.anchorMax.x == 1.0f;
			if( isStreach_ )
			{
				parent_ = transform.parent as RectTransform;
				// With no `RectTransform` parent, it falls back to plain sizing.
				if( !parent_ ) isStreach_ = false;
			}
		}

		private void LateUpdate()
		{
			if( !needToRefresh_ ) return;
			needToRefresh_ = false;

			var sizeDelta = rectTransform.sizeDelta;
			if( isStreach_ )
			{
					var m = dirHori_ ? parent_.rect.width : parent_.rect.height;
				if( dirHori_ )
				{
					// Stretched `sizeDelta` is relative to the parent, so the parent size is
					// subtracted. Example: parent 300, range 0..300, value 0.5 give -150, i.e. a
					// 150-wide bar.
					sizeDelta.x = ( value_ * ( maxWidth_ - minWidth_ ) + minWidth_ ) - m;
				}
				else
				{
					sizeDelta.y = ( value_ * ( maxWidth_ - minWidth_ ) + minWidth_ ) - m;
				}
			}
			else
			{
				if( dirHori_ )
				{
					// Example: range 10..110 and value 0.25 give 35.
					sizeDelta.x = value_ * ( maxWidth_ - minWidth_ ) + minWidth_;
				}
				else
				{
					sizeDelta.y = value_ * ( maxWidth_ - minWidth_ ) + minWidth_;
				}
			}
			rectTransform.sizeDelta = sizeDelta;
		}
	}
}
