/*
 * Serializes the host's decision as an int followed by three flags and the retry type. unpack
 * reads them back in the same order.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ホストが決めたバトル進捗: 全員がそろった番号(-1 はまだ無し), そろったか, 終了・リトライの指示.
	/// </summary>
	public class BattleProgressHostPacket
	{
		public int syncProgress = -1;
		public bool isSynced;
		public bool isExit;
		public bool isRetry;
		public byte retryType;

		/// <summary>
		/// The 4 covers the three flags and the retry type, each counted as one byte.
		/// </summary>
		public int Size { get { return sizeof(int) + 4; } }

		// A new area starts with nothing decided.
		public void clear4Area()
		{
			syncProgress = -1;
			isSynced = false;
			isExit = false;
			isRetry = false;
			retryType = 0;
		}

		public void pack(ref Packer packer)
		{
			packer.write(syncProgress);
			packer.write(isSynced);
			packer.write(isExit);
			packer.write(isRetry);
			// The retry type is written as a char and cast back to a byte on unpack.
			packer.write((char)retryType);
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			char type;
			packer.read(out syncProgress);
			packer.read(out isSynced);
			packer.read(out isExit);
			packer.read(out isRetry);
			packer.read(out type);
			retryType = (byte)type;
		}
	}
}
