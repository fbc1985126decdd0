/*
 * Reads rows with a string id, a list of strings and a uint value, by string key or uint key hash.
 * Missing rows give the empty string, null or 0U. Both overloads of each getter index the same
 * column constant.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Tutorial_TipsTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset gets tableName + ".json" and tableName.
        /// </summary>
        public Tutorial_TipsTableAccessorBase( string tableName, bool isResources = false )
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
        /// null, not an empty array, when the row is missing.
        /// </summary>
        public ParameterTable.IArray<string> getTexName( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ 3414495365U ] );
        }

        /// <summary>
        /// Converted with NumericalConvert.ToUInt32; returns 0U for a missing row.
        /// </summary>
        public uint getTutorialFlagId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 323869030U ] );
        }

        /// <summary>
        /// These overloads look rows up by uint key hash and read the same columns.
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

        public ParameterTable.IArray<string> getTexName( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ 3414495365U ] );
        }

        public uint getTutorialFlagId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 323869030U ] );
        }
    }
}
