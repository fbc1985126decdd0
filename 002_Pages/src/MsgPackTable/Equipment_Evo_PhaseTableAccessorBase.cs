/*
 * Reads each row's string id and byte phase, found by string key or keyHash. A missing row yields
 * string.Empty and 0.
 */
namespace MsgPackTable
{
    public class Equipment_Evo_PhaseTableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_Evo_PhaseTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
    
        public string getId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3208210256u];
        }
        /// <summary>
        /// The phase is narrowed to byte by ToByte. The 0 returned for a missing row looks the same
        /// as a stored phase of 0.
        /// </summary>
        public byte getPhase( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2982008523u]);
        }
        public string getId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return string.Empty;
            }
            return (string)lookupTable[3208210256u];
        }
        public byte getPhase( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(lookupTable[2982008523u]);
        }
    }
}
