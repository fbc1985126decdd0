using UnityEngine;

namespace CoreDraft.SystemExt
{
	public static class QuaternionExt
	{
		/// <summary>
		/// The rotation that looks along forward, keeping the up of self as near as it can.
		/// </summary>
		public static Quaternion LookRotationFrom(this Quaternion self, Vector3 forward)
		{
			return Quaternion.LookRotation(forward, self * Vector3.up);
		}
	}
}
