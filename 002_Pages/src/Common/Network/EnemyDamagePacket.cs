/*
 * Writes the enemy ID and then the damage float. unpack reads them back in that order, and Size is
 * the ID's size plus four bytes.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// クライアントが敵に与えたダメージ: 敵のID と合計ダメージ.
	/// </summary>
	public class EnemyDamagePacket
	{
		public ObjId uid;
		public float damage;

		public int Size { get { return PackerExtensions.sizeOf(uid) + sizeof(float); } }

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(damage);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out damage);
		}
	}
}
