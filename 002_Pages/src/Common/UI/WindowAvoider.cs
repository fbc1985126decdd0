/*
 * Hides a CanvasGroup and blocks its input while any window is open. It counts both SimpleWindow's
 * own window count and a static count of other windows, which are held through handles from
 * countCustomWindow. LateUpdate applies the result every frame.
 */
using System;
using UniRx;
using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// ウィンドウが開いている間、付いているUIを隠して触れなくする
	/// </summary>
	public class WindowAvoider : MonoBehaviourEx
	{
		static int customWindowCount_g = 0;

		[SerializeField]
		CanvasGroup cg_ = null;

		/// <summary>
		/// SimpleWindow 以外のウィンドウを開いている間、戻り値を保持する（Dispose で閉じた扱い）
		/// </summary>
		public static IDisposable countCustomWindow()
		{
			++customWindowCount_g;
			// Each handle has its own flag, so disposing a handle twice lowers the count only
			// once.
			var isDisposed = false;
			return Disposable.Create(() => {
				if (!isDisposed) {
					isDisposed = true;
					--customWindowCount_g;
				}
			});
		}

		public static bool IsAvoiding {
			get { return 0 < customWindowCount_g || 0 < Sub.UI.SimpleWindow.SimpleWindow.WindowCount; }
		}

		void LateUpdate()
		{
			if (cg_ == null) {
				return;
			}
			var avoid = IsAvoiding;
			cg_.alpha = avoid ? 0f : 1f;
			cg_.blocksRaycasts = !avoid;
		}
	}
}
