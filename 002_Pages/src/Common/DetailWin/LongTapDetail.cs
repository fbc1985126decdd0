/*
 * Times a press with unscaled time and fires the callback once when the press lasts longTapTime_.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.DetailWin
{
	/// <summary>
	/// 長押しで詳細を開くためのもの。押して longTapTime_ 秒離さなければ setup で渡された処理を一度呼ぶ（途中で離す・外れると取り消し）。
	/// </summary>
	[AddComponentMenu("Common/DetailWin/LongTapDetail")]
	public sealed class LongTapDetail : MonoBehaviourEx, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		[SerializeField] private float longTapTime_ = 0.5f;

		private Action onLongTap_;
		/// <summary>
		/// -1 means that no press is being timed.
		/// </summary>
		private float holdTime_ = -1f;

		public void setup(Action onLongTap)
		{
			onLongTap_ = onLongTap;
		}

		public void OnPointerDown(PointerEventData e) { holdTime_ = 0f; }

		public void OnPointerUp(PointerEventData e) { holdTime_ = -1f; }

		public void OnPointerExit(PointerEventData e) { holdTime_ = -1f; }

		private void Update()
		{
			if (holdTime_ < 0f) return;
			// Unscaled time still counts while timeScale is 0. The default 0.5 s is about 30
			// frames at 60 fps.
			holdTime_ += Time.unscaledDeltaTime;
			if (holdTime_ < longTapTime_) return;
			// The timer is reset before the call, so a press that is still held fires only once.
			holdTime_ = -1f;
			if (onLongTap_ != null) onLongTap_();
		}
	}
}
