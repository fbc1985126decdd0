/// <summary>
/// Six spline walker interpolation modes, from Speed (0) to Trace (5).
/// </summary>
public enum SplineWalkerInterpolation
{
	Speed,
	Liner,
	Accel,
	Brake,
	Arch,
	Trace
}
