/// <summary>
/// Collided check origin kinds, with None as the default value 0.
/// </summary>
public enum CollidedCheckOriginType
{
	None,
	Sheld,
	BadStatus_Blow,
	MoveCtrl_Step
}
