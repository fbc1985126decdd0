/*
 * Holds one unit's transform snapshot, written and read field by field in a fixed order through a
 * Packer. Size must equal the bytes that pack writes, so a new field has to be added to Size, pack
 * and unpack together.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// ユニットの送信時の状態: ID, 時刻, 位置, 回転, 生存, 体力, ロック対象, 移動の力と向き, ダッシュ, ステップ, チャージ状態.
	/// </summary>
	public class TransformGameObjectPacket
	{
		public ObjId uid;
		public float time;
		public Vector3 pos;
		public Quaternion rot;
		public byte isAlive;
		public float hitPoint;
		public string lockTargetId;
		public float moveForce;
		public Vector3 moveDir;
		public byte isDash;
		public byte isStep;
		public byte chargeState;

		public int Size
		{
			get
			{
				// The lone 1 is isAlive, and the trailing 3 covers isDash, isStep and chargeState.
				// A null lockTargetId is sized as an empty string, which matches pack.
				return PackerExtensions.sizeOf(uid) + sizeof(float) + PackerExtensions.Vector3Size + PackerExtensions.QuaternionSize + 1 +
					sizeof(float) + Packer.sizeOf(lockTargetId ?? string.Empty) + sizeof(float) + PackerExtensions.Vector3Size + 3;
			}
		}

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(time);
			packer.write(pos);
			packer.write(rot);
			packer.write(isAlive);
			packer.write(hitPoint);
			packer.write(lockTargetId ?? string.Empty);
			packer.write(moveForce);
			packer.write(moveDir);
			packer.write(isDash);
			packer.write(isStep);
			packer.write(chargeState);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out time);
			packer.read(out pos);
			packer.read(out rot);
			packer.read(out isAlive);
			packer.read(out hitPoint);
			packer.read(out lockTargetId);
			packer.read(out moveForce);
			packer.read(out moveDir);
			packer.read(out isDash);
			packer.read(out isStep);
			packer.read(out chargeState);
		}
	}
}
