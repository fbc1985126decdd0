/*
 * Keeps this frame laid over a target RectTransform. adjust copies the target's pivot and size,
 * and LateUpdate calls onChanged once for each frame in which the target's anchored position
 * moved.
 */
using System;
using UnityEngine;

namespace BattleUI.Builder
{
	/// <summary>
	/// 編集中のUIに重ねる枠。対象の大きさに合わせ、対象が動いたら通知する
	/// </summary>
	public class EditRect : MonoBehaviourEx
	{
		RectTransform target_ = null;
		Action onChanged_ = null;
		Vector2 lastPos_;

		public void setup( RectTransform target, Action onChanged )
		{
			target_ = target;
			onChanged_ = onChanged;
			adjust();
		}

		/// <summary>
		/// 対象の大きさ・中心に合わせる
		/// </summary>
		public void adjust()
		{
			if ( target_ == null ) {
				return;
			}
			var rt = rectTransform;
			rt.anchorMin = rt.anchorMax = target_.pivot;
			rt.pivot = target_.pivot;
			rt.anchoredPosition = Vector2.zero;
			rt.sizeDelta = target_.rect.size;
			// Recording the position here keeps adjust itself from counting as a move.
			lastPos_ = target_.anchoredPosition;
		}

		void LateUpdate()
		{
			if ( target_ == null || target_.anchoredPosition == lastPos_ ) {
				return;
			}
			lastPos_ = target_.anchoredPosition;
			onChanged_?.Invoke();
		}
	}
}
