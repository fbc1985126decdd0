/*
 * Reads four string fields and one uint field from a parameter table, by string key or by uint
 * key. Strings are cast straight from the row, and the uint goes through PMath.NumericalConvert. A
 * missing row returns string.Empty or 0, so callers can't detect absence from the result alone.
 */
namespace MsgPackTable {
    public class Gradeup_ItemTableAccessorBase : MsgPackTableAccessorBase {
        
        public Gradeup_ItemTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // This column key is shared with getId in every other accessor in this namespace.
            return ((string)(row[3208210256u]));
        }
    
        public string getName(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }
    
        public string getDesc(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[196455508u]));
        }
    
        public string getShortDesc(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // The short description is a column separate from getDesc. Neither falls back to the
            // other when it is empty.
            return ((string)(row[2443991567u]));
        }
    
        public uint getActressId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            // The actress id is converted to uint. A missing row returns 0, which is
            // indistinguishable from a stored 0.
            return PMath.NumericalConvert.ToUInt32(row[3090353832u]);
        }
        
        /// <summary>
        /// The uint-key overloads mirror the string-key ones above, using the same column keys.
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }
    
        public string getName(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }
    
        public string getDesc(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[196455508u]));
        }
    
        public string getShortDesc(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[2443991567u]));
        }
    
        public uint getActressId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            // The last mirrored getter. It pairs with getActressId(string).
            return PMath.NumericalConvert.ToUInt32(row[3090353832u]);
        }
    }
}
