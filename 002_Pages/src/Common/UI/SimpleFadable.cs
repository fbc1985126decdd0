using System;
using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// CanvasGroup を time_ 秒でフェードさせて表示・非表示を切り替える。
	/// 表示しきるまで入力を受け付けない。update を毎フレーム呼ぶこと。
	/// </summary>
	[Serializable]
	public class SimpleFadable
	{
		[SerializeField] private CanvasGroup cg_ = null;
		[SerializeField] private float time_ = 0.25f;

		private float rate_;

		public bool Visible { get; private set; }

		public void show()
		{
			Visible = true;
		}

		public void hide()
		{
			Visible = false;
		}

		public void update(float dt)
		{
			// rate_ stays within 0..time_, so a fade takes at most time_ seconds either way.
			rate_ = Mathf.Clamp(rate_ + (Visible ? dt : -dt), 0f, time_);
			var isShown = time_ <= rate_;
			cg_.alpha = (0f < time_) ? rate_ / time_ : (Visible ? 1f : 0f);
			cg_.interactable = isShown;
			cg_.blocksRaycasts = isShown;
		}
	}
}
