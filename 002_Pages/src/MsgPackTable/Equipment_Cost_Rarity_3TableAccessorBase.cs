/*
 * Returns the float id and int cost for a row found by string key or keyHash. A missing row yields
 * 0f and 0.
 */
namespace MsgPackTable
{
    public class Equipment_Cost_Rarity_3TableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_Cost_Rarity_3TableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
    
        /// <summary>
        /// A float id through ToSingle. An unknown key and a stored id of 0 both return 0f.
        /// </summary>
        public float getId( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle(lookupTable[3208210256u]);
        }
        /// <summary>
        /// The int cost under the cost field key that the other equipment tables also use. It is 0
        /// for a missing row.
        /// </summary>
        public int getCost( string key )
        {
            ParameterTable.Map lookupTable = get(key);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[405181692u]);
        }
        public float getId( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle(lookupTable[3208210256u]);
        }
        public int getCost( uint keyHash )
        {
            ParameterTable.Map lookupTable = get(keyHash);
            if (lookupTable == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(lookupTable[405181692u]);
        }
    }
}
