/// <summary>
/// Spline walker modes Once, Loop and PingPong, valued 0 to 2.
/// </summary>
public enum SplineWalkerMode
{
	Once,
	Loop,
	PingPong
}
