/*
 * Reads a scene sort table that has an id column and five uint list columns, looked up through the
 * inherited get by string key or uint key. Each list getter casts the stored value to
 * ParameterTable.Array and wraps it in a new MsgPackArray<uint> on every call. A missing row gives
 * string.Empty for the id and null for every list. Both overloads of a getter index the same field
 * constant, so they agree for the same row.
 */
namespace MsgPackTable
{
    public class Sort_SceneTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Passes the table name with ".json" appended, plus the bare name and isResources, to
        /// reset.
        /// </summary>
        public Sort_SceneTableAccessorBase(string tableName, bool isResources = false)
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
        /// Returns null for a missing row, not an empty list.
        /// </summary>
        public ParameterTable.IArray<uint> getSortKind(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            // Casts the raw column value to ParameterTable.Array before wrapping it; the list is
            // not copied or filtered here.
            var v = (ParameterTable.Array)map[3389608744u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        /// <summary>
        /// Each of the four filter-kind getters reads its own field constant, so the four lists are
        /// independent columns of the same row.
        /// </summary>
        public ParameterTable.IArray<uint> getFilterKind1(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[2285271325u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        public ParameterTable.IArray<uint> getFilterKind2(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[289351847u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        public ParameterTable.IArray<uint> getFilterKind3(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[1714952241u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        public ParameterTable.IArray<uint> getFilterKind4(string key)
        {
            var map = get(key);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[4166815122u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }

        /// <summary>
        /// The uint-key overloads below repeat the string-key getters one for one through
        /// get(keyHash), with the same constants and null defaults.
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
        public ParameterTable.IArray<uint> getSortKind(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            // Applies the same cast and wrap as the string-key getSortKind, so both forms return
            // equal contents for the same row.
            var v = (ParameterTable.Array)map[3389608744u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        public ParameterTable.IArray<uint> getFilterKind1(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[2285271325u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        public ParameterTable.IArray<uint> getFilterKind2(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[289351847u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        public ParameterTable.IArray<uint> getFilterKind3(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[1714952241u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
        /// <summary>
        /// Reads the last filter-kind column. A missing row returns null here as well.
        /// </summary>
        public ParameterTable.IArray<uint> getFilterKind4(uint keyHash)
        {
            var map = get(keyHash);
            if (map == null)
            {
                return null;
            }
            var v = (ParameterTable.Array)map[4166815122u];
            return new ParameterTable.MsgPackArray<uint>(v);
        }
    }
}
