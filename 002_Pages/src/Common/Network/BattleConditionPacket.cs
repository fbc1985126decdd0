/*
 * Serializes the battle condition as the counter, the outside flag, the game ID, a member count,
 * then each member ID. unpack reads the same order from a buffer and an offset.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ホストのバトル状況: 番号, 外にいるか, ゲームID, メンバーのユーザID. ゲームID が空なら戦闘外 (clear 後).
	/// </summary>
	public class BattleConditionPacket
	{
		public int counter;
		public bool isOutside;
		public string gameId = string.Empty;
		public long[] members;

		public int Size
		{
			get
			{
				// The two 1s are the outside flag and the member count.
				return sizeof(int) + 1 + Packer.sizeOf(gameId) + 1 + sizeof(long) * (members == null ? 0 : members.Length);
			}
		}

		public void clear()
		{
			counter = 0;
			isOutside = false;
			gameId = string.Empty;
			members = null;
		}

		public void set(int counter, bool isOutside, string gameId, long[] members)
		{
			this.counter = counter;
			this.isOutside = isOutside;
			this.gameId = gameId ?? string.Empty;
			this.members = members;
		}

		public void pack(ref Packer packer)
		{
			packer.write(counter);
			packer.write(isOutside);
			packer.write(gameId);
			int count = members == null ? 0 : members.Length;
			packer.write((char)count);
			for (int i = 0; i < count; i++)
			{
				packer.write(members[i]);
			}
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			char count;
			packer.read(out counter);
			packer.read(out isOutside);
			packer.read(out gameId);
			packer.read(out count);
			// The member array is always rebuilt, so a null list that was sent arrives as an empty
			// array.
			members = new long[count];
			for (int i = 0; i < count; i++)
			{
				packer.read(out members[i]);
			}
		}
	}
}
