using UnityEngine;
using UnityEngine.UI;

namespace DebugView
{
	/// <summary>
	/// A debug layout grid drawn by the graphics under it; refresh paints them in the given colour.
	/// </summary>
	public sealed class Grid : MonoBehaviourEx
	{
		public void refresh(Color color)
		{
			foreach (var g in GetComponentsInChildren<Graphic>(true)) {
				g.color = color;
			}
		}
	}
}
