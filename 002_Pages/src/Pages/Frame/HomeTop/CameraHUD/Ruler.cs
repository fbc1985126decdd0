/*
 * Scrolls a ruler strip against value, looping every loopWidth_, and pins an optional cursor at
 * value's place between min and max, on the x axis when horizontal or the y axis when vertical;
 * the caller sets the public fields and then calls update.
 */
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraHUD {
	[AddComponentMenu("Pages/Frame/HomeTop/CameraHud/Ruler")]
	[ExecuteInEditMode]
	public class Ruler : MonoBehaviourEx {
		public float value;
		public float shakeOfs;
		[SerializeField]
		private float loopWidth_ = 100f;
		public float min = -100f;
		public float max = 100f;
		public float bodyShiftRate = 1f;
		public float shakeShiftRate = 1f;
		[SerializeField]
		private Direction direction_;
		[SerializeField]
		private RectTransform body_;
		[SerializeField]
		private RectTransform cursor_;
		[SerializeField]
		private bool inverse_;

		public void update() {
			var isV = direction_ == Direction.Vertical;

			var bodyShift = PMath.Statics.wrap(-value * bodyShiftRate, -loopWidth_ / 2f, loopWidth_ / 2f);
			if (inverse_) bodyShift = 1f - bodyShift;
			body_.anchoredPosition = new Vector2(isV ? body_.anchoredPosition.x : bodyShift, !isV ? body_.anchoredPosition.y : bodyShift);

			if (cursor_ != null) {
				// With min -100, max 100 and value 50 the cursor sits at 0.75; an empty or
				// reversed range centres it at 0.5.
				var xyRat = min < max ? (value - min) / (max - min) : 0.5f;
				xyRat += shakeOfs * shakeShiftRate;
				if (inverse_) xyRat = 1f - xyRat;
				cursor_.anchorMin = new Vector2(isV ? cursor_.anchorMin.x : xyRat, !isV ? cursor_.anchorMin.y : xyRat);
				cursor_.anchorMax = new Vector2(isV ? cursor_.anchorMax.x : xyRat, !isV ? cursor_.anchorMax.y : xyRat);
			}
		}
		
		private enum Direction {
			Vertical,
			Horizontal
		}
	}
}
