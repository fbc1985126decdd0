/// <summary>
/// Lock-on owner sides Sender (0) and Receiver (1).
/// </summary>
public enum UnitActionLockOnOwnerType
{
	Sender,
	Receiver
}
