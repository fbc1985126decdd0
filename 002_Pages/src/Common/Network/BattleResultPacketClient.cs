/*
 * Serializes four int counters in a fixed order. unpack builds its own Packer at the given offset
 * and reads them back in that same order.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// メンバーのバトル結果: 合計スコア, 攻撃回数, 命中回数, 撃破数.
	/// </summary>
	public class BattleResultPacketClient
	{
		public int totalScore;
		public int attackCount;
		public int hitCount;
		public int defeatCount;

		/// <summary>
		/// Four ints, 16 bytes in all.
		/// </summary>
		public int Size { get { return sizeof(int) * 4; } }

		public void pack(ref Packer packer)
		{
			packer.write(totalScore);
			packer.write(attackCount);
			packer.write(hitCount);
			packer.write(defeatCount);
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			packer.read(out totalScore);
			packer.read(out attackCount);
			packer.read(out hitCount);
			packer.read(out defeatCount);
		}
	}
}
