/*
 * Exposes a table whose rows carry a string column and a uint array column, read by string key or
 * uint key hash through the base get and indexed by fixed column constants.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class TipsTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset gets tableName + ".json" and tableName, for example "Tips.json" and "Tips".
        /// </summary>
        public TipsTableAccessorBase( string tableName, bool isResources = false )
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
        /// Casts the column to ParameterTable.Array and wraps it in a new MsgPackArray&lt;uint&gt;
        /// on each call. A missing row returns null rather than an empty array, so callers must
        /// null-check before reading elements.
        /// </summary>
        public ParameterTable.IArray<uint> getTipsIds( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ 2638127619U ] );
        }

        public string getId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 3208210256U ];
        }

        public ParameterTable.IArray<uint> getTipsIds( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ 2638127619U ] );
        }
    }
}
