/*
 * Reads single fields out of one parameter table, a row at a time. Each getter fetches a row
 * through the inherited get and returns a fixed fallback when no row comes back. Otherwise it
 * indexes the row by a fixed uint column key. Every field has two overloads, one taking a string
 * key and one taking a uint, and both read the same column. String and bool cells are cast
 * directly, with no PMath.NumericalConvert step. The constructor passes the inherited reset the
 * table name with ".json" appended, the bare name and the isResources flag.
 */
namespace MsgPackTable {
    public class Gacha_ExchangeTableAccessorBase : MsgPackTableAccessorBase {
        
        /// <summary>
        /// isResources defaults to false, so a caller that passes only a name gets that setting.
        /// For a tableName of "T", reset receives "T.json", then "T", then the flag.
        /// </summary>
        public Gacha_ExchangeTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key) {
            // Only a null row is handled here. A row that is present but lacks this column is left
            // to whatever the Map indexer does.
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // Returns string.Empty rather than null, so a caller cannot tell a missing row
                // from a row whose id cell is empty.
                return string.Empty;
            }
            // Every accessor in this namespace uses this same column key for getId, and so does
            // the uint overload below. If the key changes, change both overloads together.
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
    
        public string getMusic(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3444712010u]));
        }
    
        public string getVcrPrefab(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1346869698u]));
        }
    
        public string getPrize(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1372097473u]));
        }
    
        public string getTicketId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // The ticket id is returned as the stored string, with no numeric conversion.
            return ((string)(row[133227565u]));
        }
    
        public string getStageAsset(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1553861334u]));
        }
    
        public string getBanner(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1872607463u]));
        }
    
        public bool getIsDirectDelivery(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // A missing row yields false, which looks the same as a row that stores false.
                return default(bool);
            }
            // The bool is cast directly, unlike numeric fields elsewhere, which go through
            // NumericalConvert.
            return ((bool)(row[460032273u]));
        }
    
        /// <summary>
        /// From here on, each getter repeats one above but looks the row up by a uint instead of a
        /// string. Column keys and fallbacks match one for one, so for a row that both lookups
        /// find, both overloads give the same value.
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
    
        public string getMusic(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3444712010u]));
        }
    
        public string getVcrPrefab(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1346869698u]));
        }
    
        public string getPrize(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1372097473u]));
        }
    
        public string getTicketId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[133227565u]));
        }
    
        public string getStageAsset(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1553861334u]));
        }
    
        public string getBanner(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1872607463u]));
        }
    
        public bool getIsDirectDelivery(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(bool);
            }
            // This is the last mirrored getter. A new field needs both a string-key and a uint-key
            // version that use the same column key.
            return ((bool)(row[460032273u]));
        }
    }
}
