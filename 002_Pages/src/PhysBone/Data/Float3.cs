using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace PhysBone.Data
{
	/// <summary>
	/// Three floats packed in 12 bytes, as the native plugin reads them.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	internal struct Float3
	{
		public float x;
		public float y;
		public float z;

		public static implicit operator Float3(Vector3 v)
		{
			return new Float3 { x = v.x, y = v.y, z = v.z };
		}

		public static implicit operator Vector3(Float3 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}
	}
}
