/*
 * Reads rows of a table through MsgPackTableAccessorBase and offers one typed getter per column.
 * Each getter asks the base for the row map by key and returns a fallback when that map is null.
 * Otherwise it indexes one fixed numeric column key. Id comes back as a string. The prefab and
 * node columns, regular and birthday alike, come back as string arrays, each wrapped in a new
 * MsgPackArray on every call. Every getter exists twice, once for a string key and once for a uint
 * keyHash, and both forms read the same column key.
 */
namespace MsgPackTable
{
    using System;
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Home_Private_Proparty Table Accessor Base Class
    /// 家のRowデータ
    /// </summary>
    public class Home_Private_PropartyTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Loads the table by giving the base tableName plus ".json" as the file and the bare
        /// tableName as the second argument, so "Home_Private_Proparty" becomes
        /// "Home_Private_Proparty.json". isResources is passed through unchanged and defaults to
        /// false.
        /// </summary>
        public Home_Private_PropartyTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Returns string.Empty when the row lookup returns null, so callers cannot tell a missing
        /// row from a stored empty Id.
        /// </summary>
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
        /// Returns null, not an empty array, when the row lookup returns null, so callers must
        /// check before iterating. Otherwise it builds a new MsgPackArray&lt;string&gt; around the
        /// stored array on each call.
        /// </summary>
        public IArray<string> getPrefabName(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[1156851531]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
        
        /// <summary>
        /// Reads its own column key and follows the same null-on-missing rule as getPrefabName.
        /// Reading both lists costs two separate row lookups.
        /// </summary>
        public IArray<string> getNodeId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[157423495]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
        
        /// <summary>
        /// Birthday counterpart of getPrefabName. It reads a separate column, so the regular and
        /// birthday lists are independent data and can differ in length.
        /// </summary>
        public IArray<string> getBirthdayPrefabName(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[3972315091]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
        
        public IArray<string> getBirthdayNodeId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[2867252748]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key ones, differing only in which get overload
        /// they call. When a column key changes, update both copies.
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
        
        public IArray<string> getPrefabName(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[1156851531]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
        
        public IArray<string> getNodeId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[157423495]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
        
        public IArray<string> getBirthdayPrefabName(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[3972315091]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
        
        /// <summary>
        /// Reads the same column as getBirthdayNodeId(string) and also returns null when the row
        /// map is null.
        /// </summary>
        public IArray<string> getBirthdayNodeId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[2867252748]));
            return new global::ParameterTable.MsgPackArray<string>(inArray);
        }
    }
}
