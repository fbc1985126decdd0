/*
 * Reads typed fields out of rows of one weapon parameter table held by MsgPackTableAccessorBase.
 * The constructor hands the table name to reset. After that, every getter asks the base class's
 * get for a ParameterTable.Map row, either by string key or by uint keyHash, then indexes that row
 * with a fixed numeric field key and converts the value. Both getter families read identical field
 * keys, so a field key changed in one getter must be changed in its twin. A null row never throws
 * here; it yields string.Empty, 0, 0F, false or a null array, depending on the return type.
 */
namespace MsgPackTable {
    using System;

    /// <summary>
    /// Declares no fields, so all table state sits in the base class. Because the constructor
    /// always calls reset, every instance has had reset called before any getter can run.
    /// </summary>
    public class Weapon_BaseTableAccessorBase : MsgPackTableAccessorBase {
        /// <summary>
        /// For tableName "Weapon_Base" the call becomes reset("Weapon_Base.json", "Weapon_Base",
        /// isResources): the name is passed once with the .json suffix and once bare. isResources
        /// defaults to false and is forwarded unchanged.
        /// </summary>
        public Weapon_BaseTableAccessorBase(string tableName, bool isResources = false) {
            this.reset((tableName + ".json"), tableName, isResources);
        }
        
        /// <summary>
        /// Finds the row by its string key and returns the text stored under field key 3208210256u.
        /// A null row gives string.Empty, so to the caller a null row and a stored empty id look
        /// the same.
        /// </summary>
        public string getId(string key) {
            // Row lookup is left to the base class. Each getter does its own lookup, so reading
            // several fields of one row repeats the lookup once per field.
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            // Uses a cast instead of a NumericalConvert helper. Only the null-row case is mapped
            // to string.Empty; whatever the cast yields for the stored value is returned as is.
            return ((string)(src[3208210256u]));
        }
        
