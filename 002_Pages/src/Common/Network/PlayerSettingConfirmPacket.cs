/*
 * Writes a long user ID and then a uint generation number. With no Size property, callers use
 * FixSize for the fixed length.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// プレイヤー設定の受信確認: 設定を送ったユーザのIDと, 受け取った設定の世代番号. 大きさは FixSize で一定.
	/// </summary>
	public class PlayerSettingConfirmPacket
	{
		/// <summary>
		/// 8 bytes for the long plus 4 for the uint, 12 in all.
		/// </summary>
		public const int FixSize = sizeof(long) + sizeof(uint);

		public long userId;
		public uint uid;

		public PlayerSettingConfirmPacket()
		{
		}

		public PlayerSettingConfirmPacket(long userId, uint uid)
		{
			this.userId = userId;
			this.uid = uid;
		}

		public void pack(ref Packer packer)
		{
			packer.write(userId);
			packer.write(uid);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out userId);
			packer.read(out uid);
		}
	}
}
