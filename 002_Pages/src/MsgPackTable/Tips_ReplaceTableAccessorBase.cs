/*
 * Returns per-row text values from a replacement table, with one getter per column and each getter
 * in a string-key and a uint-hash overload. Every getter calls the base get, returns string.Empty
 * when no row matches, and otherwise casts the column value to string. The caller picks which
 * platform getter to use, because nothing in this class selects one.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    /// <summary>
    /// Accessor for the tips replacement table. It holds one text column per platform: Android, iOS
    /// and TorvatraExe.
    /// </summary>
    public class Tips_ReplaceTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// As in the sibling accessors, the first reset argument is the table name with ".json"
        /// appended, so "Replace" becomes "Replace.json" while the bare name is passed second.
        /// </summary>
        public Tips_ReplaceTableAccessorBase( string tableName, bool isResources = false )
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
        /// The platform getters each read their own column constant. An empty result can mean
        /// either a missing row or an empty stored value.
        /// </summary>
        public string getAndroid( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2461840941U ];
        }

        public string getIos( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2469297747U ];
        }

        public string getTorvatraExe( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 640047567U ];
        }

        /// <summary>
        /// The uint overloads take an already computed key hash and read the same columns as the
        /// string overloads above.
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

        public string getAndroid( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2461840941U ];
        }

        public string getIos( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2469297747U ];
        }

        public string getTorvatraExe( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 640047567U ];
        }
    }
}
