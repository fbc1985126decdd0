using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace PhysBone.Data
{
	/// <summary>
	/// Four floats packed in 16 bytes (a rotation x, y, z, w), as the native plugin reads them.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	internal struct Float4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static implicit operator Float4(Quaternion q)
		{
			return new Float4 { x = q.x, y = q.y, z = q.z, w = q.w };
		}

		public static implicit operator Quaternion(Float4 q)
		{
			return new Quaternion(q.x, q.y, q.z, q.w);
		}
	}
}
