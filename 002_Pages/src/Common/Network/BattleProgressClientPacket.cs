/*
 * Sends a single int, the requested progress number. pack and unpack touch only that value, and
 * clear sets it back to -1.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// メンバーが求めるバトル進捗の番号. -1 はまだ無し.
	/// </summary>
	public class BattleProgressClientPacket
	{
		public int requestProgress = -1;

		public int Size { get { return sizeof(int); } }

		public void clear()
		{
			requestProgress = -1;
		}

		public void pack(ref Packer packer)
		{
			packer.write(requestProgress);
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			packer.read(out requestProgress);
		}
	}
}
