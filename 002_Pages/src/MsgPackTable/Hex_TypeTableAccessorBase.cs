/*
 * Reads a string id, a byte code and two int costs from a parameter table, by string key or by
 * uint key. The numeric cells go through PMath.NumericalConvert. A missing row gives string.Empty
 * or 0, so an absent row and a zero cost look alike.
 */
namespace MsgPackTable {
    public class Hex_TypeTableAccessorBase : MsgPackTableAccessorBase {
        
        public Hex_TypeTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }
    
        public byte getCode(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(byte);
            }
            // The code is a byte, so values are limited to the range 0 to 255.
            return PMath.NumericalConvert.ToByte(row[1997877400u]);
        }
    
        public int getGiveUpCost(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(int);
            }
            // The cost is converted to a signed int. A missing row gives 0, the same as a stored
            // cost of 0.
            return PMath.NumericalConvert.ToInt32(row[2936088192u]);
        }
    
        public int getGiveUpTicketCost(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(int);
            }
            // The ticket cost is a separate column from getGiveUpCost and is converted the same
            // way.
            return PMath.NumericalConvert.ToInt32(row[487919816u]);
        }
        
        /// <summary>
        /// The uint-key overloads mirror the string-key ones above, using identical column keys.
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }
    
        public byte getCode(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[1997877400u]);
        }
    
        public int getGiveUpCost(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(int);
            }
            return PMath.NumericalConvert.ToInt32(row[2936088192u]);
        }
    
        public int getGiveUpTicketCost(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(int);
            }
            // The last getter. It matches getGiveUpTicketCost(string).
            return PMath.NumericalConvert.ToInt32(row[487919816u]);
        }
    }
}
