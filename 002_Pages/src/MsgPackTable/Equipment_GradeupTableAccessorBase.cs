/*
 * Reads gradeup rows found by string key or keyHash through the inherited get. Each getter
 * converts one numeric-keyed field into its return type. The target fields come back as a uint and
 * a byte. The Hp, Atk, Def and Spd gains come back as bytes, the LongAtk and ShortAtk gains as
 * ints, and the Attr gains as int arrays. A missing row yields zero or string.Empty for scalars
 * and null for the arrays.
 */
namespace MsgPackTable
{
    public class Equipment_GradeupTableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_GradeupTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
    
        /// <summary>
        /// Returns the string id, or string.Empty for a missing row.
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
        /// The target gradeup type as a uint through ToUInt32, with 0u when no row is found.
        /// </summary>
        public uint getTargetGradeupType( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[1582154654u]);
        }
        /// <summary>
        /// The target rarity narrowed to byte, with 0 for a missing row.
        /// </summary>
        public byte getTargetRarity( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2264911072u]);
        }
        /// <summary>
        /// This gain and the Atk, Def and Spd gains are narrowed to byte, while the LongAtk and
        /// ShortAtk gains are ints.
        /// </summary>
        public byte getGradeupHp( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[3216838849u]);
        }
        /// <summary>
        /// The Atk gain as a byte.
        /// </summary>
        public byte getGradeupAtk( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2399397600u]);
        }
        /// <summary>
        /// The Def gain as a byte.
        /// </summary>
        public byte getGradeupDef( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2761980838u]);
        }
        /// <summary>
        /// The Spd gain as a byte.
        /// </summary>
        public byte getGradeupSpd( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[1685211499u]);
        }
        /// <summary>
        /// The LongAtk gain is converted by ToInt32, unlike the byte-typed Hp, Atk, Def and Spd
        /// gains.
        /// </summary>
        public int getGradeupLongAtk( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[2328022979u]);
        }
        /// <summary>
        /// Returns null for a missing row, so callers must check for null before indexing the
        /// array.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupLongAttr( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            // The cast to ParameterTable.Array is held in a local and then wrapped. This gives the
            // same result as the one-expression form used by the Equipment_Base array getters.
            ParameterTable.Array lookupArray = (ParameterTable.Array)lookupTable[2746523846u];

            return new ParameterTable.MsgPackArray<int>(lookupArray);
        }
        /// <summary>
        /// The ShortAtk gain as an int, with 0 when the key finds no row.
        /// </summary>
        public int getGradeupShortAtk( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[569045424u]);
        }
        /// <summary>
        /// The ShortAttr gain array, with null for a missing row and a new wrapper on each call.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupShortAttr( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return null;
            }
            ParameterTable.Array lookupArray = (ParameterTable.Array)lookupTable[1779673214u];

            return new ParameterTable.MsgPackArray<int>(lookupArray);
        }
        /// <summary>
        /// The keyHash overloads below repeat the string-key ones with get(keyHash). They use the
        /// same field keys, conversions and defaults.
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
        /// The hash-keyed target gradeup type.
        /// </summary>
        public uint getTargetGradeupType( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable[1582154654u]);
        }
        /// <summary>
        /// The hash-keyed target rarity byte.
        /// </summary>
        public byte getTargetRarity( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2264911072u]);
        }
        /// <summary>
        /// The hash-keyed Hp gain byte.
        /// </summary>
        public byte getGradeupHp( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[3216838849u]);
        }
        /// <summary>
        /// The hash-keyed Atk gain byte.
        /// </summary>
        public byte getGradeupAtk( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2399397600u]);
        }
        /// <summary>
        /// The hash-keyed Def gain byte.
        /// </summary>
        public byte getGradeupDef( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2761980838u]);
        }
        /// <summary>
        /// The hash-keyed Spd gain byte.
        /// </summary>
        public byte getGradeupSpd( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[1685211499u]);
        }
        /// <summary>
        /// The hash-keyed LongAtk gain, as an int.
        /// </summary>
        public int getGradeupLongAtk( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[2328022979u]);
        }
        /// <summary>
        /// The hash-keyed LongAttr array, with null for an unknown hash.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupLongAttr( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            ParameterTable.Array lookupArray = (ParameterTable.Array)lookupTable[2746523846u];

            return new ParameterTable.MsgPackArray<int>(lookupArray);
        }
        /// <summary>
        /// The hash-keyed ShortAtk gain, as an int.
        /// </summary>
        public int getGradeupShortAtk( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[569045424u]);
        }
        /// <summary>
        /// The hash-keyed ShortAttr array, with null for an unknown hash.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupShortAttr( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return null;
            }
            ParameterTable.Array lookupArray = (ParameterTable.Array)lookupTable[1779673214u];

            return new ParameterTable.MsgPackArray<int>(lookupArray);
        }
    }
}
