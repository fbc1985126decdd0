using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.CamController
{
	public static class Calculator
	{
		/// <summary>A point of the screen (-1 to 1 on each axis) to the ground plane it shows.</summary>
		public static Vector3 sc2gnd(CamData cam, Vector2 nPos)
		{
			var tanHalf = Mathf.Tan(cam.Fov * 0.5f * Mathf.Deg2Rad);
			var dir = cam.Rot * new Vector3(nPos.x * tanHalf * cam.Aspect, nPos.y * tanHalf, 1.0f);
			return cam.Pos + dir * (-cam.Pos.y / dir.y);
		}
	}
}
