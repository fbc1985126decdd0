/*
 * Reads two text columns from rows of a MsgPack table, indexing each row Map with a fixed uint
 * column key. The row is found by string key or uint key through the inherited get. A missing row
 * gives string.Empty, and a non-string cell makes the cast throw.
 */
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class AccessorBase : MsgPackTableAccessorBase
    {
        public AccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public string getJp(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[2395922670u];
        }

        public string getId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public string getJp(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[2395922670u];
        }
    }
}
