using UnityEngine;

namespace Pages.Frame.HomeTop.AnalyzeWin.Effect
{
	/// <summary>分析演出の間、ウィンドウの上に敷く幕. 置かれている間だけ出て、演出が終われば消される.</summary>
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/Effect/FadeBase")]
	public sealed class FadeBase : MonoBehaviourEx
	{
	}
}
