/*
 * Gives typed read access to the rows of an equipment table. The constructor hands the table name
 * to the inherited reset, and each getter then calls the inherited get to find a row and reads one
 * field from it. A row is found either by a string key or by a uint keyHash. Each field is read by
 * a fixed numeric key and converted to the getter's return type. When get yields no row, scalar
 * getters return a type default such as string.Empty, 0 or false, and array getters return null.
 */
namespace MsgPackTable
{
    /// <summary>
    /// Declares no fields of its own. Every getter runs the base get lookup again, so reading
    /// several fields of one row costs one lookup per field.
    /// </summary>
    public class Equipment_BaseTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// tableName is used twice: with ".json" appended as the first reset argument, and
        /// unchanged as the second. isResources is passed straight through and defaults to false.
        /// </summary>
        public Equipment_BaseTableAccessorBase(string tableName, bool isResources = false)
        {
            // reset is the constructor's only statement, so it has run before any getter on the
            // instance can be called.
            reset(tableName + ".json", tableName, isResources);
        }
    
        /// <summary>
        /// Finds the row by its string key and casts the id field to string. A missing row gives
        /// string.Empty, which a caller cannot tell apart from a row whose stored id is empty.
        /// </summary>
        public string getId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3208210256u];
        }
        /// <summary>
        /// Follows the same pattern as getId with a different numeric field key. getName(uint)
        /// below reads the identical key.
        /// </summary>
        public string getName( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[1579384326u];
        }
        /// <summary>
        /// Returns the row's Desc text, or string.Empty when the key matches no row.
        /// </summary>
        public string getDesc( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[196455508u];
        }
        /// <summary>
        /// Reads the Reading string field. An unknown key gives string.Empty, as with the other
        /// string getters.
        /// </summary>
        public string getReading( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3239771201u];
        }
        /// <summary>
        /// Reads the ShortDesc field, which is separate from the one getDesc reads, so the two
        /// texts are independent values in the data.
        /// </summary>
        public string getShortDesc( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[2443991567u];
        }
        /// <summary>
        /// Numeric fields go through PMath.NumericalConvert rather than a plain cast. This one is
        /// converted by ToUInt32, and a missing row gives 0u.
        /// </summary>
        public uint getArmaSeriesId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[3769219513u]);
        }
        /// <summary>
        /// Converted to byte through ToByte. The 0 returned for a missing row looks the same as a
        /// stored category of 0.
        /// </summary>
        public byte getCategory( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[105650625u]);
        }
        /// <summary>
        /// A byte-typed field read like getCategory but under its own field key. A missing row
        /// gives 0.
        /// </summary>
        public byte getType( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2363381545u]);
        }
        /// <summary>
        /// Returns the ActiveSkill field as a string, or string.Empty for an unknown key.
        /// </summary>
        public string getActiveSkill( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[750332344u];
        }
        /// <summary>
        /// This is the first of three Ex* getters, which differ only in field key. All three return
        /// string.Empty for a missing row.
        /// </summary>
        public string getExAttackId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[1354484943u];
        }
        /// <summary>
        /// The second Ex* string field. It is read under its own key, so it can differ from the
        /// ExAttackId and ExShotId values.
        /// </summary>
        public string getExComboId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3681278319u];
        }
        /// <summary>
        /// The third Ex* string field, read the same way as getExAttackId.
        /// </summary>
        public string getExShotId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[1513086971u];
        }
        /// <summary>
        /// Converted to byte through ToByte, with 0 for a missing row.
        /// </summary>
        public byte getAttribute2nd( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[3114852430u]);
        }
        /// <summary>
        /// Unlike the scalar getters, a missing row returns null here, so callers must check for
        /// null before indexing. Otherwise the stored array is wrapped in a new
        /// MsgPackArray&lt;string&gt; on every call.
        /// </summary>
        public ParameterTable.IArray<string> getPassiveSkills( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)lookupTable[1558670919u]);
        }
        /// <summary>
        /// The elements are read as ushort. The name pairs it with getPassiveSkills, but nothing
        /// here checks that the two arrays have the same length.
        /// </summary>
        public ParameterTable.IArray<ushort> getPassiveSkillsOpenLevel( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<ushort>((ParameterTable.Array)lookupTable[4292009176u]);
        }
        /// <summary>
        /// HpMin and HpMax are separate fields read one at a time, and nothing here checks that Min
        /// does not exceed Max. Both come back as int through ToInt32.
        /// </summary>
        public int getHpMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1646848303u]);
        }
        /// <summary>
        /// The upper bound that pairs with getHpMin. It is 0 for a missing row, so an unknown key
        /// gives a 0..0 range.
        /// </summary>
        public int getHpMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1579538038u]);
        }
        /// <summary>
        /// The lower attack bound, converted by ToInt32, with 0 for a missing row.
        /// </summary>
        public int getAtkMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[4100508019u]);
        }
        /// <summary>
        /// The upper attack bound, read apart from getAtkMin.
        /// </summary>
        public int getAtkMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[3362125354u]);
        }
        /// <summary>
        /// The lower defense bound, as an int.
        /// </summary>
        public int getDefMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[189742639u]);
        }
        /// <summary>
        /// The upper defense bound, as an int. It is 0 when the key finds no row.
        /// </summary>
        public int getDefMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[927072630u]);
        }
        /// <summary>
        /// The lower speed bound, converted by ToInt32.
        /// </summary>
        public int getSpdMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[395697269u]);
        }
        /// <summary>
        /// The upper speed bound, read under a key separate from getSpdMin.
        /// </summary>
        public int getSpdMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[731439916u]);
        }
        /// <summary>
        /// The lower LongAtk bound. It is a scalar int, while the matching LongAttr fields below
        /// are int arrays.
        /// </summary>
        public int getLongAtkMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1660776441u]);
        }
        /// <summary>
        /// The upper LongAtk bound, with 0 for a missing row.
        /// </summary>
        public int getLongAtkMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1592807584u]);
        }
        /// <summary>
        /// Returns an int array wrapper, or null for a missing row. Callers must handle null before
        /// reading elements.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[2264302682u]);
        }
        /// <summary>
        /// The upper LongAttr array. Nothing here checks that its length matches the length of
        /// getLongAttrMin.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[3137059587u]);
        }
        /// <summary>
        /// The lower ShortAtk bound, read like getLongAtkMin under a different key.
        /// </summary>
        public int getShortAtkMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[4193878236u]);
        }
        /// <summary>
        /// The upper ShortAtk bound, as an int.
        /// </summary>
        public int getShortAtkMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[3321151365u]);
        }
        /// <summary>
        /// The lower ShortAttr int array. It is null for a missing row, and a new wrapper is built
        /// on each call.
        /// </summary>
        public ParameterTable.IArray<int> getShortAttrMin( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[3446232306u]);
        }
        /// <summary>
        /// The upper ShortAttr int array, with null for a missing row.
        /// </summary>
        public ParameterTable.IArray<int> getShortAttrMax( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[4049890219u]);
        }
        /// <summary>
        /// A uint field converted through ToUInt32, with 0u for a missing row.
        /// </summary>
        public uint getGradeupType( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[2306237600u]);
        }
        /// <summary>
        /// The GradeupItem field, converted to uint.
        /// </summary>
        public uint getGradeupItem( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[447944343u]);
        }
        /// <summary>
        /// Reads the same numeric field key as getCost in the Equipment_Cost_Rarity tables,
        /// returned as an int.
        /// </summary>
        public int getCost( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[405181692u]);
        }
        /// <summary>
        /// The Memoca slot count, narrowed to byte through ToByte. It is 0 for an unknown key.
        /// </summary>
        public byte getMemocaSlotCount( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[645604485u]);
        }
        /// <summary>
        /// Uses a direct bool cast rather than NumericalConvert. The false returned for a missing
        /// row looks the same as a stored false.
        /// </summary>
        public bool getIsDefault( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return false;
            }
            return (bool)lookupTable[2241418015u];
        }
        /// <summary>
        /// The ActressId field as a uint, with 0u when no row is found.
        /// </summary>
        public uint getActressId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[3090353832u]);
        }
        /// <summary>
        /// The QualityType field, converted by ToUInt32.
        /// </summary>
        public uint getQualityType( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[4292915524u]);
        }
        /// <summary>
        /// Uses ToUInt16, so the result fits a ushort. A missing row gives 0.
        /// </summary>
        public ushort getMaxLv( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(lookupTable[2605857135u]);
        }
        /// <summary>
        /// The MaterialExp field, also narrowed to ushort.
        /// </summary>
        public ushort getMaterialExp( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(lookupTable[3149561252u]);
        }
        /// <summary>
        /// Converted by ToSingle. The 0f returned for a missing row wipes out any product it is
        /// used in: a base cost of 100 times 0f is 0 for an unknown key.
        /// </summary>
        public float getEnhanceCostScale( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle(lookupTable[467050916u]);
        }
        /// <summary>
        /// The EvoType field as a string, or string.Empty when the key matches no row.
        /// </summary>
        public string getEvoType( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[2404619639u];
        }
        /// <summary>
        /// The EvoDesc text, read under a key separate from getDesc.
        /// </summary>
        public string getEvoDesc( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[137915914u];
        }
        /// <summary>
        /// Returned as a single byte through ToByte, with 0 for a missing row.
        /// </summary>
        public byte getUniqueMotionMask( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[3243897522u]);
        }
        /// <summary>
        /// The Company field as a uint, with 0u for an unknown key.
        /// </summary>
        public uint getCompany( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[1337919823u]);
        }
        /// <summary>
        /// From here on, each keyHash overload repeats its string-key twin with get(keyHash) in
        /// place of get(key). The field keys, conversions and missing-row defaults are the same. A
        /// change to one overload's field key or conversion must be made in its twin as well.
        /// </summary>
        public string getId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3208210256u];
        }
        /// <summary>
        /// The hash-keyed twin of getName(string). It returns string.Empty for an unknown hash.
        /// </summary>
        public string getName( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[1579384326u];
        }
        /// <summary>
        /// The hash-keyed read of the Desc field.
        /// </summary>
        public string getDesc( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[196455508u];
        }
        /// <summary>
        /// The hash-keyed read of the Reading field.
        /// </summary>
        public string getReading( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3239771201u];
        }
        /// <summary>
        /// The hash-keyed read of the ShortDesc field.
        /// </summary>
        public string getShortDesc( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[2443991567u];
        }
        /// <summary>
        /// The hash-keyed ArmaSeriesId, with 0u for an unknown hash.
        /// </summary>
        public uint getArmaSeriesId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[3769219513u]);
        }
        /// <summary>
        /// The hash-keyed category, as a byte.
        /// </summary>
        public byte getCategory( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[105650625u]);
        }
        /// <summary>
        /// The hash-keyed Type byte.
        /// </summary>
        public byte getType( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2363381545u]);
        }
        /// <summary>
        /// The hash-keyed ActiveSkill string.
        /// </summary>
        public string getActiveSkill( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[750332344u];
        }
        /// <summary>
        /// The hash-keyed ExAttackId.
        /// </summary>
        public string getExAttackId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[1354484943u];
        }
        /// <summary>
        /// The hash-keyed ExComboId.
        /// </summary>
        public string getExComboId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3681278319u];
        }
        /// <summary>
        /// The hash-keyed ExShotId.
        /// </summary>
        public string getExShotId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[1513086971u];
        }
        /// <summary>
        /// The hash-keyed Attribute2nd byte.
        /// </summary>
        public byte getAttribute2nd( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[3114852430u]);
        }
        /// <summary>
        /// Returns null for an unknown hash, the same as the string-key overload.
        /// </summary>
        public ParameterTable.IArray<string> getPassiveSkills( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)lookupTable[1558670919u]);
        }
        /// <summary>
        /// The hash-keyed ushort array, with null for an unknown hash.
        /// </summary>
        public ParameterTable.IArray<ushort> getPassiveSkillsOpenLevel( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<ushort>((ParameterTable.Array)lookupTable[4292009176u]);
        }
        /// <summary>
        /// The hash-keyed HpMin.
        /// </summary>
        public int getHpMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1646848303u]);
        }
        /// <summary>
        /// The hash-keyed HpMax.
        /// </summary>
        public int getHpMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1579538038u]);
        }
        /// <summary>
        /// The hash-keyed AtkMin.
        /// </summary>
        public int getAtkMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[4100508019u]);
        }
        /// <summary>
        /// The hash-keyed AtkMax.
        /// </summary>
        public int getAtkMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[3362125354u]);
        }
        /// <summary>
        /// The hash-keyed DefMin.
        /// </summary>
        public int getDefMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[189742639u]);
        }
        /// <summary>
        /// The hash-keyed DefMax.
        /// </summary>
        public int getDefMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[927072630u]);
        }
        /// <summary>
        /// The hash-keyed SpdMin.
        /// </summary>
        public int getSpdMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[395697269u]);
        }
        /// <summary>
        /// The hash-keyed SpdMax.
        /// </summary>
        public int getSpdMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[731439916u]);
        }
        /// <summary>
        /// The hash-keyed LongAtkMin.
        /// </summary>
        public int getLongAtkMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1660776441u]);
        }
        /// <summary>
        /// The hash-keyed LongAtkMax.
        /// </summary>
        public int getLongAtkMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[1592807584u]);
        }
        /// <summary>
        /// The hash-keyed LongAttrMin array, with null for an unknown hash.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[2264302682u]);
        }
        /// <summary>
        /// The hash-keyed LongAttrMax array, with null for an unknown hash.
        /// </summary>
        public ParameterTable.IArray<int> getLongAttrMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[3137059587u]);
        }
        /// <summary>
        /// The hash-keyed ShortAtkMin.
        /// </summary>
        public int getShortAtkMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[4193878236u]);
        }
        /// <summary>
        /// The hash-keyed ShortAtkMax.
        /// </summary>
        public int getShortAtkMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[3321151365u]);
        }
        /// <summary>
        /// The hash-keyed ShortAttrMin array, which may be null.
        /// </summary>
        public ParameterTable.IArray<int> getShortAttrMin( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[3446232306u]);
        }
        /// <summary>
        /// The hash-keyed ShortAttrMax array, which may be null.
        /// </summary>
        public ParameterTable.IArray<int> getShortAttrMax( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)lookupTable[4049890219u]);
        }
        /// <summary>
        /// The hash-keyed GradeupType.
        /// </summary>
        public uint getGradeupType( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[2306237600u]);
        }
        /// <summary>
        /// The hash-keyed GradeupItem.
        /// </summary>
        public uint getGradeupItem( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[447944343u]);
        }
        /// <summary>
        /// The hash-keyed Cost, as an int.
        /// </summary>
        public int getCost( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[405181692u]);
        }
        /// <summary>
        /// The hash-keyed Memoca slot count.
        /// </summary>
        public byte getMemocaSlotCount( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[645604485u]);
        }
        /// <summary>
        /// The hash-keyed IsDefault. It is false for an unknown hash.
        /// </summary>
        public bool getIsDefault( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return false;
            }
            return (bool)lookupTable[2241418015u];
        }
        /// <summary>
        /// The hash-keyed ActressId.
        /// </summary>
        public uint getActressId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[3090353832u]);
        }
        /// <summary>
        /// The hash-keyed QualityType.
        /// </summary>
        public uint getQualityType( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[4292915524u]);
        }
        /// <summary>
        /// The hash-keyed MaxLv, as a ushort.
        /// </summary>
        public ushort getMaxLv( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(lookupTable[2605857135u]);
        }
        /// <summary>
        /// The hash-keyed MaterialExp, as a ushort.
        /// </summary>
        public ushort getMaterialExp( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16(lookupTable[3149561252u]);
        }
        /// <summary>
        /// The hash-keyed EnhanceCostScale, with 0f for an unknown hash.
        /// </summary>
        public float getEnhanceCostScale( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle(lookupTable[467050916u]);
        }
        /// <summary>
        /// The hash-keyed EvoType string.
        /// </summary>
        public string getEvoType( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[2404619639u];
        }
        /// <summary>
        /// The hash-keyed EvoDesc string.
        /// </summary>
        public string getEvoDesc( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[137915914u];
        }
        /// <summary>
        /// The hash-keyed UniqueMotionMask byte.
        /// </summary>
        public byte getUniqueMotionMask( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[3243897522u]);
        }
        /// <summary>
        /// The hash-keyed Company, with 0u for an unknown hash.
        /// </summary>
        public uint getCompany( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[1337919823u]);
        }
    }
}
