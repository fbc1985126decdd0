/*
 * Reads exchange resource rows. Id becomes a uint through NumericalConvert, while Name, Desc,
 * ShortDesc and ResourceIcon are strings read by direct cast. Each getter finds the row map by
 * string key or uint keyHash and returns 0 or string.Empty when that map is null. Both overloads
 * of a getter share one numeric column key.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Exchange_Resource Table Accessor Base Class
    /// ユーザーが持つリソース交換リスト
    /// </summary>
    public class Item_Exchange_ResourceTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument, so
        /// "Item_Exchange_Resource" becomes "Item_Exchange_Resource.json".
        /// </summary>
        public Item_Exchange_ResourceTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// A null row gives 0, which callers cannot tell apart from a stored Id of 0.
        /// </summary>
        public uint getId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt32(value[3208210256]);
        }

        public string getName(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1579384326]));
        }

        public string getDesc(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[196455508]));
        }

        public string getShortDesc(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2443991567]));
        }

        /// <summary>
        /// The icon is returned as stored text. It is string.Empty for a null row, so callers
        /// should treat an empty value as absent.
        /// </summary>
        public string getResourceIcon(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2828276054]));
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key getters with the same column keys.
        /// </summary>
        public uint getId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt32(value[3208210256]);
        }
        
        public string getName(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1579384326]));
        }
        
        public string getDesc(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[196455508]));
        }
        
        public string getShortDesc(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2443991567]));
        }
        
        /// <summary>
        /// Same column as getResourceIcon(string); change both together.
        /// </summary>
        public string getResourceIcon(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2828276054]));
        }
    }
}
