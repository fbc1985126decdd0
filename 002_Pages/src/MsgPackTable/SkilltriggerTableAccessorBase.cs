/*
 * Reads a skill-trigger table by string key or uint key and exposes each column as a typed value.
 * Both overloads of a getter index the row map with the same constant. A missing row returns
 * string.Empty for strings and 0 for numbers.
 */
namespace MsgPackTable
{
    public class SkilltriggerTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Appends ".json" to the table name before passing it to reset, together with the bare
        /// name.
        /// </summary>
        public SkilltriggerTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[3208210256u];
        }
        public string getName(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[1579384326u];
        }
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
        /// Converts the value with ToInt32. A missing row gives 0, which a caller cannot tell apart
        /// from a stored type 0.
        /// </summary>
        public int getType(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[2363381545u]);
        }
        /// <summary>
        /// Reads the value as a float through ToSingle. getValueStr reads a separate string column,
        /// so the two are not derived from each other here.
        /// </summary>
        public float getValue(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[494360628u]);
        }
        /// <summary>
        /// Casts the value directly to string, with string.Empty returned for a missing row.
        /// </summary>
        public string getValueStr(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[4219640715u];
        }

        /// <summary>
        /// Mirrors the string-key getters above, reading the same constants through get(keyHash).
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
        public int getType(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(map[2363381545u]);
        }
        public float getValue(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSingle(map[494360628u]);
        }
        public string getValueStr(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return string.Empty;
            }
            return (string)map[4219640715u];
        }
    }
}
