/*
 * Reads an id as text and a phase as a byte from rows of a weapon table, by string key or by uint
 * keyHash. The constructor's reset call names the table, and each getter looks up the row with
 * get, giving string.Empty or 0 for a null row.
 */
namespace MsgPackTable {
    public class Weapon_Evo_PhaseTableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_Evo_PhaseTableAccessorBase(string tableName, bool isResources = false) {
            this.reset((tableName + ".json"), tableName, isResources);
        }
        
        public string getId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3208210256u]));
        }
        
        /// <summary>
        /// Phase narrowed to byte through ToByte from field key 2982008523u. A null row and a
        /// stored phase 0 give the same result.
        /// </summary>
        public byte getPhase(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2982008523u]);
        }
        
        public string getId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3208210256u]));
        }
        
        public byte getPhase(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2982008523u]);
        }
    }
}
