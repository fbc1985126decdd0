/*
 * Reads an id and a list of uint trigger ids from rows of a MsgPack table, by string key or uint
 * key. The list cell must be a MsgPack Array and is wrapped as MsgPackArray<uint>. A missing row
 * gives null for the list and string.Empty for the id.
 */
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class ActiontriggersetTableAccessorBase : MsgPackTableAccessorBase
    {
        public ActiontriggersetTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public IArray<uint> getTriggerIds(string key)
        {
            Map row = get(key);
            
            return row == null ? null : new MsgPackArray<uint>((Array)row[1896609950u]);
        }

        public string getId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public IArray<uint> getTriggerIds(uint keyHash)
        {
            Map row = get(keyHash);
            
            return row == null ? null : new MsgPackArray<uint>((Array)row[1896609950u]);
        }
    }
}
