using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// The battle types that the sync packets carry: an ObjId as its string form, a Vector3 as three floats, a
	/// Quaternion as four.
	/// </summary>
	public static class PackerExtensions
	{
		public const int Vector3Size = sizeof(float) * 3;
		public const int QuaternionSize = sizeof(float) * 4;

		public static int sizeOf(ObjId id)
		{
			return Packer.sizeOf(null == id ? string.Empty : id.Id);
		}

		public static void write(ref this Packer packer, ObjId id)
		{
			packer.write(null == id ? string.Empty : id.Id);
		}

		public static void read(ref this Packer packer, out ObjId id)
		{
			string value;
			packer.read(out value);
			id = new ObjId(value);
		}

		public static void write(ref this Packer packer, Vector3 v)
		{
			packer.write(v.x);
			packer.write(v.y);
			packer.write(v.z);
		}

		public static void read(ref this Packer packer, out Vector3 v)
		{
			packer.read(out v.x);
			packer.read(out v.y);
			packer.read(out v.z);
		}

		public static void write(ref this Packer packer, Quaternion q)
		{
			packer.write(q.x);
			packer.write(q.y);
			packer.write(q.z);
			packer.write(q.w);
		}

		public static void read(ref this Packer packer, out Quaternion q)
		{
			packer.read(out q.x);
			packer.read(out q.y);
			packer.read(out q.z);
			packer.read(out q.w);
		}
	}
}
