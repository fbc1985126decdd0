/*
 * Reads rows with a numeric id and two strings, by string key or uint key hash. In this table the
 * id column is read as a uint through NumericalConvert.ToUInt32 and falls back to 0U rather than
 * the empty string.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Unlock_ItemTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset gets tableName + ".json" and tableName.
        /// </summary>
        public Unlock_ItemTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        public uint getId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 3208210256U ] );
        }

        public string getName( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1579384326U ];
        }

        /// <summary>
        /// Returns the stored text cast to string; a missing row gives the empty string.
        /// </summary>
        public string getRewardToastMessage( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 4157686631U ];
        }

        /// <summary>
        /// These uint-hash overloads use the same columns and defaults as the string versions.
        /// </summary>
        public uint getId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 3208210256U ] );
        }

        public string getName( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1579384326U ];
        }

        public string getRewardToastMessage( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 4157686631U ];
        }
    }
}
