/// <summary>
/// Bezier control point modes Free, Aligned, Mirrored and Liner, valued 0 to 3.
/// </summary>
public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored,
	Liner
}
