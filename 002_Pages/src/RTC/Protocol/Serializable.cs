/*
 * Byte serialization contract: pack returns a byte array, and unpack reads a buffer from a start
 * offset.
 */
namespace RTC.Protocol
{
	public interface Serializable
	{
		byte[] pack();

		void unpack(byte[] buffer, int startOffset);
	}
}
