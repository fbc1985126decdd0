/*
 * Target that exposes readable and writable scale, position and Color32 values.
 */
using UnityEngine;

namespace PMath
{
	public interface ITimeLineTarget
	{
		Vector3 Scale { get; set; }

		Vector3 Position { get; set; }

		Color32 Color { get; set; }
	}
}
