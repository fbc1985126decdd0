/*
 * Reads one string column from rows of a message table, looked up by string key or by uint key
 * hash, and returns the empty string when the row is absent.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class System_MessageTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset receives tableName + ".json" first and the bare tableName second.
        /// </summary>
        public System_MessageTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        public string getJp( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2395922670U ];
        }

        public string getJp( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2395922670U ];
        }
    }
}
