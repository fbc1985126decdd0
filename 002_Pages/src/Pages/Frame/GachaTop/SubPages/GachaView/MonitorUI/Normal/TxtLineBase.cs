/*
 * Holds an array of lines for one label, with t_ counting seconds since the current line began; it
 * records the label's start position and its parent's width once, which subclasses use to animate.
 */
using UnityEngine;

namespace Pages.Frame.GachaTop.SubPages.GachaView.MonitorUI.Normal {
	internal abstract class TxtLineBase {
		protected string[] texts_;


		protected int index_;


		protected float t_;


		protected readonly float sizeX_;


		protected readonly Vector2 pos0_;


		protected readonly UI.UITextEx label_;


		public TxtLineBase(UI.UITextEx label) {
			this.label_ = label;
			this.pos0_ = label.rectTransform.anchoredPosition;
			this.sizeX_ = ((RectTransform)this.label_.rectTransform.parent).sizeDelta.x;
		}

		/// <summary>
		/// Null restarts the current lines from the first; an empty array clears the label and
		/// stops updates.
		/// </summary>
		public virtual void reset(string[] texts) {
			if (texts != null) {
				if (texts.Length == 0) {
					this.texts_ = null;
					this.label_.text = string.Empty;
					return;
				} else {
					this.texts_ = texts;
				}
			}

			this.index_ = 0;
			this.t_ = 0.0f;
			this.label_.text = this.texts_[0];
			this.update(0);
		}

		public virtual void update(float dt) {
			if (this.texts_ == null) {
				return;
			}
			this.t_ += dt;
		}
	}
}
