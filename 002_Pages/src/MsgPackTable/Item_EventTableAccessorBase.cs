/*
 * Reads event item rows. The numeric Id and EventId come back as uint through NumericalConvert,
 * and Name, Desc and ShortDesc come back as strings by direct cast. A null row map gives 0 for the
 * numbers and string.Empty for the text. Every getter has a string-key form and a uint keyHash
 * form that read the same column key.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Event Table Accessor Base Class
    /// イベントチケット
    /// </summary>
    public class Item_EventTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument, so
        /// "Item_Event" becomes "Item_Event.json".
        /// </summary>
        public Item_EventTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// 0 is the fallback for a null row, so a real Id of 0 and a missing row look the same.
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

        /// <summary>
        /// Desc and ShortDesc are separate columns. Each call repeats the row lookup.
        /// </summary>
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
        /// EventId sits in its own column, separate from the row's own Id, and is converted the
        /// same way. It also falls back to 0.
        /// </summary>
        public uint getEventId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt32(value[724482924]);
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key getters with identical column keys.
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
        /// Mirrors getEventId(string); keep the column key identical in both.
        /// </summary>
        public uint getEventId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt32(value[724482924]);
        }
    }
}
