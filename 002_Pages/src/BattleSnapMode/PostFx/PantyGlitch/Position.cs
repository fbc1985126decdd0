using UnityEngine;


namespace BattleSnapMode.PostFx.PantyGlitch
{
	/// <summary>
	/// Screen span (top and bottom corner) the glitch pass covers.
	/// </summary>
	public struct Position
	{
		public Vector2 top;
		public Vector2 btm;
	}
}
