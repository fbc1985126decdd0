/*
 * Reads shop item rows. Id becomes a uint and Price becomes a ushort through NumericalConvert, and
 * Desc and ShortDesc are read as strings. Unlike the other item accessors here, it has no Name
 * getter. A null row map gives 0 or string.Empty. Each getter has a string-key form and a uint
 * keyHash form that read the same column key.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Shop Table Accessor Base Class
    /// ショップアイテムで使用するアイテムのRowデータ
    /// </summary>
    public class Item_ShopTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument, so
        /// "Item_Shop" becomes "Item_Shop.json".
        /// </summary>
        public Item_ShopTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Id is 0 for a null row.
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

        /// <summary>
        /// Price is returned as a ushort, so it lies in 0 to 65535. A null row returns 0, which
        /// reads the same as a stored price of 0.
        /// </summary>
        public ushort getPrice(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt16(value[3402113753]);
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

        /// <summary>
        /// Mirrors getPrice(string), including its ushort range and 0 fallback.
        /// </summary>
        public ushort getPrice(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt16(value[3402113753]);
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
    }
}
