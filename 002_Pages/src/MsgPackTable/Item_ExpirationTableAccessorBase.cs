/*
 * Reads rows for items with an expiration. The shared item text columns come back as strings, and
 * DueDate and PossessionLimit come back as int through NumericalConvert. DueAbsoluteDate and
 * ResourceIcon are text. A numeric due column and a text due column exist side by side, and this
 * class does not relate them, so choosing between them is up to the caller. Each getter looks up
 * the row by string key or uint keyHash and falls back to 0 or string.Empty when the row map is
 * null.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Expiration Table Accessor Base Class
    /// 期限付きアイテムのRowデータ
    /// </summary>
    public class Item_ExpirationTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument.
        /// isResources defaults to false.
        /// </summary>
        public Item_ExpirationTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Id is converted to uint. It is 0 for a null row.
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
        /// Reading is text read by direct cast, with string.Empty for a null row.
        /// </summary>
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
        /// DueDate is a signed int, unlike the uint Id. A null row returns 0.
        /// </summary>
        public int getDueDate(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToInt32(value[3275789471]);
        }

        /// <summary>
        /// The absolute due date is kept as stored text with no parsing. An empty result means
        /// either a null row or an empty cell.
        /// </summary>
        public string getDueAbsoluteDate(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2361821504]));
        }

        /// <summary>
        /// PossessionLimit falls back to 0 for a null row, which callers cannot tell apart from a
        /// stored limit of 0.
        /// </summary>
        public int getPossessionLimit(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToInt32(value[1378780132]);
        }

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
        /// The keyHash overloads repeat the string-key getters with identical column keys,
        /// differing only in the get overload called.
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
        
        public string getReading(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3239771201]));
        }
        
        /// <summary>
        /// Reads the same column as getDueDate(string) and converts it the same way.
        /// </summary>
        public int getDueDate(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToInt32(value[3275789471]);
        }
        
        public string getDueAbsoluteDate(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2361821504]));
        }
        
        /// <summary>
        /// Mirrors getPossessionLimit(string), including the 0 fallback.
        /// </summary>
        public int getPossessionLimit(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToInt32(value[1378780132]);
        }
        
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
