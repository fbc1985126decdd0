/*
 * Reads a passive-march table by string key or uint key and returns typed column values. Each
 * getter returns string.Empty, 0 or null when the inherited get finds no row.
 */
namespace MsgPackTable
{
    public class SkillpassivemarchTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Passes the table name with ".json" appended, together with the bare name, to reset.
        /// </summary>
        public SkillpassivemarchTableAccessorBase(string tableName, bool isResources = false)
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
        /// <summary>
        /// Converts the value to a byte through NumericalConvert. A missing row returns 0, which a
        /// caller cannot tell apart from a stored 0.
        /// </summary>
        public byte getRemoveFlag(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[3992583431u]);
        }
        /// <summary>
        /// Returns null for a missing row. Otherwise it wraps the raw array as strings in a new
        /// MsgPackArray on each call.
        /// </summary>
        public ParameterTable.IArray<string> getAddSkills(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3843487003u]);
        }

        /// <summary>
        /// The uint-key overloads read the same field constants as the string-key ones above, so
        /// both return identical values for the same row.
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
        public byte getRemoveFlag(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(map[3992583431u]);
        }
        public ParameterTable.IArray<string> getAddSkills(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3843487003u]);
        }
    }
}
