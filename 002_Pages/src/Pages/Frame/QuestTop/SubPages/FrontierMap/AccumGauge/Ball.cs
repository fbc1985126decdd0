/*
 * Draws a gauge ball whose center and trail colors come from per-index palettes, scaled by a
 * public alpha. show only records the color index and visibility. The object is activated and its
 * trail cleared on the next update, and colors are reapplied every update. setup must run first to
 * fetch the two renderers' materials.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.AccumGauge {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/AccumGauge/Ball")]
	public sealed class Ball : MonoBehaviourEx {
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		public float alpha = 1.0f;

		public void setup()
		{
			// Renderer.material gives this renderer its own material instance, so color changes do
			// not affect other balls sharing the asset.
			centerMat_ = centerRdr_.material;
			trailMat_ = trailRdr_.material;

			hide();
		}

		public void show(int colIdx)
		{
			colIdx_ = colIdx;
			// Activation is deferred to update, where the trail is cleared, so no leftover streak
			// from an earlier position appears.
			isFirst_ = true;
			vis_ = true;
		}

		public void hide()
		{
			gameObject.SetActive(false);
			vis_ = false;
		}

		public void update(float dt)
		{
			if (vis_ == false) {
				return;
			}

			if (isFirst_) {
				isFirst_ = false;

				gameObject.SetActive(true);
				trailRdr_.Clear();
			}

			// refresh material colors.
			{
				// colIdx_ must be valid for both centerCols_ and trailCols_. Alpha multiplies the
				// palette alpha, so 0.8 with alpha 0.5 gives 0.4.
				var c = centerCols_[colIdx_];
				c.a *= alpha;
				centerMat_.color = c;
			}
			{
				var c = trailCols_[colIdx_];
				c.a *= alpha;
				trailMat_.color = c;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// private instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private Renderer centerRdr_;
		[SerializeField]
		private TrailRenderer trailRdr_;
		[SerializeField]
		private Color[] centerCols_;
		[SerializeField]
		private Color[] trailCols_;
		private bool vis_; // Visible.
		private Material centerMat_;
		private Material trailMat_;
		private int colIdx_;
		private bool isFirst_;
	}
}
