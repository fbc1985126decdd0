/*
 * Reads a string id and five string-array fields from a parameter table, by string key or by uint
 * key. Each array getter wraps the stored array in a new MsgPackArray<string> and returns null
 * when the row is missing. getId returns string.Empty instead. The string-key and uint-key
 * overloads read the same columns.
 */
namespace MsgPackTable {
    
    using System;
    
    public class Home_GimmickTableAccessorBase : MsgPackTableAccessorBase {
        
        public Home_GimmickTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // The id uses the shared id column key and falls back to string.Empty.
            return ((string)(row[3208210256u]));
        }
    
        public ParameterTable.IArray<string> getPrefabName(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // The array getters return null for a missing row, so callers must null-check the
                // result before use.
                return null;
            }
            // Each call allocates a fresh wrapper around the row's Array. Repeated calls give
            // distinct objects.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[1156851531u])));
        }
    
        public ParameterTable.IArray<string> getNodeId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[157423495u])));
        }
    
        public ParameterTable.IArray<string> getStartDate(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return null;
            }
            // The dates come back as the stored strings. No parsing or validation happens here.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[1269603864u])));
        }
    
        public ParameterTable.IArray<string> getEndDate(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return null;
            }
            // The end dates are read from their own column, independently of getStartDate. Nothing
            // here pairs the two arrays by index or checks that their lengths match.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[826688707u])));
        }
    
        public ParameterTable.IArray<string> getConditions(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return null;
            }
            // The conditions are also returned as raw strings, left to the caller to interpret.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[4100327849u])));
        }
    
        public ParameterTable.IArray<string> getRemovePrefabName(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return null;
            }
            // The names in this array come from a column separate from getPrefabName.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[3585574109u])));
        }
        
        /// <summary>
        /// The uint-key overloads follow, mirroring the string-key ones column for column.
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }
    
        public ParameterTable.IArray<string> getPrefabName(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[1156851531u])));
        }
    
        public ParameterTable.IArray<string> getNodeId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[157423495u])));
        }
    
        public ParameterTable.IArray<string> getStartDate(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[1269603864u])));
        }
    
        public ParameterTable.IArray<string> getEndDate(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[826688707u])));
        }
    
        public ParameterTable.IArray<string> getConditions(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[4100327849u])));
        }
    
        public ParameterTable.IArray<string> getRemovePrefabName(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            // The last overload. Like the others, it returns null for a missing row.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[3585574109u])));
        }
    }
}
