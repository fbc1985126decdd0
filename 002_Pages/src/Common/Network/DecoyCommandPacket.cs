/*
 * Packs the decoy ID, the status and the position in that order. There is no Size property, so
 * callers use FixSize, which counts two bytes and one Vector3.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// ホストが送るデコイ1体の状態: ID, 状態, 位置. 大きさは FixSize で一定.
	/// </summary>
	public class DecoyCommandPacket
	{
		public const int FixSize = 1 + 1 + PackerExtensions.Vector3Size;

		public byte decoyId;
		public byte status;
		public Vector3 position;

		public void pack(ref Packer packer)
		{
			packer.write(decoyId);
			packer.write(status);
			packer.write(position);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out decoyId);
			packer.read(out status);
			packer.read(out position);
		}
	}
}
