/*
 * Holds one camera's position, rotation, field of view and aspect.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.CamController
{
	public struct CamData
	{
		public Vector3 Pos;
		public Quaternion Rot;
		public float Fov;
		public float Aspect;
	}
}
