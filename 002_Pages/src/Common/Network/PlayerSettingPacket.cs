/*
 * Holds a player's settings behind read-only properties; only setup and unpack change them. pack
 * writes uniqueId first, then the user fields, and finally the unit's own packed data. unpack
 * reads the same order, so Size must add up those same parts.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// プレイヤーの設定: ユーザID, 名前, レベル, マルチレベル, 称号, 操作補助と完全操作のフラグ, 世代番号, 出撃ユニット.
	/// </summary>
	public class PlayerSettingPacket
	{
		public uint uniqueId;
		private long userId_;
		private string playerName_ = string.Empty;
		private short playerLv_;
		private short playerMultiLv_;
		private uint title_;
		private bool isAssistance_;
		private bool isCompleteAssistance_;
		private UserData.Unit unit_ = new UserData.Unit();

		public long UserId { get { return userId_; } }
		public string PlayerName { get { return playerName_; } }
		public short PlayerLv { get { return playerLv_; } }
		public short PlayerMultiLv { get { return playerMultiLv_; } }
		public uint Title { get { return title_; } }
		public bool IsAssistance { get { return isAssistance_; } }
		public bool IsCompleteAssistance { get { return isCompleteAssistance_; } }
		public UserData.Unit Unit { get { return unit_; } }

		/// <summary>
		/// uniqueId defaults to 0 when the caller leaves it out.
		/// </summary>
		public void setup(long userId, string playerName, short playerLv, short playerMultiLv, uint title, bool isAssistance, bool isCompleteAssistance, UserData.Unit unit, uint uniqueId = 0)
		{
			userId_ = userId;
			// A null name is kept as empty so that Size and pack always have a string.
			playerName_ = playerName ?? string.Empty;
			playerLv_ = playerLv;
			playerMultiLv_ = playerMultiLv;
			title_ = title;
			isAssistance_ = isAssistance;
			isCompleteAssistance_ = isCompleteAssistance;
			unit_ = unit;
			this.uniqueId = uniqueId;
		}

		public int Size
		{
			// The two sizeof(uint) are uniqueId and the title, and the 2 covers the two assistance
			// flags.
			get { return sizeof(uint) + sizeof(long) + Packer.sizeOf(playerName_) + sizeof(short) * 2 + sizeof(uint) + 2 + unit_.Size; }
		}

		public void pack(ref Packer packer)
		{
			packer.write(uniqueId);
			packer.write(userId_);
			packer.write(playerName_);
			packer.write(playerLv_);
			packer.write(playerMultiLv_);
			packer.write(title_);
			packer.write(isAssistance_);
			packer.write(isCompleteAssistance_);
			unit_.pack(ref packer);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uniqueId);
			packer.read(out userId_);
			packer.read(out playerName_);
			packer.read(out playerLv_);
			packer.read(out playerMultiLv_);
			packer.read(out title_);
			packer.read(out isAssistance_);
			packer.read(out isCompleteAssistance_);
			// A new Unit is made before reading, so a Unit taken earlier from the Unit property is
			// not overwritten.
			unit_ = new UserData.Unit();
			unit_.unpack(ref packer);
		}
	}
}
