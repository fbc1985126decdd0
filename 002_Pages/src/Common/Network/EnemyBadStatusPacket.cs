/*
 * Writes the sheet hash and then the target ID. unpack reads them in the same order, and Size
 * counts a uint plus the ID's packed size.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// 敵に発動した状態異常: 状態異常シートのハッシュと対象の敵のID.
	/// </summary>
	public class EnemyBadStatusPacket
	{
		public uint sheetId;
		public ObjId target;

		public int Size { get { return sizeof(uint) + PackerExtensions.sizeOf(target); } }

		public void pack(ref Packer packer)
		{
			packer.write(sheetId);
			packer.write(target);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out sheetId);
			packer.read(out target);
		}
	}
}
