/*
 * Extends the client room setting by writing the base fields first, then the quest type and the
 * section ID. unpack, Size and clear each call the base first in the same way.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// ホストが送るルーム設定: 番号, クエスト種別, セクションID.
	/// </summary>
	public class RoomSettingHostPacket : RoomSettingClientPacket
	{
		public int questType;
		public string sectionId = string.Empty;

		public override int Size { get { return base.Size + sizeof(int) + Packer.sizeOf(sectionId); } }

		public override void clear()
		{
			base.clear();
			questType = 0;
			sectionId = string.Empty;
		}

		public override void pack(ref Packer packer)
		{
			base.pack(ref packer);
			packer.write(questType);
			packer.write(sectionId);
		}

		public override void unpack(ref Packer packer)
		{
			base.unpack(ref packer);
			packer.read(out questType);
			packer.read(out sectionId);
		}
	}
}
