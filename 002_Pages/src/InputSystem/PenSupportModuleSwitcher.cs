using UnityEngine;

namespace InputSystem
{
	/// <summary>
	/// ペン/タッチが触れている間はタッチの入力モジュールを、それ以外はマウスの入力モジュールを有効にする.
	/// </summary>
	public class PenSupportModuleSwitcher : MonoBehaviour
	{
		private void Update()
		{
			var standalone = GetComponent<StandaloneInputModuleEx>();
			var touch = GetComponent<TouchInputModuleEx>();
			if (standalone == null || touch == null)
			{
				return;
			}
			bool touching = Input.touchCount > 0;
			touch.enabled = touching;
			standalone.enabled = !touching;
		}
	}
}
