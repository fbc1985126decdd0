/*
 * Reads rows that hold a string id, an int value and a boolean, looked up by string key or uint
 * key hash. When the row is absent, the getters return the empty string, 0 or false.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Tutorial_FlagTableAccessorBase : MsgPackTableAccessorBase
    {
        public Tutorial_FlagTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        public string getId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 3208210256U ];
        }

        /// <summary>
        /// Converted with NumericalConvert.ToInt32 rather than a direct cast; 0 also comes back for
        /// a missing row.
        /// </summary>
        public int getFlagId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32( map[ 2529938278U ] );
        }

        /// <summary>
        /// Unlike the numeric getters, this casts the stored value straight to bool. A missing row
        /// reads as false, the same as a stored false.
        /// </summary>
        public bool getOnServer( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return false;
            }
            return (bool)map[ 1533225893U ];
        }

        /// <summary>
        /// These uint-hash overloads read the same columns as the string versions above.
        /// </summary>
        public string getId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 3208210256U ];
        }

        public int getFlagId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32( map[ 2529938278U ] );
        }

        public bool getOnServer( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return false;
            }
            return (bool)map[ 1533225893U ];
        }
    }
}
