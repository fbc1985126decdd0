/*
 * Looks up rows of a table and returns their Id and Message columns as strings. Either a string
 * key or a uint keyHash finds the row. When the row map is null, both getters return string.Empty
 * without indexing any column.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Inbox_Reason Table Accessor Base Class
    /// お知らせ付与理由マスターテーブル
    /// </summary>
    public class Inbox_ReasonTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName itself, for example
        /// "Inbox_Reason.json" from "Inbox_Reason".
        /// </summary>
        public Inbox_ReasonTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        public string getId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3208210256]));
        }

        /// <summary>
        /// Repeats the row lookup rather than sharing it with getId, and returns the stored text by
        /// direct cast.
        /// </summary>
        public string getMessage(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3065852031]));
        }

        /// <summary>
        /// Same column keys as the string-key getters above; change both overloads together.
        /// </summary>
        public string getId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3208210256]));
        }
        
        public string getMessage(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3065852031]));
        }
    }
}
