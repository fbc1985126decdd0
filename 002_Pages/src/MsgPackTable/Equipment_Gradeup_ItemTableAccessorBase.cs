/*
 * Reads a row's id, target parts id and target rarity, with rows found by string key or keyHash.
 * Unlike the other equipment accessors, each field is read by its literal string name rather than
 * a numeric key. A missing row yields string.Empty, 0u or 0.
 */
namespace MsgPackTable
{
    public class Equipment_Gradeup_ItemTableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_Gradeup_ItemTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
    
        /// <summary>
        /// The field is indexed by the name "id", so this works only while the table data keeps
        /// that exact column name.
        /// </summary>
        public string getId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable["id"];
        }
        /// <summary>
        /// Reads the "targetPartsId" column and converts it by ToUInt32, with 0u for a missing row.
        /// </summary>
        public uint getTargetPartsId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable["targetPartsId"]);
        }
        /// <summary>
        /// Reads the "targetRarity" column narrowed to byte. A missing row gives 0.
        /// </summary>
        public byte getTargetRarity( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable["targetRarity"]);
        }
        /// <summary>
        /// The keyHash overloads use the same string column names as the string-key versions above.
        /// </summary>
        public string getId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable["id"];
        }
        public uint getTargetPartsId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32(lookupTable["targetPartsId"]);
        }
        public byte getTargetRarity( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable["targetRarity"]);
        }
    }
}
