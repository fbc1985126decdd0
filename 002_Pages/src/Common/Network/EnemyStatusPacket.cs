/*
 * Serializes an enemy's state compactly. The position and the target are written only when their
 * flags are set, and unpack reads each flag before deciding whether a value follows. The action
 * data comes last, as a count byte followed by that many ints.
 */
using RTC.Protocol;
using UnityEngine;

namespace Common.Network
{
	/// <summary>
	/// ホストが送る敵の状態: ID, 体力; 位置, ターゲット, 行動 (番号と増分) はそれぞれ有効な時だけ載る.
	/// isImportant は送り手が分割送信で先に送るものの印で, 載らない.
	/// </summary>
	public class EnemyStatusPacket
	{
		public ObjId uid;
		public float hp;
		public bool isImportant;
		public bool isEnablePos;
		public Vector3 pos;
		public bool isEnableTarget;
		public ObjId targetUid;
		public int[] data1;

		public int Size
		{
			get
			{
				// The 3 counts the two flags and the data count byte.
				return PackerExtensions.sizeOf(uid) + sizeof(float) + 3 +
					(isEnablePos ? PackerExtensions.Vector3Size : 0) +
					(isEnableTarget ? PackerExtensions.sizeOf(targetUid) : 0) +
					(null == data1 ? 0 : sizeof(int) * data1.Length);
			}
		}

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(hp);
			packer.write(isEnablePos);
			if (isEnablePos)
			{
				packer.write(pos);
			}
			packer.write(isEnableTarget);
			if (isEnableTarget)
			{
				packer.write(targetUid);
			}
			packer.write((byte)(null == data1 ? 0 : data1.Length));
			for (int i = 0; null != data1 && i < data1.Length; i++)
			{
				packer.write(data1[i]);
			}
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out hp);
			packer.read(out isEnablePos);
			if (isEnablePos)
			{
				packer.read(out pos);
			}
			packer.read(out isEnableTarget);
			if (isEnableTarget)
			{
				packer.read(out targetUid);
			}
			byte count;
			packer.read(out count);
			// A zero count gives null rather than an empty array, which matches how Size treats
			// null.
			data1 = 0 == count ? null : new int[count];
			for (int i = 0; i < count; i++)
			{
				packer.read(out data1[i]);
			}
		}
	}
}
