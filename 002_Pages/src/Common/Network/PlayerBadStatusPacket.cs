/*
 * Serializes a bad status applied to a player: target ID, status ID, blow force, blow time, then
 * blow direction. pack, unpack and Size must keep that same set of fields.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// プレイヤーに発動した状態異常: 対象のID, 状態異常ID, 吹き飛びの力・時間・向き.
	/// </summary>
	public class PlayerBadStatusPacket
	{
		public ObjId uid;
		public string statusId;
		public float blowForce;
		public float blowTime;
		public Vector3 blowVector;

		/// <summary>
		/// The default constructor is for unpack, which fills every field.
		/// </summary>
		public PlayerBadStatusPacket()
		{
		}

		public PlayerBadStatusPacket(ObjId uid, string statusId, float blowForce, float blowTime, Vector3 blowVector)
		{
			this.uid = uid;
			// A null status ID is stored as empty so that Size and pack always have a string.
			this.statusId = statusId ?? string.Empty;
			this.blowForce = blowForce;
			this.blowTime = blowTime;
			this.blowVector = blowVector;
		}

		public int Size { get { return PackerExtensions.sizeOf(uid) + Packer.sizeOf(statusId) + sizeof(float) * 2 + PackerExtensions.Vector3Size; } }

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(statusId);
			packer.write(blowForce);
			packer.write(blowTime);
			packer.write(blowVector);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out statusId);
			packer.read(out blowForce);
			packer.read(out blowTime);
			packer.read(out blowVector);
		}
	}
}
