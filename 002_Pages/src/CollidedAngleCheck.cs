using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cones around a unit in which hits do not land: a shield's side, or every side while a unit is
/// blown away.
/// </summary>
public static class CollidedAngleCheck
{
	public sealed class CheckData
	{
		/// <summary>Full width of the cone, in degrees.</summary>
		public readonly float angle;
		public readonly CollidedCheckOriginType originType;
		/// <summary>Axis of the cone; null covers every direction.</summary>
		public readonly Vector3? direction;
		/// <summary>The axis turns with the unit (a shield's side) rather than staying in world space.</summary>
		public readonly bool isLocal;

		public CheckData(float angle, CollidedCheckOriginType originType, Vector3? direction, bool isLocal)
		{
			this.angle = angle;
			this.originType = originType;
			this.direction = direction;
			this.isLocal = isLocal;
		}
	}

	/// <summary>
	/// Whether targetVec (from the unit toward the hit) lies in one of the cones. Sideways axes are
	/// measured around up, so a shield covers its side at any height; an axis along up is measured in
	/// space.
	/// </summary>
	public static bool innerAngles(Quaternion rotation, Vector3 up, Vector3 targetVec, List<CheckData> checks)
	{
		if (null == checks) {
			return false;
		}
		foreach (var check in checks) {
			if (null == check) {
				continue;
			}
			if (!check.direction.HasValue) {
				return true;
			}
			Vector3 axis = check.isLocal ? rotation * check.direction.Value : check.direction.Value;
			Vector3 target = targetVec;
			if (Mathf.Abs(Vector3.Dot(axis.normalized, up.normalized)) < 0.99f) {
				axis = Vector3.ProjectOnPlane(axis, up);
				target = Vector3.ProjectOnPlane(target, up);
			}
			if (target.sqrMagnitude <= 0.0f) {
				continue;
			}
			if (Vector3.Angle(axis, target) <= check.angle * 0.5f) {
				return true;
			}
		}
		return false;
	}
}
