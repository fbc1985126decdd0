/*
 * Layers serializable user-data records. Base tracks whether an instance has been initialized,
 * BaseWithId adds a uint id, and BaseWithLvData adds level data. Each pack and unpack override
 * calls its base first and then handles its own fields, so the byte layout runs id, then level
 * data, then whatever subclasses append. Each Size override must add exactly what its pack writes.
 * An instance becomes initialized either through a constructor given an id or by unpack.
 */
namespace UserData
{


    public abstract class Base : RTC.Protocol.Serializable
    {
        #region ##### private #####

        private bool isInitialized_;


        #endregion

        #region ##### メソッド #####

        protected Base(bool isInitialized)
        {
            // Getters guarded by checkInit warn while this flag is false.
            this.isInitialized_ = isInitialized;
        }

        #endregion

        #region ##### Encode Decort #####

        virtual public int Size
        {
            get
            {
                // Base writes nothing, so the layout starts at zero bytes.
                return 0;
            }
        }

        virtual public byte[] pack(ref RTC.Protocol.Packer packer)
        {
            checkInit();
            return packer.Buffer;
        }

        public byte[] pack()
        {
            // The packer is sized from Size up front, so Size must cover every byte the override
            // chain writes.
            RTC.Protocol.Packer packer = new RTC.Protocol.Packer(this.Size);
            return this.pack(ref packer);
        }

        virtual public void unpack(ref RTC.Protocol.Packer packer)
        {
            // The flag is set before any subclass reads its fields, so lookups during a subclass
            // unpack can read Id without a warning.
            this.isInitialized_ = true;
        }

        public void unpack(byte[] buffer, int startOffset)
        {
            // Reading starts at startOffset within buffer.
            RTC.Protocol.Packer packer = new RTC.Protocol.Packer(buffer, startOffset);
            this.unpack(ref packer);
        }
        #endregion

		protected void checkInit()
		{
			if (!isInitialized_)
			{
				Diagnostics.Error.warn("non initialized data is accessed");
			}
		}
    }


    public abstract class BaseWithId : Base
    {

        #region ##### private #####
        uint id_;

        #endregion

        #region ##### プロパティ #####

        /// <summary>
        /// ID
        /// </summary>
        public uint Id
        {
            get
            {
				checkInit();
                return id_;
            }
        }

        #endregion
        #region ##### メソッド #####

        /// <summary>
        /// Leaves the instance uninitialized, to be filled by unpack.
        /// </summary>
        protected BaseWithId()
            : base(false)
        { }

        protected BaseWithId(uint id)
            : base(true)
        {
            id_ = id;
        }

        #endregion

        #region ##### Encode Decort #####

        /// <summary>
        /// Adds 4 bytes for the id.
        /// </summary>
        override public int Size
        {
            get
            {
                // id
                return base.Size + sizeof(uint);
            }
        }

        override public byte[] pack(ref RTC.Protocol.Packer packer)
        {
            base.pack(ref packer);
            packer.write(id_);

            return packer.Buffer;
        }

        override public void unpack(ref RTC.Protocol.Packer packer)
        {
            base.unpack(ref packer);
            // The id is read right after the base part, matching the order in which pack writes
            // it.
            packer.read(out id_);
        }
        #endregion
    }

    public abstract class BaseWithLvData : BaseWithId
    {

        #region ##### private #####

        LvData lvData_;


        #endregion

        #region ##### プロパティ #####

        public abstract string getQualType();

        /// <summary>
        /// 自身のデータ
        /// </summary>
        public LvData LvData
        {
            get
            {
                checkInit();
                return lvData_;
            }
        }


        #endregion
        #region ##### メソッド #####
        protected BaseWithLvData()
            : base()
        { }

        protected BaseWithLvData(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality)
			: base(id)
        {

            // The subclass override runs during construction, before the subclass constructor
            // body. It must not rely on fields that body sets.
            lvData_ = getBaseParamFromLevelCore(id, lv, upgCnt, exp, psvSkl, quality);

        }

        protected BaseWithLvData(uint id, LvData lvData)
			: base(id)
        {
            // Copies each field into a new LvData owned by this instance instead of keeping the
            // passed object.
            lvData_ = new LvData(this, lvData.Lv, lvData.Exp, lvData.Hp, lvData.LAtk, lvData.LAttr, lvData.SAtk, lvData.SAttr, lvData.Def, lvData.Spd, lvData.UpgCnt, lvData.MaxLv, lvData.PsvSkills, lvData.Cost, lvData.Quality);
        }
        #endregion

        #region ##### メソッド #####

        protected abstract LvData getBaseParamFromLevelCore(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality);

        /// <summary>
        /// The parameters this item would have at another level, without changing it.
        /// </summary>
        public LvData getBaseParamFromLevel(int lv, int upgCnt, short quality)
        {
            // Passes exp 0 and the current passive skills along with the given level, upgrade
            // count and quality.
            return getBaseParamFromLevelCore(Id, lv, upgCnt, 0, LvData.PsvSkills, quality);
        }
        #endregion


        #region ##### Encode Decort #####


        override public int Size
        {
            get
            {
                int sizeInBytes32 = base.Size;
                // lvData_ must already exist here, so Size and pack assume a level constructor or
                // unpack has run.
                sizeInBytes32 += lvData_.Size;
                return sizeInBytes32;
            }
        }

        override public byte[] pack(ref RTC.Protocol.Packer packer)
        {
            base.pack(ref packer);
			lvData_.pack(ref packer);
			return packer.Buffer;
        }


        override public void unpack(ref RTC.Protocol.Packer packer)
        {
            base.unpack(ref packer);
            if (lvData_ == null)
            {
                // An existing LvData object is reused and overwritten; a new one is made only for
                // instances built without level data.
                lvData_ = new LvData(this);
            }
            lvData_.unpack(ref packer);
		}

		public void setBaseParamFromLevel(uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality)
		{
			checkInit();

			// Replaces the level data outright; the id argument is passed through and is not
			// checked against Id.
			lvData_ = getBaseParamFromLevelCore(id, lv, upgCnt, exp, psvSkl, quality);
		}
		#endregion
	}

}
