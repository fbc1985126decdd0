/*
 * Binary JSON tags valued 1 to 7, from Array to FloatValue; no member has the value 0.
 */
namespace com.adjust.sdk
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class,
		Value,
		IntValue,
		DoubleValue,
		BoolValue,
		FloatValue
	}
}
