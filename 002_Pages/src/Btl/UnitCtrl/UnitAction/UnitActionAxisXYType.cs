/*
 * Flag enum for the X and Y axes, where XY (3) equals X | Y.
 */
using System;

namespace Btl.UnitCtrl.UnitAction
{
	[Flags]
	public enum UnitActionAxisXYType
	{
		None = 0,
		X = 1,
		Y = 2,
		XY = 3
	}
}
