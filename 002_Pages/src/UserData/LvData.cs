/*
 * Holds one level's stats for a character, weapon or equipment piece, and turns them into and out
 * of a Packer stream. Values come in through the long constructor or through unpack. Apart from
 * unpack, only resetParam changes a value after construction, and it changes only the passive
 * skills. pack and unpack walk the fields in one fixed order, writing each array as an int count
 * followed by its items, and Size adds up that same layout. Changing any one of the three means
 * changing all of them.
 */
namespace UserData
{
	using RTC.Protocol;

	/// <summary>
	/// レベルに応じたパラメータ (キャラ・武器・装備で共通)
	/// </summary>
	public class LvData
	{
		#region ##### private #####

		/// <summary>
		/// The owner given at construction is not part of the packed form, so unpack leaves it as
		/// it was.
		/// </summary>
		private BaseWithLvData parent_;
		private short lv_;
		private long exp_;
		private short hp_;
		private short lAtk_;
		/// <summary>
		/// Arrays start empty rather than null, so Size, pack and callers can read Length without a
		/// check.
		/// </summary>
		private short[] lAttr_ = Container.Statics.empAry<short>();
		private short sAtk_;
		private short[] sAttr_ = Container.Statics.empAry<short>();
		private short def_;
		private short spd_;
		private short upgCnt_;
		private short maxLv_;
		private uint[] psvSkills_ = Container.Statics.empAry<uint>();
		private short cost_;
		private short quality_;

		#endregion

		#region ##### プロパティ #####

		public short Lv { get { return lv_; } }
		public long Exp { get { return exp_; } }
		public short Hp { get { return hp_; } }
		public short LAtk { get { return lAtk_; } }
		public short[] LAttr { get { return lAttr_; } }
		public short SAtk { get { return sAtk_; } }
		public short[] SAttr { get { return sAttr_; } }
		public short Def { get { return def_; } }
		public short Spd { get { return spd_; } }
		public short UpgCnt { get { return upgCnt_; } }
		public short MaxLv { get { return maxLv_; } }
		public uint[] PsvSkills { get { return psvSkills_; } }
		public short Cost { get { return cost_; } }
		public short Quality { get { return quality_; } }

		#endregion

		#region ##### メソッド #####

		public LvData(BaseWithLvData parent)
		{
			parent_ = parent;
		}

		/// <summary>
		/// The maxUpgC argument goes into maxLv_ and val into cost_, and any null array becomes an
		/// empty one.
		/// </summary>
		public LvData(BaseWithLvData parent, short lv, long exp, short hp, short lAtk, short[] lAttr, short sAtk, short[] sAttr,
			short def, short spd, short upgCnt, short maxUpgC, uint[] passive, short val, short quality)
		{
			parent_ = parent;
			lv_ = lv;
			exp_ = exp;
			hp_ = hp;
			lAtk_ = lAtk;
			lAttr_ = lAttr ?? Container.Statics.empAry<short>();
			sAtk_ = sAtk;
			sAttr_ = sAttr ?? Container.Statics.empAry<short>();
			def_ = def;
			spd_ = spd;
			upgCnt_ = upgCnt;
			maxLv_ = maxUpgC;
			psvSkills_ = passive ?? Container.Statics.empAry<uint>();
			cost_ = val;
			quality_ = quality;
		}

		/// <summary>
		/// Replaces the passive skills with the ones a level-up returned (none when null).
		/// </summary>
		public void resetParam(uint[] psvSkill = null)
		{
			psvSkills_ = psvSkill ?? Container.Statics.empAry<uint>();
		}

		#endregion

		#region ##### Encode Decort #####

		/// <summary>
		/// Example: two LAttr values, no SAttr values and three passive skills give 20 + 8 + (4 +
		/// 4) + (4 + 0) + (4 + 12) = 56 bytes.
		/// </summary>
		public int Size
		{
			get
			{
				// 10 shorts, exp, and each array as its count followed by its items
				return sizeof(short) * 10 + sizeof(long)
					+ sizeof(int) + sizeof(short) * lAttr_.Length
					+ sizeof(int) + sizeof(short) * sAttr_.Length
					+ sizeof(int) + sizeof(uint) * psvSkills_.Length;
			}
		}

		/// <summary>
		/// This write order must match the read order in unpack exactly, because the stream carries
		/// only values, not field names.
		/// </summary>
		public byte[] pack(ref Packer packer)
		{
			packer.write(lv_);
			packer.write(exp_);
			packer.write(hp_);
			packer.write(lAtk_);
			write(ref packer, lAttr_);
			packer.write(sAtk_);
			write(ref packer, sAttr_);
			packer.write(def_);
			packer.write(spd_);
			packer.write(upgCnt_);
			packer.write(maxLv_);
			packer.write(psvSkills_.Length);
			foreach (var s in psvSkills_) packer.write(s);
			packer.write(cost_);
			packer.write(quality_);
			return packer.Buffer;
		}

		public void unpack(ref Packer packer)
		{
			packer.read(out lv_);
			packer.read(out exp_);
			packer.read(out hp_);
			packer.read(out lAtk_);
			lAttr_ = read(ref packer);
			packer.read(out sAtk_);
			sAttr_ = read(ref packer);
			packer.read(out def_);
			packer.read(out spd_);
			packer.read(out upgCnt_);
			packer.read(out maxLv_);
			// Each array is newly allocated from the count just read. A zero count gives a fresh
			// zero-length array, and a negative count makes the allocation throw.
			psvSkills_ = new uint[packer.read_int()];
			for (int i = 0; i < psvSkills_.Length; ++i) packer.read(out psvSkills_[i]);
			packer.read(out cost_);
			packer.read(out quality_);
		}

		private static void write(ref Packer packer, short[] values)
		{
			packer.write(values.Length);
			foreach (var v in values) packer.write(v);
		}

		private static short[] read(ref Packer packer)
		{
			var values = new short[packer.read_int()];
			for (int i = 0; i < values.Length; ++i) packer.read(out values[i]);
			return values;
		}

		#endregion
	}
}
