/*
 * Writes the TCP flag and then the send count. isUpdate leaves the comparison with an earlier
 * count to SendCounter.isNewerThan.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// 送信データ先頭のヘッダー: TCP かと送信番号(short).
	/// </summary>
	public class HeaderPacket
	{
		public bool isTCP;
		public SendCounter sendCount = new SendCounter();

		public HeaderPacket(bool isTcp)
		{
			isTCP = isTcp;
		}

		public int Size { get { return 1 + sizeof(short); } }

		public void clear()
		{
			// A fresh counter replaces the old one instead of being reset in place.
			sendCount = new SendCounter();
		}

		public bool isUpdate(SendCounter last)
		{
			return sendCount.isNewerThan(last);
		}

		public void pack(ref Packer packer)
		{
			packer.write(isTCP);
			packer.write(sendCount.count);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out isTCP);
			packer.read(out sendCount.count);
		}
	}
}
