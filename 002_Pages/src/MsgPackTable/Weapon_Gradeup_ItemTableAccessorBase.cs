/*
 * Reads an id, a target weapon id and a target rarity from rows of a weapon gradeup item table, by
 * string key or by uint keyHash. The constructor's reset call names the table, and each getter
 * returns string.Empty or 0 when get yields no row.
 */
namespace MsgPackTable {
    public class Weapon_Gradeup_ItemTableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_Gradeup_ItemTableAccessorBase(string tableName, bool isResources = false) {
            this.reset((tableName + ".json"), tableName, isResources);
        }
        
        public string getId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            // Unlike the other accessors in this namespace, the row is indexed by the field name
            // as a string boxed to object, here "id", rather than by a numeric field key.
            return ((string)(src[((object)("id"))]));
        }
        
        public uint getTargetWeaponId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            // The target weapon id is a uint converted by ToUInt32 from the "targetWeaponId"
            // entry; 0 for a null row.
            return PMath.NumericalConvert.ToUInt32(src[((object)("targetWeaponId"))]);
        }
        
        public byte getTargetRarity(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[((object)("targetRarity"))]);
        }
        
        public string getId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[((object)("id"))]));
        }
        
        public uint getTargetWeaponId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[((object)("targetWeaponId"))]);
        }
        
        /// <summary>
        /// Byte rarity from the "targetRarity" entry, found by keyHash; 0 for a null row.
        /// </summary>
        public byte getTargetRarity(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[((object)("targetRarity"))]);
        }
    }
}
