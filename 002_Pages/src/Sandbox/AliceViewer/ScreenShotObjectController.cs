/*
 * Sets every target active while a screenshot is in progress, meaning the flag is not Idle, and
 * inactive again once it returns to Idle, acting only when that state changes.
 */
using UnityEngine;

namespace Sandbox.AliceViewer
{
    /// <summary>
    /// スクリーンショットの場合に追加オブジェクトの有効無効を置替えます。
    /// </summary>
    public class ScreenShotObjectController : MonoBehaviour
    {
		[SerializeField]
		private GameObject[] targets_;

		bool past_;

		private void Update()
		{
			var now = Fx.ScreenShotFlag.Current != Fx.ScreenShotFlag.State.Idle;
			if(past_ != now)
			{
				foreach(var it in targets_)
				{
					it.SetActive(now);
				}
				past_ = now;
			}
		}
	}
}
