/// <summary>
/// Twelve wave placement modes that combine Center or Player with angle-position or position-angle
/// order, plus P2C, PLA and Fix variants.
/// </summary>
public enum WavePlacement
{
	CenterAnglePosition,
	PlayerAnglePosition,
	CenterPositionAngle,
	PlayerPositionAngle,
	CenterAnglePositionP2C,
	PlayerAnglePositionP2C,
	CenterPositionAngleP2C,
	PlayerPositionAngleP2C,
	CenterAnglePositionPLA,
	CenterPositionAnglePLA,
	PlayerAnglePositionFix,
	PlayerPositionAngleFix
}
