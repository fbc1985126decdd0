/*
 * Carries one member's sync state and packs it as 22 bytes: flag as one byte, then an int, two
 * shorts, a byte, two ints and a float. unpack opens its own Packer on the raw buffer at
 * startOffset instead of taking one, and reads in the same order that pack writes.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// 各メンバーの状態: 一致フラグ, 状態, チャット・スリープ・確認の状態; ホストが一致を見た状態, その時のメンバー, 表示時間.
	/// </summary>
	public class SyncStatusPacket
	{
		public int flag;
		public int mainStatus;
		public short chatStatus;
		public short sleepStatus;
		public byte checkStatus;
		public int hostMainStatus;
		public int hostFlag;
		public float displayTime;

		/// <summary>
		/// 1 + 4 + 2*2 + 1 + 4*2 + 4 = 22. The first 1 is flag, which is sent as a byte, and the
		/// second 1 is checkStatus.
		/// </summary>
		public int Size { get { return 1 + sizeof(int) + sizeof(short) * 2 + 1 + sizeof(int) * 2 + sizeof(float); } }

		public void clear()
		{
			flag = 0;
			mainStatus = 0;
			chatStatus = 0;
			sleepStatus = 0;
			checkStatus = 0;
			hostMainStatus = 0;
			hostFlag = 0;
			displayTime = 0f;
		}

		public SyncStatusPacket clone()
		{
			// Every field is a value type, so the shallow copy shares nothing with the original.
			return (SyncStatusPacket)MemberwiseClone();
		}

		public void pack(ref Packer packer)
		{
			// Only the low 8 bits of flag are written, so a flag of 0x1FF is read back as 0xFF.
			packer.write((byte)flag);
			packer.write(mainStatus);
			packer.write(chatStatus);
			packer.write(sleepStatus);
			packer.write(checkStatus);
			packer.write(hostMainStatus);
			packer.write(hostFlag);
			packer.write(displayTime);
		}

		public void unpack(byte[] buffer, int startOffset)
		{
			var packer = new Packer(buffer, startOffset);
			byte f;
			packer.read(out f);
			flag = f;
			packer.read(out mainStatus);
			packer.read(out chatStatus);
			packer.read(out sleepStatus);
			packer.read(out checkStatus);
			packer.read(out hostMainStatus);
			packer.read(out hostFlag);
			packer.read(out displayTime);
		}
	}
}
