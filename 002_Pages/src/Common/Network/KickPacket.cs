/*
 * Keeps a list of user names to kick, with no duplicates, and serializes it as a one-byte count
 * followed by each name.
 */
using System.Collections.Generic;
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ホストがキックするメンバー: 人数(char)と各ユーザ名.
	/// </summary>
	public class KickPacket
	{
		private readonly List<string> members_ = new List<string>();

		public int Size
		{
			get
			{
				int size = 1;
				members_.ForEach(m => size += Packer.sizeOf(m));
				return size;
			}
		}

		public void clear()
		{
			members_.Clear();
		}

		public bool setKickMember(string userName)
		{
			if (members_.Contains(userName))
			{
				// A name that is already listed is not added again, and false is returned.
				return false;
			}
			members_.Add(userName);
			return true;
		}

		public bool isInMember(string userName)
		{
			return members_.Contains(userName);
		}

		public void pack(ref Packer packer)
		{
			packer.write((char)members_.Count);
			foreach (var m in members_)
			{
				packer.write(m);
			}
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			// The list is emptied first, so unpack replaces the names rather than adding to them.
			members_.Clear();
			char count;
			packer.read(out count);
			for (int i = 0; i < count; i++)
			{
				string m;
				packer.read(out m);
				members_.Add(m);
			}
		}
	}
}
