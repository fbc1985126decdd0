//----------------------------------------------------------
// WARNING!!! This file is generated for ParameterTableGenerator.
//----------------------------------------------------------
namespace MsgPackTable {
    /// <summary>
    /// Reads columns from a loaded table by key: a text id and a list of catalog ids. Each getter
    /// has string-key and uint-key overloads that read the same fixed column index.
    /// </summary>
    public class Weapon_SkillsTableAccessorBase : MsgPackTableAccessorBase {
        public Weapon_SkillsTableAccessorBase(string tableName, bool isResources = false)
        {
            // The name passed to the base reset is the table name plus ".json".
            base.reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            var map = @get(key);
            // A missing row yields string.Empty for the id.
            if (map == null) return string.Empty;
            return (string)map[3208210256u];
        }
        public ParameterTable.IArray<string> getCatalogIds(string key)
        {
            var map = @get(key);
            if (map == null) return null;
            // The column must hold a ParameterTable.Array; it is wrapped so its elements are read
            // as strings. A missing row gives null.
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3807003316u]);
        }

        public string getId(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return string.Empty;
            return (string)map[3208210256u];
        }
        public ParameterTable.IArray<string> getCatalogIds(uint keyHash)
        {
            var map = @get(keyHash);
            if (map == null) return null;
            return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)map[3807003316u]);
        }
    }
}
