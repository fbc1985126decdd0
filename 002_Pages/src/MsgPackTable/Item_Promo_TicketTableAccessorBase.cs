/*
 * Reads promotional ticket rows with three columns. Id becomes a uint and PossessionLimit becomes
 * an int through NumericalConvert, and Name is read as a string. A null row map gives 0 or
 * string.Empty. Each getter has string-key and uint keyHash forms sharing one column key.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Promo_Ticket Table Accessor Base Class
    /// プロモーションアイテム
    /// </summary>
    public class Item_Promo_TicketTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument.
        /// </summary>
        public Item_Promo_TicketTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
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
        /// PossessionLimit is a signed int. A null row gives 0, the same as a stored limit of 0.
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
        
        public int getPossessionLimit(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToInt32(value[1378780132]);
        }
    }
}
