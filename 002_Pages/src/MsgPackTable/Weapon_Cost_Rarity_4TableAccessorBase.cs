/*
 * Another cost-rarity accessor of the same shape. reset receives the table name plus ".json" and
 * the bare name, and each getter reads an id as a float or a cost as an int from the row that get
 * returns.
 */
namespace MsgPackTable {
    public class Weapon_Cost_Rarity_4TableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_Cost_Rarity_4TableAccessorBase(string tableName, bool isResources = false) {
            this.reset((tableName + ".json"), tableName, isResources);
        }
        
        /// <summary>
        /// The id is a float; with a null row it is 0F, the same as a stored 0.
        /// </summary>
        public float getId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[3208210256u]);
        }
        
        public int getCost(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[405181692u]);
        }
        
        public float getId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[3208210256u]);
        }
        
        /// <summary>
        /// Mirrors getCost(string) through get(uint); 0 for a null row.
        /// </summary>
        public int getCost(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[405181692u]);
        }
    }
}
