/*
 * Drives the title display. It shows only the title option whose index matches the current mode,
 * hides the rest and skips null entries. It also blinks the message on a repeating timer, and
 * calls SetActive only when the state actually changes.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// ・タイトルUI
	/// </summary>
	public class TitleUI : MonoBehaviour
	{
		/// <summary>
		/// メッセージ
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text message_;

		/// <summary>
		/// メッセージ表示時間
		/// </summary>
		private float dispTimer_ = 0;

		/// <summary> 最大表示時間 </summary>
		[SerializeField]
		private float MaxDispTime_ = 2f;
		/// <summary> 消す時間 </summary>
		[SerializeField]
		private float EraseDispTime_ = 1.8f;

		/// <summary>
		/// 初期化
		/// </summary>
		public void init()
		{
			dispTimer_ = 0;
			message_.gameObject.SetActive(true);
		}

		/// <summary>
		/// 表示更新
		/// </summary>
		public void updateDisp()
		{
			var dfs = Defense.Instance;
			var list = dfs.titleOption;
			for (int i=0; i<list.Length; ++i)
			{
				var option = list[i];
				if (null == option) continue;

				if (i == dfs.nowMode)
				{
					if (!option.activeSelf)
					{
						option.SetActive(true);
					}
				}
				else
				{
					if (option.activeSelf)
					{
						option.SetActive(false);
					}
				}
			}

			dispTimer_ += Defense.DeltaTime;
			// With the defaults the timer wraps every 2 s and the message shows while it is under
			// 1.8 s, so it is visible for 1.8 s and hidden for 0.2 s in each cycle; wrapping to 0
			// discards any overshoot.
			if (dispTimer_ >= MaxDispTime_)
			{
				dispTimer_ = 0;
			}
			setActiveMessage(dispTimer_ < EraseDispTime_);
		}

		/// <summary>
		/// メッセージ表示切替
		/// </summary>
		/// <param name="status">表示状態</param>
		private void setActiveMessage(bool status)
		{
			if (message_.gameObject.activeSelf != status)
			{
				message_.gameObject.SetActive(status);
			}
		}
	}
}
