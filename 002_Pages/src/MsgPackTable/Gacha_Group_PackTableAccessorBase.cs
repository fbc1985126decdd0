/*
 * Reads three string fields and one bool from a small parameter table, by string key or by uint
 * key. A missing row gives string.Empty for the strings and false for the bool. Otherwise the cell
 * is cast directly, with no numeric conversion.
 */
namespace MsgPackTable {
    public class Gacha_Group_PackTableAccessorBase : MsgPackTableAccessorBase {
        
        public Gacha_Group_PackTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }

        public string getBanner(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // This getter uses the same column key as getBanner in the exchange and group
            // accessors.
            return ((string)(row[1872607463u]));
        }
    
        public string getBannerInside(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // The inside banner is its own column. When it is empty, it does not fall back to
            // getBanner.
            return ((string)(row[2584029705u]));
        }
    
        public bool getMenuDefaultOpen(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // A missing row gives false, so a row that stores false and an absent row look the
                // same.
                return default(bool);
            }
            return ((bool)(row[2738130224u]));
        }
        
        /// <summary>
        /// The uint-key overloads below mirror the string-key ones above column for column.
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }

        public string getBanner(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1872607463u]));
        }
    
        public string getBannerInside(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[2584029705u]));
        }
    
        public bool getMenuDefaultOpen(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(bool);
            }
            return ((bool)(row[2738130224u]));
        }
    }
}
