using UnityEngine.EventSystems;

namespace InputSystem
{
	/// <summary>
	/// タッチ専用の入力モジュール. これが動いている間は指ごとに UI の上かを見る（MouseCtrl）.
	/// </summary>
	public class TouchInputModuleEx : TouchInputModule
	{
	}
}
