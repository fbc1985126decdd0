namespace Common.Fx
{
	/// <summary>
	/// The blurred copy of the screen shown behind windows and fades: a graphic whose colour the faders tween
	/// (BattleFxFader, the laboratory's BlurFade). Blurring the captured screen is the renderer's work.
	/// </summary>
	public sealed class Body : UnityEngine.UI.Graphic
	{
	}
}
