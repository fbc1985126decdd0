/*
 * Reads material item rows. Id becomes uint and Type becomes ushort through NumericalConvert.
 * Name, Desc, ShortDesc, Reading and Place are returned as strings by direct cast. A null row map
 * yields 0 for the numbers and string.Empty for the text. Each column has a string-key getter and
 * a uint keyHash getter that read the same column key.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Material Table Accessor Base Class
    /// 素材のRowデータ
    /// </summary>
    public class Item_MaterialTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument, so
        /// "Item_Material" becomes "Item_Material.json".
        /// </summary>
        public Item_MaterialTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Id is a uint and is 0 when the row map is null.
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
        /// Type is returned as a ushort through NumericalConvert.ToUInt16, so the result lies in 0
        /// to 65535. A null row gives 0.
        /// </summary>
        public ushort getType(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt16(value[2363381545]);
        }

        public string getReading(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3239771201]));
        }

        /// <summary>
        /// Place is plain text read by direct cast, with string.Empty for a null row.
        /// </summary>
        public string getPlace(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1948079053]));
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key getters with the same numeric column keys.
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
        /// Mirrors getType(string), including the 0 fallback.
        /// </summary>
        public ushort getType(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt16(value[2363381545]);
        }
        
        public string getReading(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3239771201]));
        }
        
        public string getPlace(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1948079053]));
        }
    }
}
