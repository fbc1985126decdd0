/*
 * Reads two columns of a MsgPack message table by string key or uint key. Here getId converts its
 * cell to float through NumericalConvert.ToSingle, while the other accessors shown read the same
 * column key as a string. A missing row gives 0f or string.Empty.
 */
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Achievement_Category2MessageTableAccessorBase : MsgPackTableAccessorBase
    {
        public Achievement_Category2MessageTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public float getId(string key)
        {
            Map row = get(key);

            return row == null ? 0f : NumericalConvert.ToSingle(row[3208210256u]);
        }

        public string getMessageId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[2764284122u];
        }

        public float getId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0f : NumericalConvert.ToSingle(row[3208210256u]);
        }

        public string getMessageId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[2764284122u];
        }
    }
}
