/*
 * Reads typed fields from one row of a MsgPack table. Each getter finds the row through the
 * inherited get, indexes the row Map with a fixed uint column key and converts the cell. Every
 * field has a string-key overload and a uint-key overload that read the same column key, so the
 * two must change together. A missing row gives a default rather than throwing: string.Empty for
 * text, 0 for numbers and false for flags. Text and flags use direct casts, while numbers go
 * through NumericalConvert.
 */
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Accessory_BaseTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// The inherited reset receives the table name with ".json" appended and the bare name as
        /// separate arguments, with isResources passed on unchanged.
        /// </summary>
        public Accessory_BaseTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            Map row = get(key);

            // A missing row and an empty cell both yield string.Empty, so this value alone cannot
            // show whether the row exists.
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

        public string getShortDesc(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[2443991567u];
        }

        public string getReading(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3239771201u];
        }

        public uint getAttachmentId(string key)
        {
            Map row = get(key);

            // A missing row gives 0u, the same as a stored 0, so 0 cannot mark absence. The cell
            // is converted through NumericalConvert rather than an unboxing cast.
            return row == null ? 0u : NumericalConvert.ToUInt32(row[3531810734u]);
        }

        public uint getRegionMask(string key)
        {
            Map row = get(key);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[3799752221u]);
        }

        public uint getActressId(string key)
        {
            Map row = get(key);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[3090353832u]);
        }

        public bool getIsDefault(string key)
        {
            Map row = get(key);

            // The short-circuit && returns false for a missing row without touching the cell. A
            // present cell must hold a boxed bool, or the cast throws InvalidCastException.
            return row != null && (bool)row[2241418015u];
        }

        public uint getCost(string key)
        {
            Map row = get(key);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[405181692u]);
        }

        public string getHairId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[2332567507u];
        }

        public string getFaceId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3352695602u];
        }

        public byte getSortFlag(string key)
        {
            Map row = get(key);

            // The cell is narrowed to byte through NumericalConvert.ToByte, and a missing row
            // gives (byte)0.
            return row == null ? (byte)0 : NumericalConvert.ToByte(row[540607595u]);
        }

        public string getResourceIcon(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[2828276054u];
        }

        public uint getNameplateId(string key)
        {
            Map row = get(key);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[2483979594u]);
        }

        public bool getIsExcludedBattle(string key)
        {
            Map row = get(key);

            // Follows the same bool rule as the flag above: a missing row and a stored false give
            // the same result.
            return row != null && (bool)row[1822760791u];
        }

        public uint getCompany(string key)
        {
            Map row = get(key);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[1337919823u]);
        }

        /// <summary>
        /// The uint-key overloads below use the same column keys as their string twins above; only
        /// the row lookup differs.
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

        public string getShortDesc(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[2443991567u];
        }

        public string getReading(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3239771201u];
        }

        public uint getAttachmentId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[3531810734u]);
        }

        public uint getRegionMask(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[3799752221u]);
        }

        public uint getActressId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[3090353832u]);
        }

        public bool getIsDefault(uint keyHash)
        {
            Map row = get(keyHash);

            return row != null && (bool)row[2241418015u];
        }

        public uint getCost(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[405181692u]);
        }

        public string getHairId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[2332567507u];
        }

        public string getFaceId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3352695602u];
        }

        public byte getSortFlag(uint keyHash)
        {
            Map row = get(keyHash);

            // As in the string overload, the cell is narrowed with NumericalConvert.ToByte and a
            // missing row gives 0.
            return row == null ? (byte)0 : NumericalConvert.ToByte(row[540607595u]);
        }

        public string getResourceIcon(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[2828276054u];
        }

        public uint getNameplateId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0u : NumericalConvert.ToUInt32(row[2483979594u]);
        }

        public bool getIsExcludedBattle(uint keyHash)
        {
            Map row = get(keyHash);

            return row != null && (bool)row[1822760791u];
        }

        public uint getCompany(uint keyHash)
        {
            Map row = get(keyHash);

            // Here too 0u stands both for a missing row and for a stored 0.
            return row == null ? 0u : NumericalConvert.ToUInt32(row[1337919823u]);
        }
    }
}
