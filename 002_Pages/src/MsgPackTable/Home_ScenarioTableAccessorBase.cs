/*
 * Returns the Id and ScriptName columns of a table as strings. Each getter finds the row through
 * the base accessor by either a string key or a uint keyHash. A null row map gives string.Empty
 * before any column is indexed.
 */
namespace MsgPackTable
{
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Home_Scenario Table Accessor Base Class
    /// シナリオ情報
    /// </summary>
    public class Home_ScenarioTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName itself, so "Home_Scenario"
        /// yields "Home_Scenario.json".
        /// </summary>
        public Home_ScenarioTableAccessorBase(string tableName, bool isResources = false)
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
        /// Each call repeats the row lookup, so reading both Id and ScriptName looks the row up
        /// twice.
        /// </summary>
        public string getScriptName(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3009687997]));
        }

        /// <summary>
        /// Uses the same column key as the string overload above, so the two must be changed
        /// together.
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

        public string getScriptName(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3009687997]));
        }
    }
}
