/*
 * Exposes the columns of a passive-skill table as typed getters, reading rows through the lookup
 * inherited from MsgPackTableAccessorBase. The constructor calls reset once with the table name.
 * After that, every getter fetches a row map with get, by string key or by uint key, and indexes
 * it with a fixed uint field constant. Each column has two getters, one per key form, and both
 * read the same constant, so they return the same value for the same row. When get returns null, a
 * getter returns a default instead: an empty string, zero, false, or null for list columns.
 */
namespace MsgPackTable
{
    /// <summary>
    /// Declares no fields of its own. Every value is read from the row map that get returns on each
    /// call, so nothing is cached in this class.
    /// </summary>
    public class SkillpassiveTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Passes the table name twice: once with ".json" appended, so "skillpassive" becomes
        /// "skillpassive.json", and once bare. isResources is forwarded unchanged and defaults to
        /// false.
        /// </summary>
        public SkillpassiveTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// Returns string.Empty when there is no row, so an empty result can mean either a missing
        /// row or a stored empty id. The stored value is cast directly to string.
        /// </summary>
        public string getId(string key)
        {
            // Every getter starts with this lookup. A null map is the only missing case handled; a
            // row that is found is indexed without checking that the column exists.
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[3208210256u];
        }
        /// <summary>
        /// Follows the same null fallback as getId but reads a different field constant from the
        /// same row map.
        /// </summary>
        public string getName(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1579384326u];
        }
        /// <summary>
        /// Reads a string column, with string.Empty returned for a missing row.
        /// </summary>
        public string getDesc(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[196455508u];
        }
        /// <summary>
        /// Converts the stored number with PMath.NumericalConvert.ToByte rather than a cast. A
        /// missing row yields 0, which a caller cannot tell apart from a stored rarity of 0.
        /// </summary>
        public byte getRare(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[2310445247u]);
        }
        /// <summary>
        /// Reads a string column, with string.Empty returned for a missing row.
        /// </summary>
        public string getIcon(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1704208859u];
        }
        /// <summary>
        /// Returns null rather than an empty list for a missing row, so callers must null-check
        /// before reading elements. The raw ParameterTable.Array is cast and wrapped in a new
        /// MsgPackArray&lt;uint&gt; on every call.
        /// </summary>
        public ParameterTable.IArray<uint> getDetailList(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[2653854792u]);
        }
        /// <summary>
        /// Wraps the raw array with bool as the element type. A new wrapper object is allocated on
        /// each call.
        /// </summary>
        public ParameterTable.IArray<bool> getTriggerSyncFlags(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<bool>((ParameterTable.Array)map[906476838u]);
        }
        /// <summary>
        /// Unlike the numeric columns, this value is cast directly to bool with no NumericalConvert
        /// step. A missing row gives false.
        /// </summary>
        public bool getOverwriteEffectTime(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return false;
            }
            return (bool)map[122101657u];
        }
        /// <summary>
        /// Converts the value with NumericalConvert.ToSingle. A missing row gives 0, the same as a
        /// stored zero duration.
        /// </summary>
        public float getEffectTime(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[1491551886u]);
        }
        /// <summary>
        /// Converts the value with NumericalConvert.ToInt32. A missing row returns 0.
        /// </summary>
        public int getActivateLimit(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[1195881912u]);
        }
        /// <summary>
        /// Reads an int column in the same way as getActivateLimit, but from its own field
        /// constant.
        /// </summary>
        public int getCheckTiming(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[75451523u]);
        }
        /// <summary>
        /// Reads a float column through ToSingle, with 0 returned for a missing row.
        /// </summary>
        public float getTargetRange(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[3262845927u]);
        }
        /// <summary>
        /// Despite the name "Flag", the column is read as an int through ToInt32, not as a bool, so
        /// callers receive a number.
        /// </summary>
        public int getRelapseFlag(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[1017088958u]);
        }
        /// <summary>
        /// Reads a float list column. The length is whatever the table stores, and no count check
        /// is made here.
        /// </summary>
        public ParameterTable.IArray<float> getRelapseTimeList(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[1277557334u]);
        }
        /// <summary>
        /// Reads one of two separate uint list columns. The deactivate list below uses a different
        /// field constant, so the two lists are independent.
        /// </summary>
        public ParameterTable.IArray<uint> getActivateTriggerList(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[668234654u]);
        }
        /// <summary>
        /// Reads a uint list through its own constant. It returns null only when the row is
        /// missing, not when the list is empty.
        /// </summary>
        public ParameterTable.IArray<uint> getDeactivateTriggerList(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[3381015530u]);
        }
        /// <summary>
        /// Converts the value with NumericalConvert.ToUInt32. A missing row returns 0.
        /// </summary>
        public uint getEffSeId(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(map[1895639580u]);
        }
        /// <summary>
        /// Reads a string column, with string.Empty returned for a missing row.
        /// </summary>
        public string getEffOneShotPrefab(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1970636297u];
        }
        /// <summary>
        /// Reads a separate string column from getEffOneShotPrefab, using a different field
        /// constant.
        /// </summary>
        public string getEffPrefab(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[511398351u];
        }
        /// <summary>
        /// Reads a float list column. Nothing here checks how many elements it holds before callers
        /// index into it.
        /// </summary>
        public ParameterTable.IArray<float> getEffOffset(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[3782962915u]);
        }
        /// <summary>
        /// Reads a float list column, read and wrapped the same way as getEffOffset.
        /// </summary>
        public ParameterTable.IArray<float> getEffScale(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[541530547u]);
        }
        /// <summary>
        /// Reads a uint column through ToUInt32, with 0 returned for a missing row.
        /// </summary>
        public uint getLoopEffectPriority(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(map[2083785186u]);
        }
        /// <summary>
        /// Reads a string list column. It is stored separately from getEffNodesActive, and no check
        /// here keeps the two lists the same length.
        /// </summary>
        public ParameterTable.IArray<string> getEffNodes(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3510385099u]);
        }
        /// <summary>
        /// Wraps the raw array with byte as the element type, not bool.
        /// </summary>
        public ParameterTable.IArray<byte> getEffNodesActive(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<byte>((ParameterTable.Array)map[2904217002u]);
        }
        /// <summary>
        /// Reads a string list column. This and the next two getters read three distinct
        /// string-list columns from the same row.
        /// </summary>
        public ParameterTable.IArray<string> getOneshotNodeEffects(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[2257584509u]);
        }
        /// <summary>
        /// Reads a string list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<string> getLoopNodeEffects(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[538219403u]);
        }
        /// <summary>
        /// Reads a string list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<string> getEndOneshotNodeEffects(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[2816176163u]);
        }
        /// <summary>
        /// Returns a uint list, not a single id, despite the singular name.
        /// </summary>
        public ParameterTable.IArray<uint> getAdditionalPassiveId(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[3006466856u]);
        }

        /// <summary>
        /// From here on, the uint-key overloads mirror the string-key getters above one for one.
        /// They call get(keyHash) instead of get(key) and read the same field constants with the
        /// same defaults. A change to a column's constant or type must be made in both overloads.
        /// </summary>
        public string getId(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[3208210256u];
        }
        public string getName(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1579384326u];
        }
        public string getDesc(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[196455508u];
        }
        /// <summary>
        /// Uses the same ToByte conversion and 0 default as the string-key getRare.
        /// </summary>
        public byte getRare(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[2310445247u]);
        }
        public string getIcon(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1704208859u];
        }
        /// <summary>
        /// Returns null for a missing row, and otherwise a freshly allocated
        /// MsgPackArray&lt;uint&gt; wrapper, as in the string-key form.
        /// </summary>
        public ParameterTable.IArray<uint> getDetailList(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[2653854792u]);
        }
        public ParameterTable.IArray<bool> getTriggerSyncFlags(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<bool>((ParameterTable.Array)map[906476838u]);
        }
        /// <summary>
        /// Casts directly to bool here too, with false returned for a missing row.
        /// </summary>
        public bool getOverwriteEffectTime(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return false;
            }
            return (bool)map[122101657u];
        }
        public float getEffectTime(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[1491551886u]);
        }
        public int getActivateLimit(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[1195881912u]);
        }
        public int getCheckTiming(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[75451523u]);
        }
        public float getTargetRange(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[3262845927u]);
        }
        /// <summary>
        /// Reads the value as an int, matching the string-key getRelapseFlag.
        /// </summary>
        public int getRelapseFlag(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[1017088958u]);
        }
        public ParameterTable.IArray<float> getRelapseTimeList(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[1277557334u]);
        }
        public ParameterTable.IArray<uint> getActivateTriggerList(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[668234654u]);
        }
        public ParameterTable.IArray<uint> getDeactivateTriggerList(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[3381015530u]);
        }
        public uint getEffSeId(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(map[1895639580u]);
        }
        public string getEffOneShotPrefab(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1970636297u];
        }
        public string getEffPrefab(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[511398351u];
        }
        public ParameterTable.IArray<float> getEffOffset(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[3782962915u]);
        }
        public ParameterTable.IArray<float> getEffScale(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[541530547u]);
        }
        public uint getLoopEffectPriority(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(map[2083785186u]);
        }
        public ParameterTable.IArray<string> getEffNodes(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3510385099u]);
        }
        public ParameterTable.IArray<byte> getEffNodesActive(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<byte>((ParameterTable.Array)map[2904217002u]);
        }
        public ParameterTable.IArray<string> getOneshotNodeEffects(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[2257584509u]);
        }
        public ParameterTable.IArray<string> getLoopNodeEffects(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[538219403u]);
        }
        public ParameterTable.IArray<string> getEndOneshotNodeEffects(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[2816176163u]);
        }
        /// <summary>
        /// Reads a uint list, matching the string-key overload.
        /// </summary>
        public ParameterTable.IArray<uint> getAdditionalPassiveId(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[3006466856u]);
        }
    }
}
