/*
 * Reads a stage table whose rows hold an Id plus a matching set of daytime and nighttime columns:
 * a model, a start clock and a sub script for each. All of them come back as strings through a
 * direct cast, including the two clock values, so any time parsing is left to the caller. Each
 * getter looks up the row map by string key or by uint keyHash and returns string.Empty if that
 * map is null. Otherwise it indexes one fixed numeric column key.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// HomeStageMaster Table Accessor Base Class
    /// シナリオ情報
    /// </summary>
    public class Home_StageTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument, so
        /// "Home_Stage" becomes "Home_Stage.json". isResources defaults to false.
        /// </summary>
        public Home_StageTableAccessorBase(string tableName, bool isResources = false)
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
        /// Returns string.Empty for a null row map. A missing row and an empty model cell therefore
        /// look the same to the caller.
        /// </summary>
        public string getDaytimeModel(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3410118391]));
        }
        
        /// <summary>
        /// The start clock is returned as stored text, not converted to a number or time. An empty
        /// result can mean either no row or an empty cell.
        /// </summary>
        public string getDayStartClock(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1180130738]));
        }
        
        public string getDaytimeSubScript(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3299250431]));
        }
        
        /// <summary>
        /// The night getters read column keys distinct from their daytime counterparts. Each getter
        /// repeats the row lookup, so reading all six day and night fields makes six lookups of the
        /// same row.
        /// </summary>
        public string getNighttimeModel(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1445041285]));
        }
        
        public string getNightStartClock(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[4173409904]));
        }
        
        public string getNighttimeSubScript(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1274269227]));
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key getters with identical column keys,
        /// differing only in the get overload called.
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
        
        public string getDaytimeModel(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3410118391]));
        }
        
        /// <summary>
        /// Reads the same column as getDayStartClock(string). Only the way the row is found
        /// differs.
        /// </summary>
        public string getDayStartClock(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1180130738]));
        }
        
        public string getDaytimeSubScript(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3299250431]));
        }
        
        public string getNighttimeModel(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1445041285]));
        }
        
        public string getNightStartClock(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[4173409904]));
        }
        
        /// <summary>
        /// Uses the same column key as getNighttimeSubScript(string), so keep the two in step when
        /// the column changes.
        /// </summary>
        public string getNighttimeSubScript(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1274269227]));
        }
    }
}
