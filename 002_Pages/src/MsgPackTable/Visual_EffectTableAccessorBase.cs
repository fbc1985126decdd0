/*
 * Reads rows holding a string id and a list of strings, by string key or uint key hash. A missing
 * row returns the empty string or null, and both overloads index the same column constants.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Visual_EffectTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset gets tableName + ".json" and tableName.
        /// </summary>
        public Visual_EffectTableAccessorBase( string tableName, bool isResources = false )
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
        /// Wraps the stored Array in a new MsgPackArray&lt;string&gt; on each call. It returns
        /// null, not an empty list, for a missing row.
        /// </summary>
        public ParameterTable.IArray<string> getDetailList( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ 2653854792U ] );
        }

        /// <summary>
        /// These overloads look the row up by precomputed uint hash.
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

        public ParameterTable.IArray<string> getDetailList( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ 2653854792U ] );
        }
    }
}