        /// <summary>
        /// Same lookup-then-cast shape as getId, reading field key 1579384326u; getName(uint) reads
        /// the same key.
        /// </summary>
        public string getName(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[1579384326u]));
        }
        
        /// <summary>
        /// Reads field key 196455508u. The text getters from here to getComboId differ only in that
        /// field key, so adding a text field means copying this shape and pairing it with a uint
        /// overload.
        /// </summary>
        public string getDesc(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[196455508u]));
        }
        
        /// <summary>
        /// Field key 3239771201u; like the other text getters, returns string.Empty for a null row.
        /// </summary>
        public string getReading(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3239771201u]));
        }
        
        public string getShortDesc(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[2443991567u]));
        }
        
        /// <summary>
        /// Returns an id as text from field key 3531810734u. The value is passed through without
        /// parsing or validation here.
        /// </summary>
        public string getAttachmentId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3531810734u]));
        }
        
        /// <summary>
        /// getShotId, getAttackId and getComboId follow the same shape with field keys 3471807636u,
        /// 1406187391u and 116549101u. Each returns string.Empty rather than null for a null row.
        /// </summary>
        public string getShotId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3471807636u]));
        }
        
        public string getAttackId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[1406187391u]));
        }
        
        public string getComboId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[116549101u]));
        }
        
        /// <summary>
        /// First numeric getter. The raw value goes through PMath.NumericalConvert.ToUInt32 instead
        /// of a cast, so conversion from whatever numeric form the row holds is left to that
        /// helper. A null row yields 0, which a caller cannot tell apart from a stored 0.
        /// </summary>
        public uint getArmaSeriesId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[3769219513u]);
        }
        
        /// <summary>
        /// Narrows to byte via NumericalConvert.ToByte. What happens to a stored value outside 0 to
        /// 255 is decided by that helper, not here.
        /// </summary>
        public byte getCategory(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[105650625u]);
        }
        
        /// <summary>
        /// Reads field key 2363381545u and converts it to byte like getCategory; a null row gives
        /// 0.
        /// </summary>
        public byte getType(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2363381545u]);
        }
        
        /// <summary>
        /// Wraps the array under field key 1558670919u in a new MsgPackArray&lt;string&gt; on every
        /// call, so two calls give two distinct wrapper objects. A null row returns null, not an
        /// empty array, so callers must null-check before iterating.
        /// </summary>
        public ParameterTable.IArray<string> getPassiveSkills(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            // The cast to ParameterTable.Array is a direct cast; the string element type is
            // applied only by the MsgPackArray wrapper.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(src[1558670919u])));
        }
        
        /// <summary>
        /// Same wrapping as getPassiveSkills, but with ushort elements under field key 4292009176u.
        /// The two arrays are read independently, and nothing here checks that their lengths match.
        /// </summary>
        public ParameterTable.IArray<ushort> getPassiveSkillsOpenLevel(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<ushort>(((ParameterTable.Array)(src[4292009176u])));
        }
        
        /// <summary>
        /// getHpMin and getHpMax read two separate field keys. Nothing in this class checks that
        /// the minimum is not above the maximum, and the same holds for the Atk, Def, Spd, LongAtk
        /// and ShortAtk pairs below.
        /// </summary>
        public int getHpMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1646848303u]);
        }
        
        public int getHpMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1579538038u]);
        }
        
        /// <summary>
        /// Int32 conversion like the Hp getters; a null row gives 0.
        /// </summary>
        public int getAtkMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[4100508019u]);
        }
        
        public int getAtkMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[3362125354u]);
        }
        
        public int getDefMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[189742639u]);
        }
        
        public int getDefMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[927072630u]);
        }
        
        public int getSpdMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[395697269u]);
        }
        
        public int getSpdMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[731439916u]);
        }
        
        /// <summary>
        /// The LongAtk and ShortAtk getters read their own field keys, separate from the plain Atk
        /// pair, so the three ranges are stored and read independently.
        /// </summary>
        public int getLongAtkMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1660776441u]);
        }
        
        public int getLongAtkMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1592807584u]);
        }
        
        /// <summary>
        /// Returns a MsgPackArray&lt;int&gt; over field key 2264302682u, or null for a null row.
        /// Unlike the scalar getters there is no zero default, so a null row shows up as null
        /// rather than an empty list.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[2264302682u])));
        }
        
        /// <summary>
        /// Max counterpart of getLongAttrMin, reading field key 3137059587u. The Min and Max arrays
        /// are separate wrappers and are not compared element by element here.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[3137059587u])));
        }
        
        /// <summary>
        /// Int32 field under key 4193878236u, paired with getShortAtkMax below; a null row gives 0.
        /// </summary>
        public int getShortAtkMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[4193878236u]);
        }
        
        public int getShortAtkMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[3321151365u]);
        }
        
        /// <summary>
        /// Short counterparts of the Long attribute arrays, using field keys 3446232306u and
        /// 4049890219u, with the same null-for-null-row rule.
        /// </summary>
        public ParameterTable.IArray<int> getShortAttrMin(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[3446232306u])));
        }
        
        public ParameterTable.IArray<int> getShortAttrMax(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[4049890219u])));
        }
        
        /// <summary>
        /// Float field converted by NumericalConvert.ToSingle. A null row gives 0F, which equals a
        /// stored zero.
        /// </summary>
        public float getSpPoint(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[4220007220u]);
        }
        
        /// <summary>
        /// Numeric ids such as this one and getGradeupItem are returned as uint values, unlike the
        /// text ids at the top of this class.
        /// </summary>
        public uint getGradeupType(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[2306237600u]);
        }
        
        public uint getGradeupItem(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[447944343u]);
        }
        
        /// <summary>
        /// Int32 under field key 405181692u. The Weapon_Cost_Rarity accessors in this namespace
        /// read the same field key through their own getCost.
        /// </summary>
        public int getCost(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[405181692u]);
        }
        
        /// <summary>
        /// Count narrowed to byte through ToByte; a null row reports 0.
        /// </summary>
        public byte getMemocaSlotCount(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[645604485u]);
        }
        
        /// <summary>
        /// The only getter here that returns bool. It reads by cast rather than through a
        /// NumericalConvert helper, and a null row yields false.
        /// </summary>
        public bool getIsDefault(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return false;
            }
            return ((bool)(src[2241418015u]));
        }
        
        /// <summary>
        /// getAttribute1st and getAttribute2nd read two independent byte fields; nothing here
        /// requires them to differ.
        /// </summary>
        public byte getAttribute1st(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[1496654447u]);
        }
        
        public byte getAttribute2nd(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[3114852430u]);
        }
        
        /// <summary>
        /// uint through ToUInt32 from field key 3090353832u; 0 for a null row.
        /// </summary>
        public uint getActressId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[3090353832u]);
        }
        
        public uint getQualityType(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[4292915524u]);
        }
        
        /// <summary>
        /// Narrowed to ushort through NumericalConvert.ToUInt16; returns 0 for a null row.
        /// </summary>
        public ushort getMaxLv(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(src[2605857135u]);
        }
        
        public ushort getMaterialExp(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(src[3149561252u]);
        }
        
        /// <summary>
        /// Read as float through ToSingle from field key 467050916u; a null row yields 0F.
        /// </summary>
        public float getEnhanceCostScale(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[467050916u]);
        }
        
        /// <summary>
        /// Last getter of the string-key family; its uint twin closes the class.
        /// </summary>
        public uint getCompany(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[1337919823u]);
        }
        
        /// <summary>
        /// Start of the uint keyHash family. Each getter below mirrors the string-key getter of the
        /// same name field for field, differing only in calling get(uint) to find the row. How a
        /// keyHash relates to a string key is decided by the base class.
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            // Same field key 3208210256u as getId(string), read by cast, with string.Empty for a
            // null row.
            return ((string)(src[3208210256u]));
        }
        
        public string getName(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[1579384326u]));
        }
        
        public string getDesc(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[196455508u]));
        }
        
        public string getReading(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3239771201u]));
        }
        
        public string getShortDesc(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[2443991567u]));
        }
        
        public string getAttachmentId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3531810734u]));
        }
        
        public string getShotId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3471807636u]));
        }
        
        public string getAttackId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[1406187391u]));
        }
        
        public string getComboId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[116549101u]));
        }
        
        /// <summary>
        /// Same ToUInt32 conversion and field key 3769219513u as the string-key overload.
        /// </summary>
        public uint getArmaSeriesId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[3769219513u]);
        }
        
        public byte getCategory(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[105650625u]);
        }
        
        public byte getType(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2363381545u]);
        }
        
        /// <summary>
        /// Builds a fresh MsgPackArray&lt;string&gt; on each call, just like the string-key
        /// overload, and returns null for a null row.
        /// </summary>
        public ParameterTable.IArray<string> getPassiveSkills(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(src[1558670919u])));
        }
        
        public ParameterTable.IArray<ushort> getPassiveSkillsOpenLevel(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<ushort>(((ParameterTable.Array)(src[4292009176u])));
        }
        
        /// <summary>
        /// The Min/Max getters from here to getShortAttrMax use the same field keys as their
        /// string-key twins.
        /// </summary>
        public int getHpMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1646848303u]);
        }
        
        public int getHpMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1579538038u]);
        }
        
        public int getAtkMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[4100508019u]);
        }
        
        public int getAtkMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[3362125354u]);
        }
        
        public int getDefMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[189742639u]);
        }
        
        public int getDefMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[927072630u]);
        }
        
        public int getSpdMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[395697269u]);
        }
        
        public int getSpdMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[731439916u]);
        }
        
        public int getLongAtkMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1660776441u]);
        }
        
        public int getLongAtkMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[1592807584u]);
        }
        
        /// <summary>
        /// Null for a null row; otherwise a new MsgPackArray&lt;int&gt; over field key 2264302682u.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[2264302682u])));
        }
        
        public ParameterTable.IArray<int> getLongAttrMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[3137059587u])));
        }
        
        public int getShortAtkMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[4193878236u]);
        }
        
        public int getShortAtkMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[3321151365u]);
        }
        
        public ParameterTable.IArray<int> getShortAttrMin(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[3446232306u])));
        }
        
        public ParameterTable.IArray<int> getShortAttrMax(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>(((ParameterTable.Array)(src[4049890219u])));
        }
        
        /// <summary>
        /// 0F on a null row; otherwise NumericalConvert.ToSingle of field key 4220007220u.
        /// </summary>
        public float getSpPoint(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[4220007220u]);
        }
        
        public uint getGradeupType(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[2306237600u]);
        }
        
        public uint getGradeupItem(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[447944343u]);
        }
        
        /// <summary>
        /// Shares field key 405181692u with getCost(string) and with the cost-table accessors in
        /// this namespace.
        /// </summary>
        public int getCost(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[405181692u]);
        }
        
        public byte getMemocaSlotCount(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[645604485u]);
        }
        
        /// <summary>
        /// false for a null row; otherwise the bool cast of field key 2241418015u.
        /// </summary>
        public bool getIsDefault(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return false;
            }
            return ((bool)(src[2241418015u]));
        }
        
        public byte getAttribute1st(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[1496654447u]);
        }
        
        public byte getAttribute2nd(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[3114852430u]);
        }
        
        public uint getActressId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[3090353832u]);
        }
        
        public uint getQualityType(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[4292915524u]);
        }
        
        /// <summary>
        /// ushort through ToUInt16; 0 for a null row.
        /// </summary>
        public ushort getMaxLv(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(src[2605857135u]);
        }
        
        public ushort getMaterialExp(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(src[3149561252u]);
        }
        
        public float getEnhanceCostScale(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[467050916u]);
        }
        
        /// <summary>
        /// Closes the uint family. Any field added to the string-key family needs a matching getter
        /// here.
        /// </summary>
        public uint getCompany(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[1337919823u]);
        }
    }
}
