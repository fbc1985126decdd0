/*
 * Reads typed fields of one row from a MsgPack table. Each getter finds the row through the
 * inherited get by string key or uint key, indexes the row Map with a fixed uint column key and
 * converts the cell. Text is cast to string, numbers go through NumericalConvert into float, uint
 * or sbyte, and list cells are wrapped as MsgPackArray. A missing row gives string.Empty, 0 or
 * null and never throws.
 */
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class ActressTableAccessorBase : MsgPackTableAccessorBase
    {
        public ActressTableAccessorBase(string tableName, bool isResources = false)
        {
            // The inherited reset gets the table name with ".json" appended, the bare name and
            // isResources.
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public string getName(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[1579384326u];
        }

        public string getDesc(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[196455508u];
        }

        public float getSortPriority(string key)
        {
            Map row = get(key);

            // The value is read as float, so it can be fractional. A missing row gives 0f, the
            // same as a stored 0.
            return row == null ? 0f : NumericalConvert.ToSingle(row[1244418545u]);
        }

        public string getRuby(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3428506893u];
        }

        public string getRoma(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[1226800946u];
        }

        public string getMiniIcon(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[1927037402u];
        }

        public string getReading(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3239771201u];
        }

        public IArray<byte> getImageColor(string key)
        {
            Map row = get(key);
            
            // List fields return null, not an empty array, for a missing row. The cell must be a
            // MsgPack Array, or the cast throws.
            return row == null ? null : new MsgPackArray<byte>((Array)row[143195496u]);
        }

        public float getInitActressPoint(string key)
        {
            Map row = get(key);

            return row == null ? 0f : NumericalConvert.ToSingle(row[3296069325u]);
        }

        public uint getCollaborationId(string key)
        {
            Map row = get(key);

            // A missing row gives 0u, which looks the same as a stored 0.
            return row == null ? 0u : NumericalConvert.ToUInt32(row[2903989611u]);
        }

        public IArray<int> getCameraZoom(string key)
        {
            Map row = get(key);
            
            // Elements are exposed as int through MsgPackArray<int>, under the same
            // null-on-missing rule.
            return row == null ? null : new MsgPackArray<int>((Array)row[3569840043u]);
        }

        public sbyte getMemberType(string key)
        {
            Map row = get(key);

            // The cell is narrowed to a signed byte through NumericalConvert.ToSByte, so the type
            // allows negative values. A missing row gives 0.
            return row == null ? (sbyte)0 : NumericalConvert.ToSByte(row[1344520630u]);
        }

        /// <summary>
        /// The uint-key overloads repeat the string ones with the same column keys, so changing a
        /// column key means changing both.
        /// </summary>
        public string getId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public string getName(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[1579384326u];
        }

        public string getDesc(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[196455508u];
        }

        public float getSortPriority(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0f : NumericalConvert.ToSingle(row[1244418545u]);
        }

        public string getRuby(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3428506893u];
        }

        public string getRoma(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[1226800946u];
        }

        public string getMiniIcon(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[1927037402u];
        }

        public string getReading(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3239771201u];
        }

        public IArray<byte> getImageColor(uint keyHash)
        {
            Map row = get(keyHash);
            
            return row == null ? null : new MsgPackArray<byte>((Array)row[143195496u]);
        }

        public float getInitActressPoint(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0f : NumericalConvert.ToSingle(row[3296069325u]);
        }

        public uint getCollaborationId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[2903989611u]);
        }

        public IArray<int> getCameraZoom(uint keyHash)
        {
            Map row = get(keyHash);
            
            return row == null ? null : new MsgPackArray<int>((Array)row[3569840043u]);
        }

        public sbyte getMemberType(uint keyHash)
        {
            Map row = get(keyHash);

            // As in the string overload, the cell is narrowed to sbyte and a missing row gives 0.
            return row == null ? (sbyte)0 : NumericalConvert.ToSByte(row[1344520630u]);
        }
    }
}
