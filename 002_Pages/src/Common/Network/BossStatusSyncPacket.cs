/*
 * Carries only a boss ID; Size, pack and unpack all cover that single field.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// クライアントがボスの状態を受け取った知らせ: ボスのID.
	/// </summary>
	public class BossStatusSyncPacket
	{
		public ObjId uid;

		public BossStatusSyncPacket()
		{
		}

		public BossStatusSyncPacket(ObjId uid)
		{
			this.uid = uid;
		}

		public int Size { get { return PackerExtensions.sizeOf(uid); } }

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
