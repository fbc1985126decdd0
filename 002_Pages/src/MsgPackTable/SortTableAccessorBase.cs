/*
 * Reads a sort table whose only column, the id, is returned as a uint by either key form, with 0
 * returned for a missing row.
 */
namespace MsgPackTable
{
    public class SortTableAccessorBase : MsgPackTableAccessorBase
    {
        public SortTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// Unlike the other tables, which return the id as a string, this one converts it with
        /// ToUInt32.
        /// </summary>
        public uint getId(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(map[3208210256u]);
        }

        /// <summary>
        /// Reads the same field constant through get(keyHash), with the same 0 default.
        /// </summary>
        public uint getId(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(map[3208210256u]);
        }
    }
}
