/*
 * Base layer shared by armament items, adding a unique instance id, a favourite flag and memoca
 * slot ids on top of the levelled, id-carrying data. Series, default flag and exchange-limit group
 * are derived from the base id, once in the constructors and again at the end of unpack. After
 * that they are only read back through guarded getters. Subclasses supply the series and
 * default-flag lookups; the group comes from the exchange-limit table here.
 */
namespace UserData
{
	using RTC.Protocol;

	/// <summary>
	/// ArmamentData の基礎部分
	/// </summary>
	public abstract class Arma : BaseWithLvData
	{
		#region ##### private #####

		private long uniqueId_;
		private bool isFavorite_;
		private Armament_SeriesTableAccessor.Series series_;
		private bool isDefault_;
		private uint exgLmtGrpId_; // 交換上限グループID

		#endregion

		#region ##### プロパティ #####

		public long UniqueId
		{
			get
			{
				// Every getter calls checkInit first, so reading an item built by the
				// parameterless constructor before unpack raises a warning.
				checkInit();
				return uniqueId_;
			}
		}

		public int MemocaSlotNum
		{
			get
			{
				checkInit();
				return memocaList_.Length;
			}
		}

		public bool IsFav
		{
			get
			{
				checkInit();
				return isFavorite_;
			}
		}

		public Armament_SeriesTableAccessor.Series Series
		{
			get
			{
				checkInit();
				return series_;
			}
		}

		public bool IsDefault
		{
			get
			{
				checkInit();
				return isDefault_;
			}
		}

		public uint ExgLmtGrpId
		{
			get
			{
				checkInit();
				return exgLmtGrpId_;
			}
		}

		#endregion
		#region ##### メソッド #####


		public void setFav(bool f)
		{
			checkInit();
			isFavorite_ = f;
		}
		public uint getMemoca(int slotIndex)
		{
			checkInit();
			// Slots past the end read as 0 instead of failing.
			if (memocaList_.Length <= slotIndex)
			{
				return 0; // no data
			}
			return memocaList_[slotIndex];
		}

		public void setMemoca(int slotIndex, uint mcId)
		{
			checkInit();
			// Out-of-range writes are dropped after a warning, leaving every slot unchanged.
			if (memocaList_.Length <= slotIndex)
			{
				Diagnostics.Error.warn("invalid memoca slot index:" + slotIndex);
				return;
			}
			memocaList_[slotIndex] = mcId;
		}
		#endregion

		#region ##### Encodable #####

		public override int Size
		{
			get
			{
				// Adds 4 bytes per slot plus 4 for the slot count; three slots give the base size
				// plus 16.
				return base.Size + (sizeof(uint) * memocaList_.Length) + sizeof(int);
			}
		}

		public override byte[] pack(ref Packer packer)
		{
			base.pack(ref packer);
			// The count goes first so unpack can size the array before reading slots. Only the
			// slots join the base layout; the unique id and favourite flag stay out of the packed
			// bytes.
			packer.write(memocaList_.Length);
			for (int i = 0; i < memocaList_.Length; ++i)
			{
				packer.write(memocaList_[i]);
			}

			return packer.Buffer;
		}
		public override void unpack(ref Packer packer)
		{
			base.unpack(ref packer);
			int MemocaSlotNum;
			packer.read(out MemocaSlotNum);
			memocaList_ = new uint[MemocaSlotNum];
			for (int i = 0; i < MemocaSlotNum; ++i)
			{
				packer.read(out memocaList_[i]);
			}

			// シリーズをベースIDから取得
			series_ = getSeriesCore();
			// These run after base.unpack has restored the id, since each lookup reads it.
			isDefault_ = getIsDefaultCore();
			exgLmtGrpId_ = getExgLmtGrpIdCore();
		}




		#endregion

		#region ##### メソッド #####
		protected Arma() : base() { }

		protected Arma(uint id, LvData baseParam, uint[] memocaList, long uniqueId, bool isFavorite = false)
			: base(id, baseParam)
		{
			memocaList_ = memocaList;
			uniqueId_ = uniqueId;
			isFavorite_ = isFavorite;

			// シリーズをベースIDから取得
			series_ = getSeriesCore();
			isDefault_ = getIsDefaultCore();
			exgLmtGrpId_ = getExgLmtGrpIdCore();
		}
		protected Arma(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality, uint[] memocaList, long uniqueId, bool isFavorite = false)
				: base(id, lv, upgCnt, exp, psvSkl, quality)
		{
			memocaList_ = memocaList;
			uniqueId_ = uniqueId;
			isFavorite_ = isFavorite;

			// シリーズをベースIDから取得
			series_ = getSeriesCore();
			isDefault_ = getIsDefaultCore();
			exgLmtGrpId_ = getExgLmtGrpIdCore();
		}

		/// <summary>
		/// Starts as an empty array, so the parameterless path reports zero slots until unpack
		/// replaces it.
		/// </summary>
		protected uint[] memocaList_ = Container.Statics.empAry<uint>();
		protected abstract Armament_SeriesTableAccessor.Series getSeriesCore();
		protected abstract bool getIsDefaultCore();

		/// <summary>
		/// 交換上限グループを取得
		/// 武装によって、取得する「交換リストid」が違う。ので抽象メソッドにせずに Accessor を使い分けて取る
		/// </summary>
		protected uint getExgLmtGrpIdCore()
		{
			// 武装の交換上限グループIDマスターを直接見る
			var accessor = Singleton<Armament_Exchange_LimitTableAccessor>.Instance;
			// Group 0 stands for no group, and the armament list skips counting items that carry
			// it.
			if (!accessor.containsKeyHash(Id)) return 0; // 交換上限グループが登録されていない = 交換できない = 交換上限なし

			// グループidを取得する
			return accessor.getExchangeGroupId(Id);

		}

		#endregion
	}
}
