/*
 * Holds one skill activation and writes or reads it through a Packer as a fixed sequence of
 * fields: five ids, the param string, the float effect time and three single bytes. Size must
 * equal the bytes that pack writes, so both treat a null param as an empty string. unpack must
 * read the fields in exactly the order that pack wrote them.
 */
using RTC.Protocol;

namespace Common.Network
{
	/// <summary>
	/// スキルの発動: 使い手のID, 対象ID 4つ, スキルのパラメータ, 効果時間, 個人番号, 処理種別 (info), 対象フラグ (target).
	/// </summary>
	public class SkillCommandPacket
	{
		public ObjId uid;
		public ObjId targetId0;
		public ObjId targetId1;
		public ObjId targetId2;
		public ObjId targetId3;
		public string param = string.Empty;
		public float effTime;
		public byte personalNumber;
		public byte info;
		public byte target;

		public int Size
		{
			get
			{
				// The trailing 3 counts the three one-byte fields: personalNumber, info and
				// target.
				return PackerExtensions.sizeOf(uid) + PackerExtensions.sizeOf(targetId0) + PackerExtensions.sizeOf(targetId1) +
					PackerExtensions.sizeOf(targetId2) + PackerExtensions.sizeOf(targetId3) + Packer.sizeOf(param ?? string.Empty) +
					sizeof(float) + 3;
			}
		}

		public void pack(ref Packer packer)
		{
			packer.write(uid);
			packer.write(targetId0);
			packer.write(targetId1);
			packer.write(targetId2);
			packer.write(targetId3);
			packer.write(param ?? string.Empty);
			packer.write(effTime);
			packer.write(personalNumber);
			packer.write(info);
			packer.write(target);
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out uid);
			packer.read(out targetId0);
			packer.read(out targetId1);
			packer.read(out targetId2);
			packer.read(out targetId3);
			packer.read(out param);
			packer.read(out effTime);
			packer.read(out personalNumber);
			packer.read(out info);
			packer.read(out target);
		}
	}
}
