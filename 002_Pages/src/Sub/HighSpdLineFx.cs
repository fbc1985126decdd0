//--------------------------------------------------------------------------------------------------
// カガリ＆ケントの探検ファイルズ
// 高速になめてるラインのエフェクト
//--------------------------------------------------------------------------------------------------
using UnityEngine;
using UI;
using PMath;
using Debug = UnityEngine.Debug;

namespace Sub {
namespace Fx {
/// <summary>
/// Animates a pool of UI line images that sweep left to right across their parent. visRate decides
/// how many of them show and how opaque each one is.
/// </summary>
public sealed class HighSpdLineFx : MonoBehaviourEx {
	//==============================================================================================
	// Inclass
	//==============================================================================================
	private sealed class Line {
		bool isActive_;
		public bool IsActive { get { return isActive_; } }

		UIImageEx img_;
		/// <summary>
		/// Sweep phase in 0..1. At 0 the line sits just off the parent's left edge and at 1 just
		/// off its right edge.
		/// </summary>
		float t_;
		HighSpdLineFx parent_;

		public Line(UIImageEx img, HighSpdLineFx parent) {
			parent_ = parent;
			img_ = img;
			isActive_ = false;
			img_.gameObject.SetActive(false);
		}

		/// <summary>
		/// An alpha at or below 0.01 hides and resets the line. A line that was hidden starts at a
		/// random phase, so active lines are staggered. Wrapping past 1 gives the line a new size
		/// and row.
		/// </summary>
		public void update(float deltaT, float alpha) {
			if (alpha <= 0.01f) {
				if (isActive_) {
					halt();
				}
				return;
			}

			if (!isActive_) {
				resetRandom();
				img_.gameObject.SetActive(true);
				isActive_ = true;
				this.t_ = UnityEngine.Random.Range(0.0f, 1.0f);
			}

			t_ += deltaT;
			if (1.0f < t_) {
				resetRandom();
				t_ %= 1.0f;
			}

			// The pivot x at 1-t_ sits on anchor x at t_. So t_ = 0 puts the image's right edge on
			// the parent's left edge, and t_ = 1 puts its left edge on the right edge.
			img_.rectTransform.pivot = new Vector2(1.0f-t_, 0.5f);
			img_.rectTransform.anchorMin = img_.rectTransform.anchorMax = new Vector2(t_, img_.rectTransform.anchorMax.y);
			img_.rectTransform.anchoredPosition = Vector2.zero;
			img_.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}

		public void halt() {
			isActive_ = false;
			t_ = 0.0f;
			img_.gameObject.SetActive(false);
		}

		/// <summary>
		/// Length comes from the maxLineSize_ range. Thickness comes from the minLineSize_ range,
		/// scaled by a factor from lineWidthJitterRange_. The row is a random vertical anchor.
		/// </summary>
		void resetRandom() {
			img_.rectTransform.sizeDelta = new Vector2(
				NTweener.linear(parent_.maxLineSize_.x, parent_.maxLineSize_.y, UnityEngine.Random.Range(0.0f, 1.0f)),
				NTweener.linear(parent_.minLineSize_.x, parent_.minLineSize_.y, UnityEngine.Random.Range(0.0f, 1.0f))
				* UnityEngine.Random.Range(parent_.lineWidthJitterRange_.x, parent_.lineWidthJitterRange_.y));
			img_.rectTransform.anchorMin = img_.rectTransform.anchorMax = new Vector2(0.0f, Random.Range(0.0f, 1.0f));
			img_.rectTransform.anchoredPosition = Vector2.zero;
		}
	}

	//==============================================================================================
	// Field / Property
	//==============================================================================================
	#region move this
	[UnityEngine.SerializeField]
	private global::UI.UIImageEx linePoolSeed_;
	private Line[] lines_;
	#endregion

	[UnityEngine.Range(0.0f, 1.0f)]
	[UnityEngine.SerializeField]
	public float visRate = 1.0f;

	[UnityEngine.SerializeField]
	public float lineSpeed = 9.0f;
	[UnityEngine.SerializeField]
	private int lineCount_ = 9;
	[UnityEngine.SerializeField]
	private int fadeIndexLen_ = 5;

	[UnityEngine.SerializeField]
	private Vector2 minLineSize_ = new Vector2(30.0f, 60.0f);
	[UnityEngine.SerializeField]
	private Vector2 maxLineSize_ = new Vector2(800.0f, 1600.0f);

	[UnityEngine.SerializeField]
	private Vector2 lineWidthJitterRange_ = new Vector2(0.6f, 1.3f);

	//==============================================================================================
	// Framework
	//==============================================================================================
	void Awake() {
		#region move this
		// The seed image itself becomes the last line, and lineCount_ - 1 clones go under the same
		// parent.
		this.lines_ = new Line[lineCount_];
		for (int i = 0; i < lines_.Length - 1; ++i) {
			var imgEx = UnityEngine.GameObject.Instantiate(linePoolSeed_.gameObject).GetComponent<UIImageEx>();
			imgEx.transform.SetParent(linePoolSeed_.transform.parent, false);
			lines_[i] = new Line(imgEx, this);
		}
		lines_[lines_.Length - 1] = new Line(linePoolSeed_, this);
		#endregion
	}

	void Update() {
		var deltaT = Timer.Statics.fixedDeltaT(2.0f, false);

		#region move this
		this.visRate = UnityEngine.Mathf.Clamp01(visRate);
		for (int i = 0; i < lines_.Length; ++i) {
			var t = (i + NTweener.linear(-lines_.Length, fadeIndexLen_, this.visRate)) * (1.0f / fadeIndexLen_);
			var tClamped = Mathf.Clamp01(t);

			lines_[i].update(deltaT * lineSpeed, tClamped);
		}
		#endregion
	}
}
}
}
