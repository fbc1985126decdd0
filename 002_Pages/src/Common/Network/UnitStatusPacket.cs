/*
 * Holds a unit id, a timer and exactly four ints, packed as the id, a float, then the four ints in
 * order.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// 汎用のユニット状態: ID, タイマー, 引数 4 つ.
	/// </summary>
	public class UnitStatusPacket
	{
		public ObjId uid;
		public float timer;
		/// <summary>
		/// Pre-sized to four so unpack can read straight into args[i]. pack and unpack index 0 to
		/// 3, so args must never be shorter than four.
		/// </summary>
		public int[] args = new int[4];

		public UnitStatusPacket()
		{
		}

		public UnitStatusPacket(ObjId uid, float timer, int arg0, int arg1, int arg2, int arg3)
		{
			this.uid = uid;
			this.timer = timer;
			args = new[] { arg0, arg1, arg2, arg3 };
		}

		/// <summary>
		/// The id's size, plus 4 bytes for the timer, plus 16 bytes for the four ints.
		/// </summary>
		public int Size { get { return PackerExtensions.sizeOf(uid) + sizeof(float) + sizeof(int) * 4; } }

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(timer);
			for (int i = 0; i < 4; i++)
			{
				packer.write(args[i]);
			}
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out timer);
			for (int i = 0; i < 4; i++)
			{
				packer.read(out args[i]);
			}
		}
	}
}
