/*
 * Reads a numeric id, mode and priority, plus several string fields, from a parameter table by
 * string key or by uint key. Numeric cells go through PMath.NumericalConvert to float, uint or
 * byte. String cells are cast directly. A missing row yields 0, 0f or string.Empty depending on
 * the return type. The string-key and uint-key overloads read identical columns in the same order.
 */
namespace MsgPackTable {
    public class Hanger_MotionTableAccessorBase : MsgPackTableAccessorBase {
        
        public Hanger_MotionTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public float getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(float);
            }
            // The id is converted to float. A float holds every whole number exactly only up to
            // 16,777,216.
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }
    
        public uint getExActressId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            // This uint id falls back to 0 when the row is missing.
            return PMath.NumericalConvert.ToUInt32(row[1934743135u]);
        }

        public byte getMode(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(byte);
            }
            // The mode is a byte, so only values from 0 to 255 can be returned. A missing row
            // gives 0.
            return PMath.NumericalConvert.ToByte(row[2546616235u]);
        }

        public float getPriority(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(float);
            }
            // The priority is converted to float, so fractional values are kept. A missing row
            // gives 0f, the same as a stored zero.
            return PMath.NumericalConvert.ToSingle(row[1655102503u]);
        }
    
        public string getName(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // This uses the same name column key as getName in the other accessors.
            return ((string)(row[1579384326u]));
        }
    
        public string getRuleWepShort(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // Four rule strings follow, each in its own column. A missing row yields string.Empty
            // for all four, which callers cannot tell from an empty rule.
            return ((string)(row[3833256775u]));
        }
    
        public string getRuleWepLong(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // The long rule is read independently of the short rule. Nothing here falls back from
            // one to the other.
            return ((string)(row[42842168u]));
        }
    
        public string getRuleArmEquip(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1053033468u]));
        }
    
        public string getRuleLegEquip(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[2787350283u]));
        }
        
        /// <summary>
        /// The uint-key overloads start here. Each one mirrors its string-key twin's column and
        /// fallback.
        /// </summary>
        public float getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(float);
            }
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }
    
        public uint getExActressId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1934743135u]);
        }

        public byte getMode(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[2546616235u]);
        }

        public float getPriority(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(float);
            }
            // This overload reads the same column as getPriority(string) and has the same float
            // conversion.
            return PMath.NumericalConvert.ToSingle(row[1655102503u]);
        }
    
        public string getName(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }
    
        public string getRuleWepShort(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3833256775u]));
        }
    
        public string getRuleWepLong(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[42842168u]));
        }
    
        public string getRuleArmEquip(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1053033468u]));
        }
    
        public string getRuleLegEquip(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            // The last overload. It reads the same column as getRuleLegEquip(string).
            return ((string)(row[2787350283u]));
        }
    }
}
