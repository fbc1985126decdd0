/*
 * Serializable explicit-layout struct that holds one float, r, at byte offset 0.
 */
using System;
using System.Runtime.InteropServices;

namespace PhysBone.Data
{
	[Serializable]
	[StructLayout(LayoutKind.Explicit)]
	internal struct RawColiSphere
	{
		[FieldOffset(0)]
		public float r;
	}
}
