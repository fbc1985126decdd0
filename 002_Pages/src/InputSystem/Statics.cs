using UnityEngine.EventSystems;

namespace InputSystem
{
	/// <summary>
	/// 入力系の static 関数
	/// </summary>
	public static class Statics
	{
		/// <summary>
		/// いま指されている UI に OnPointerExit を送り、次の処理で OnPointerEnter をやり直させる
		/// （EventSystem を一度無効にして有効に戻す）。
		/// </summary>
		public static void forceResetUGUIPointerExitAndEnter()
		{
			var eventSystem = EventSystem.current as EventSystemEx;
			if (eventSystem != null)
			{
				eventSystem.reset();
			}
		}
	}
}
