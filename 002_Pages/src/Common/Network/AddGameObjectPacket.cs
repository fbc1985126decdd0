/*
 * Carries one object-add notice. pack and unpack handle the fields in the same order, and Size
 * must match what pack writes so the container's record lengths stay correct.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// オブジェクト追加: ID, ユニットコード, 位置, 回転.
	/// </summary>
	public class AddGameObjectPacket
	{
		public ObjId uid;
		public string unitCode;
		public Vector3 pos;
		public Quaternion rot;

		public AddGameObjectPacket()
		{
		}

		public AddGameObjectPacket(ObjId uid, string unitCode, Vector3 pos, Quaternion rot)
		{
			this.uid = uid;
			// A null unit code is stored as empty so that Size and pack always have a string to
			// measure and write.
			this.unitCode = unitCode ?? string.Empty;
			this.pos = pos;
			this.rot = rot;
		}

		public int Size { get { return PackerExtensions.sizeOf(uid) + Packer.sizeOf(unitCode) + PackerExtensions.Vector3Size + PackerExtensions.QuaternionSize; } }

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(unitCode);
			packer.write(pos);
			packer.write(rot);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out unitCode);
			packer.read(out pos);
			packer.read(out rot);
		}
	}
}
