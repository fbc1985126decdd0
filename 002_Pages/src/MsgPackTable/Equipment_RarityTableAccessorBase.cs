/*
 * Reads rows of one loaded table by a string key or a uint keyHash and returns single columns as
 * float or short. Each getter fetches the row through the base get and returns 0 when no row is
 * found. Otherwise it converts the value stored under a column name such as "rarity1Amount". The
 * constructor hands reset the table name with ".json" appended, so a table called "t" is read from
 * "t.json".
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Equipment_RarityTableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_RarityTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! equipment_rarity.idにアクセスします
        public float getId(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // Unlike the short getters, id is converted to float, so a stored 7 comes back as
            // 7.0f. A missing row also yields 0, which the caller cannot tell apart from a stored
            // 0.
            return NumericalConvert.ToSingle(row["id"]);
        }
        //! equipment_rarity.rarity1Amountにアクセスします
        public short getRarity1Amount(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity1Amount"]);
        }
        //! equipment_rarity.rarity2Amountにアクセスします
        public short getRarity2Amount(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity2Amount"]);
        }
        //! equipment_rarity.rarity3Amountにアクセスします
        public short getRarity3Amount(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity3Amount"]);
        }
        //! equipment_rarity.rarity4Amountにアクセスします
        public short getRarity4Amount(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity4Amount"]);
        }
        /// <summary>
        /// The keyHash overloads repeat the string ones column for column. Only the get overload
        /// used to find the row differs.
        /// </summary>
        public float getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row["id"]);
        }
        public short getRarity1Amount(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity1Amount"]);
        }
        public short getRarity2Amount(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity2Amount"]);
        }
        public short getRarity3Amount(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity3Amount"]);
        }
        public short getRarity4Amount(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToInt16(row["rarity4Amount"]);
        }
    }
}
