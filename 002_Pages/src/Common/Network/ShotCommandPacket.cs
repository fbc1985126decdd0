/*
 * Serializes one player command: ID, type, command, direction, random seed and flag, in that order
 * for both pack and unpack.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// プレイヤーの行動コマンド: 対象のID, 種別, コマンド, 向き, 乱数の種, フラグ.
	/// </summary>
	public class ShotCommandPacket
	{
		public ObjId uid;
		public int type;
		public int command;
		public Vector3 dir;
		public uint seed;
		public ushort flag;

		/// <summary>
		/// The default constructor leaves every field at its default for unpack to fill.
		/// </summary>
		public ShotCommandPacket()
		{
		}

		public ShotCommandPacket(ObjId uid, int type, int command, Vector3 dir, uint seed, ushort flag)
		{
			this.uid = uid;
			this.type = type;
			this.command = command;
			this.dir = dir;
			this.seed = seed;
			this.flag = flag;
		}

		/// <summary>
		/// The ID's packed size, two ints, a Vector3, a uint and a ushort.
		/// </summary>
		public int Size { get { return PackerExtensions.sizeOf(uid) + sizeof(int) * 2 + PackerExtensions.Vector3Size + sizeof(uint) + sizeof(ushort); } }

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(type);
			packer.write(command);
			packer.write(dir);
			packer.write(seed);
			packer.write(flag);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out type);
			packer.read(out command);
			packer.read(out dir);
			packer.read(out seed);
			packer.read(out flag);
		}
	}
}
