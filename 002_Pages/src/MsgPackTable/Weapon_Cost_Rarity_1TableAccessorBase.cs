/*
 * Reads two fields, an id and a cost, from rows of a weapon cost table through
 * MsgPackTableAccessorBase, each by string key or by uint keyHash. The constructor passes the
 * table name to reset with and without a .json suffix. Each getter then fetches the row with get
 * and converts the value under a fixed field key, returning 0F or 0 for a null row.
 */
namespace MsgPackTable {
    public class Weapon_Cost_Rarity_1TableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_Cost_Rarity_1TableAccessorBase(string tableName, bool isResources = false) {
            this.reset((tableName + ".json"), tableName, isResources);
        }
        
        /// <summary>
        /// The id is returned as a float via NumericalConvert.ToSingle, so the 0F of a null row
        /// equals a stored id of 0.
        /// </summary>
        public float getId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0F;
            }
            return PMath.NumericalConvert.ToSingle(src[3208210256u]);
        }
        
        /// <summary>
        /// Field key 405181692u, the same key Weapon_BaseTableAccessorBase.getCost reads.
        /// </summary>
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
        
        public int getCost(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[405181692u]);
        }
    }
}
