/*
 * Exposes the columns of an extension table, with rows looked up through the inherited get by
 * string key or uint key. Each column has one getter per key form, and both index the row map with
 * the same fixed uint constant. Scalar numbers go through PMath.NumericalConvert, strings are cast
 * directly, and list columns are wrapped in a new MsgPackArray on every call. A missing row
 * returns string.Empty, 0, or null for lists.
 */
namespace MsgPackTable
{
    public class SkillspextensionTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Forwards the table name with ".json" appended, plus the bare name and isResources, to
        /// reset.
        /// </summary>
        public SkillspextensionTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// Casts the id directly to string. A missing row returns string.Empty.
        /// </summary>
        public string getId(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[3208210256u];
        }
        /// <summary>
        /// Returns the color as a float list of whatever length the table stores; nothing here
        /// checks its element count.
        /// </summary>
        public ParameterTable.IArray<float> getShineColor(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[888076128u]);
        }
        /// <summary>
        /// Reads a string list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<string> getExtraSpIds(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[2887805429u]);
        }
        /// <summary>
        /// Converts the value with ToByte. A missing row gives 0, so 0 is both the default and a
        /// possible stored value.
        /// </summary>
        public byte getDeriveType(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[1546167974u]);
        }
        /// <summary>
        /// Converts the value with ToSingle, with 0 returned for a missing row.
        /// </summary>
        public float getDeriveTimeOut(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[169666762u]);
        }
        /// <summary>
        /// Reads a byte column, with 0 returned for a missing row.
        /// </summary>
        public byte getDefaultDeriveId(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[777182836u]);
        }
        /// <summary>
        /// Returns the trigger ids as a string list. The skill-trigger derive table stores its
        /// trigger ids as uint instead.
        /// </summary>
        public ParameterTable.IArray<string> getActivateTriggerIds(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[1782446213u]);
        }
        /// <summary>
        /// Wraps the raw array with byte as the element type. It is a separate column from
        /// getDefaultDeriveId, and no link between them is checked here.
        /// </summary>
        public ParameterTable.IArray<byte> getDeriveIdx(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<byte>((ParameterTable.Array)map[1911490293u]);
        }
        /// <summary>
        /// Reads the value as a byte through ToByte, not as a bool, so callers receive a number.
        /// </summary>
        public byte getUseHitCheck(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[2700107422u]);
        }
        /// <summary>
        /// Reads a string column, with string.Empty returned for a missing row.
        /// </summary>
        public string getHitCheckNode(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[3634632071u];
        }
        /// <summary>
        /// Converts the value with ToSingle, with 0 returned for a missing row.
        /// </summary>
        public float getHitCheckRadius(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[29100268u]);
        }
        /// <summary>
        /// Reads a float list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<float> getFinishSpTiming(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[2934141202u]);
        }
        /// <summary>
        /// Reads a float list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<float> getReleaseSpModeWait(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[3341929318u]);
        }
        /// <summary>
        /// Reads a float list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<float> getTransAmParam(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[2273571332u]);
        }
        /// <summary>
        /// Reads a string list column. It is stored separately from getEffectNodes, and their
        /// lengths are not compared here.
        /// </summary>
        public ParameterTable.IArray<string> getEffectIds(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3678379123u]);
        }
        /// <summary>
        /// Reads a string list column, with null returned for a missing row.
        /// </summary>
        public ParameterTable.IArray<string> getEffectNodes(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[297561370u]);
        }

        /// <summary>
        /// The uint-key overloads below repeat the string-key getters with the same constants,
        /// conversions and defaults, calling get(keyHash) instead of get(key).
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
        public ParameterTable.IArray<float> getShineColor(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[888076128u]);
        }
        public ParameterTable.IArray<string> getExtraSpIds(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[2887805429u]);
        }
        /// <summary>
        /// Uses the same ToByte conversion and 0 default as the string-key getDeriveType.
        /// </summary>
        public byte getDeriveType(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[1546167974u]);
        }
        public float getDeriveTimeOut(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[169666762u]);
        }
        public byte getDefaultDeriveId(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[777182836u]);
        }
        public ParameterTable.IArray<string> getActivateTriggerIds(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[1782446213u]);
        }
        /// <summary>
        /// Returns the same byte list as the string-key getDeriveIdx, freshly wrapped on each call.
        /// </summary>
        public ParameterTable.IArray<byte> getDeriveIdx(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<byte>((ParameterTable.Array)map[1911490293u]);
        }
        /// <summary>
        /// Reads the value as a byte, matching the string-key overload.
        /// </summary>
        public byte getUseHitCheck(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[2700107422u]);
        }
        public string getHitCheckNode(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[3634632071u];
        }
        public float getHitCheckRadius(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[29100268u]);
        }
        public ParameterTable.IArray<float> getFinishSpTiming(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[2934141202u]);
        }
        public ParameterTable.IArray<float> getReleaseSpModeWait(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[3341929318u]);
        }
        public ParameterTable.IArray<float> getTransAmParam(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[2273571332u]);
        }
        public ParameterTable.IArray<string> getEffectIds(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3678379123u]);
        }
        public ParameterTable.IArray<string> getEffectNodes(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[297561370u]);
        }
    }
}
