/*
 * Serializes an object ID and an int argument. unpack builds its own Packer from the buffer and
 * offset, so the caller passes the position where the packet body starts.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// オブジェクト削除: 対象のID と削除の引数 (敵なら EnemyBase.DestroyMode).
	/// </summary>
	public class DeleteGameObjectPacket
	{
		public ObjId uid;
		public int param;

		public DeleteGameObjectPacket()
		{
		}

		public DeleteGameObjectPacket(ObjId uid, int param)
		{
			this.uid = uid;
			this.param = param;
		}

		public int Size { get { return PackerExtensions.sizeOf(uid) + sizeof(int); } }

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(param);
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			packer.read(out uid);
			packer.read(out param);
		}
	}
}
