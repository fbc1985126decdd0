/// <summary>
/// Second attribute values as bytes, for comparing with the byte attribute of a bullet.
/// </summary>
public enum AttributeIndex : byte
{
	thunder = (byte)Common.Attribute.Second.Thunder,
	gravity = (byte)Common.Attribute.Second.Gravity,
}
