/*
 * Reads a table whose rows hold an id string and a uint list, looked up either by string key or by
 * uint key. A missing row returns string.Empty for the id and null for the list.
 */
namespace MsgPackTable
{
    public class SkillspderivetriggerTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Appends ".json" to the table name for the first argument of reset.
        /// </summary>
        public SkillspderivetriggerTableAccessorBase(string tableName, bool isResources = false)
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
        /// Allocates a new MsgPackArray&lt;uint&gt; around the stored array on each call.
        /// </summary>
        public ParameterTable.IArray<uint> getSkillTriggerIds(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[540762382u]);
        }

        /// <summary>
        /// Mirrors the string-key getters, reading the same field constants through get(keyHash).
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
        public ParameterTable.IArray<uint> getSkillTriggerIds(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[540762382u]);
        }
    }
}
