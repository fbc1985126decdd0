using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ルーム情報更新の番号: ホストが送り, メンバーが同じ番号を返す.
	/// </summary>
	public class RoomInfoUpdatePacket
	{
		public int uid;

		public RoomInfoUpdatePacket()
		{
			clear();
		}

		public int Size { get { return sizeof(int); } }

		// -1 is no update yet, so the host's first update (uid 0) differs from it.
		public void clear()
		{
			uid = -1;
		}

		public void pack(ref Packer packer)
		{
			packer.write(uid);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
		}
	}
}
