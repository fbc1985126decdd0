//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
namespace MsgPackTable {
    public class Weapon_RarityTableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_RarityTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name passed to reset is the table name plus ".json", and the bare name is
            // passed alongside it; for example "Weapon_Rarity" gives "Weapon_Rarity.json".
            base.reset(tableName + ".json", tableName, isResources);
        }

        public float getId(string key)
        {
            var map = @get(key);
            // When no row matches, the getter returns 0 rather than throwing, so 0 cannot be told
            // apart from a stored zero.
            if (map == null) return 0;
            // This table indexes the row map by column name text, and the stored number goes
            // through PMath.NumericalConvert to reach the return type.
            return PMath.NumericalConvert.ToSingle(map["id"]);
        }
        public short getRarity1Amount(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            // The amount columns are converted to short through NumericalConvert.ToInt16, so the
            // stored values must fit that type.
            return PMath.NumericalConvert.ToInt16(map["rarity1Amount"]);
        }
        public short getRarity2Amount(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity2Amount"]);
        }
        public short getRarity3Amount(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity3Amount"]);
        }
        public short getRarity4Amount(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity4Amount"]);
        }

        public float getId(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToSingle(map["id"]);
        }
        public short getRarity1Amount(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity1Amount"]);
        }
        public short getRarity2Amount(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity2Amount"]);
        }
        public short getRarity3Amount(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity3Amount"]);
        }
        public short getRarity4Amount(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToInt16(map["rarity4Amount"]);
        }
    }
}
