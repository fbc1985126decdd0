/*
 * Gives typed read access to the rows of a catalog table through MsgPackTableAccessorBase. Each
 * getter comes in a string-key and a uint keyHash overload and fetches a row with the inherited
 * get. It returns a default (string.Empty, 0, 0d or null) when get returns null, and otherwise
 * reads one column by its numeric key. Numbers go through PMath.NumericalConvert, text is cast to
 * string, and the two sell price lists are returned as new ParameterTable.MsgPackArray instances.
 */
namespace MsgPackTable
{
    public class CatalogTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Calls reset with tableName + ".json", tableName and isResources, so tableName "T" loads
        /// through reset("T.json", "T", isResources).
        /// </summary>
        public CatalogTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// Converted to ushort; a missing row gives 0, the same as a stored type 0.
        /// </summary>
        public ushort getType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16((object)row[2363381545u]);
        }

        /// <summary>
        /// byte column; 0 when key has no row.
        /// </summary>
        public byte getRare(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[2310445247u]);
        }

        public string getIcon(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[1704208859u];
        }

        /// <summary>
        /// Converted to double, the only double-valued getter here; 0d without a row.
        /// </summary>
        public double getSortPriority(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0d;
            }
            return PMath.NumericalConvert.ToDouble((object)row[1244418545u]);
        }

        /// <summary>
        /// Unlike the bullet accessor's float arrays, both overloads here index the sell price
        /// arrays by numeric keys and build the MsgPackArray inline; null without a row.
        /// </summary>
        public ParameterTable.IArray<uint> getSellPriceIds(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)row[479750095u]);
        }

        /// <summary>
        /// Amounts come back as ushort elements from a separate column; nothing here checks that
        /// their count equals the count returned by getSellPriceIds.
        /// </summary>
        public ParameterTable.IArray<ushort> getSellPriceAmounts(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<ushort>((ParameterTable.Array)row[3261919080u]);
        }

        /// <summary>
        /// The uint keyHash overloads below read the same columns, with the same conversions and
        /// defaults, as the string overloads above.
        /// </summary>
        public string getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        public ushort getType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt16((object)row[2363381545u]);
        }

        public byte getRare(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[2310445247u]);
        }

        public string getIcon(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[1704208859u];
        }

        public double getSortPriority(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0d;
            }
            return PMath.NumericalConvert.ToDouble((object)row[1244418545u]);
        }

        public ParameterTable.IArray<uint> getSellPriceIds(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)row[479750095u]);
        }

        public ParameterTable.IArray<ushort> getSellPriceAmounts(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<ushort>((ParameterTable.Array)row[3261919080u]);
        }
    }
}
