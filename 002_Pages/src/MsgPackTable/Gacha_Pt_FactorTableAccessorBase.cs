/*
 * Reads a numeric id and a name from a parameter table, each by string key or by uint key. A
 * missing row yields 0f for the id and string.Empty for the name.
 */
namespace MsgPackTable {
    public class Gacha_Pt_FactorTableAccessorBase : MsgPackTableAccessorBase {
        
        public Gacha_Pt_FactorTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public float getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(float);
            }
            // The id is converted to float rather than kept as a string, so callers compare it as
            // a number.
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        public string getName(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }
        
        public float getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(float);
            }
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        /// <summary>
        /// This mirrors the string-key getName, and both read the same column.
        /// </summary>
        public string getName(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }
    }
}
