/*
 * Serializes a boss's state. The short constructor leaves syncTrans false; the longer one sets it
 * and adds a position and a rotation. pack writes the position and rotation only when syncTrans is
 * set, and unpack reads the flag first to know whether they follow, so Size must count them under
 * the same condition.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// ボスの状態: ID, ホストからか, 部位ごとの体力, ターゲット, 行動と増分; 位置と回転は syncTrans の時だけ載る.
	/// </summary>
	public class BossStatusPacket
	{
		public ObjId uid;
		public float[] hps;
		public string tgt;
		public int act;
		public int inc;
		public bool syncTrans;
		public Vector3 pos;
		public Quaternion rot;
		private bool isHost_;

		public BossStatusPacket()
		{
		}

		public BossStatusPacket(ObjId uid, bool isHost, float[] hps, string tgt, int act, int inc)
		{
			this.uid = uid;
			this.isHost_ = isHost;
			this.hps = hps;
			this.tgt = tgt;
			this.act = act;
			this.inc = inc;
		}

		public BossStatusPacket(ObjId uid, bool isHost, float[] hps, string tgt, int act, int inc, Vector3 pos, Quaternion rot)
			: this(uid, isHost, hps, tgt, act, inc)
		{
			this.syncTrans = true;
			this.pos = pos;
			this.rot = rot;
		}

		public bool IsHost { get { return isHost_; } }

		public int Size
		{
			get
			{
				// The first two 1s are the host flag and the HP count byte; the last 1 is the
				// syncTrans flag.
				return PackerExtensions.sizeOf(uid) + 1 + 1 + sizeof(float) * (null == hps ? 0 : hps.Length) +
					Packer.sizeOf(tgt ?? string.Empty) + sizeof(int) * 2 + 1 +
					(syncTrans ? PackerExtensions.Vector3Size + PackerExtensions.QuaternionSize : 0);
			}
		}

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(isHost_);
			packer.write((byte)(null == hps ? 0 : hps.Length));
			for (int i = 0; null != hps && i < hps.Length; i++)
			{
				packer.write(hps[i]);
			}
			// A null target is sent as an empty string.
			packer.write(tgt ?? string.Empty);
			packer.write(act);
			packer.write(inc);
			packer.write(syncTrans);
			if (syncTrans)
			{
				packer.write(pos);
				packer.write(rot);
			}
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out isHost_);
			byte count;
			packer.read(out count);
			// unpack always makes a new array, which is empty when the count is zero.
			hps = new float[count];
			for (int i = 0; i < count; i++)
			{
				packer.read(out hps[i]);
			}
			packer.read(out tgt);
			packer.read(out act);
			packer.read(out inc);
			packer.read(out syncTrans);
			if (syncTrans)
			{
				packer.read(out pos);
				packer.read(out rot);
			}
		}
	}
}
