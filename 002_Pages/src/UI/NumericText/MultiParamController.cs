using UnityEngine;

namespace UI.NumericText
{
	/// <summary>
	/// 複数の数値表示をまとめる部品。呼び出し側は型名のみ参照している。
	/// </summary>
	[AddComponentMenu("UI/NumericText/MultiParamController")]
	public class MultiParamController : MonoBehaviourEx
	{
	}
}
