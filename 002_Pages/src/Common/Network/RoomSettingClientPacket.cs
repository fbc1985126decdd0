using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ルーム設定の受信確認: 受け取ったホスト設定の番号を返す.
	/// </summary>
	public class RoomSettingClientPacket
	{
		public int uid;

		public RoomSettingClientPacket()
		{
			clear();
		}

		public virtual int Size { get { return sizeof(int); } }

		// -1 is no setting yet, so the host's first setting (uid 0) differs from it.
		public virtual void clear()
		{
			uid = -1;
		}

		public virtual void pack(ref Packer packer)
		{
			packer.write(uid);
		}

		public virtual void unpack(ref Packer packer)
		{
			packer.read(out uid);
		}
	}
}
