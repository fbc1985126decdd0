/*
 * Gives typed access to the columns of one table loaded through the base accessor, reading each
 * column from a row under a fixed numeric key rather than a name. Every getter first asks get for
 * the row, by string key or by uint keyHash. When that row is null it falls back to a default:
 * string.Empty for text, 0 for numbers and null for the two array columns. Numbers pass through
 * NumericalConvert to uint, while text is cast directly, so a text column must already hold a
 * string.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Equipment_RecipeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_RecipeTableAccessorBase(string tableName, bool isResources = false)
        {
            // Appends ".json" to form the file name, so tableName "r" reads "r.json". The bare
            // name and isResources are also passed on to reset.
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! equipment_recipe.idにアクセスします
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! equipment_recipe.catalogIdにアクセスします
        public uint getCatalogId(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[1565708444]);
        }
        //! equipment_recipe.remodelIdにアクセスします
        public uint getRemodelId(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[4185355389]);
        }
        //! equipment_recipe.materialIdsにアクセスします
        public IArray<uint> getMaterialIds(string key){ 
            Map row = get(key);
            if(row == null) return null;
            // A new MsgPackArray wraps the stored array on each call. A null result means no row
            // was found, while an empty stored list comes back as an empty wrapper.
            return new MsgPackArray<uint>((Array)row[3453913127]);
        }
        //! equipment_recipe.materialAmountsにアクセスします
        public IArray<float> getMaterialAmounts(string key){ 
            Map row = get(key);
            if(row == null) return null;
            // materialAmounts is read as floats and materialIds as uints. Nothing here checks that
            // the two arrays have the same length, so pairing them by index relies on the table
            // data.
            return new MsgPackArray<float>((Array)row[619584483]);
        }
        //! equipment_recipe.startAtにアクセスします
        public string getStartAt(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1489594136];
        }
        //! equipment_recipe.isTakeOverLevelにアクセスします
        public uint getIsTakeOverLevel(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // isTakeOverLevel is returned as a uint rather than a bool, so 0 comes back both for a
            // missing row and for a stored zero.
            return NumericalConvert.ToUInt32(row[571992958]);
        }
        //! equipment_recipe.remodelTypeにアクセスします
        public uint getRemodelType(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[675940950]);
        }
        //! equipment_recipe.evoDescにアクセスします
        public string getEvoDesc(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[137915914];
        }
        /// <summary>
        /// The keyHash overloads read the same numeric column keys as the string versions above.
        /// Only the row lookup differs.
        /// </summary>
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public uint getCatalogId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[1565708444]);
        }
        public uint getRemodelId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[4185355389]);
        }
        public IArray<uint> getMaterialIds(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return null;
            return new MsgPackArray<uint>((Array)row[3453913127]);
        }
        public IArray<float> getMaterialAmounts(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return null;
            return new MsgPackArray<float>((Array)row[619584483]);
        }
        public string getStartAt(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1489594136];
        }
        public uint getIsTakeOverLevel(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[571992958]);
        }
        public uint getRemodelType(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[675940950]);
        }
        public string getEvoDesc(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[137915914];
        }
    }
}
