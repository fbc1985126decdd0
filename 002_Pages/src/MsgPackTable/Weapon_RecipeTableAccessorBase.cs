//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------

namespace MsgPackTable {
    public class Weapon_RecipeTableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_RecipeTableAccessorBase(string tableName, bool isResources = false)
        {
            // Loads through the base reset with the table name plus ".json" as the file name, the
            // bare name, and the resources flag.
            base.reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            var map = @get(key);
            // A missing row gives string.Empty for text columns, null for array columns and 0 for
            // numeric ones.
            if (map == null) return string.Empty;
            // A direct cast: the stored value must be a string or null, or an InvalidCastException
            // is thrown.
            return (string)map[3208210256u];
        }
        public uint getCatalogId(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            // Numeric columns go through PMath.NumericalConvert, so the stored number may have a
            // different numeric type from the uint returned.
            return PMath.NumericalConvert.ToUInt32(map[1565708444u]);
        }
        public uint getRemodelId(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToUInt32(map[4185355389u]);
        }
        public ParameterTable.IArray<uint> getMaterialIds(string key)
        {
            var map = @get(key);
            if (map == null) return null;
            // The column must hold a ParameterTable.Array; it is wrapped as a MsgPackArray with
            // uint elements.
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[3453913127u]);
        }
        public ParameterTable.IArray<float> getMaterialAmounts(string key)
        {
            var map = @get(key);
            if (map == null) return null;
            // Same wrapping with float elements; nothing here checks that its length equals that
            // of the materialIds array.
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[619584483u]);
        }
        public string getStartAt(string key)
        {
            var map = @get(key);
            if (map == null) return string.Empty;
            return (string)map[1489594136u];
        }
        public uint getIsTakeOverLevel(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            // Read as a uint like the other numeric columns rather than converted to bool.
            return PMath.NumericalConvert.ToUInt32(map[571992958u]);
        }
        public uint getRemodelType(string key)
        {
            var map = @get(key);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToUInt32(map[675940950u]);
        }
        public string getEvoDesc(string key)
        {
            var map = @get(key);
            if (map == null) return string.Empty;
            return (string)map[137915914u];
        }

        public string getId(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            // Same cast rule as the string overload: the stored value must be a string or null.
            return (string)map[3208210256u];
        }
        public uint getCatalogId(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToUInt32(map[1565708444u]);
        }
        public uint getRemodelId(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToUInt32(map[4185355389u]);
        }
        public ParameterTable.IArray<uint> getMaterialIds(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return null;
            // A missing row returns null here, not an empty array, so callers must check for null
            // before iterating.
            return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)map[3453913127u]);
        }
        public ParameterTable.IArray<float> getMaterialAmounts(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return null;
            return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)map[619584483u]);
        }
        public string getStartAt(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[1489594136u];
        }
        public uint getIsTakeOverLevel(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToUInt32(map[571992958u]);
        }
        public uint getRemodelType(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return 0;
            return PMath.NumericalConvert.ToUInt32(map[675940950u]);
        }
        public string getEvoDesc(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[137915914u];
        }
    }
}
