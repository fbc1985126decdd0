/*
 * Reads rows of a table with three string name columns, a float, a uint and a float list, each by
 * string key or uint key hash. Each getter fetches the row with the base get and returns the empty
 * string, 0.0f, 0U or null when none exists. Scalar numbers pass through NumericalConvert, strings
 * through a direct cast, and the list is wrapped in a new MsgPackArray<float>.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Universal_FadeTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset receives tableName + ".json" first and tableName second; isResources passes
        /// through and defaults to false.
        /// </summary>
        public Universal_FadeTableAccessorBase( string tableName, bool isResources = false )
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
        /// The three texture name getters read three different column constants and share the
        /// empty-string fallback.
        /// </summary>
        public string getRuleTexName( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1721843210U ];
        }

        public string getMainTexName( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1645704844U ];
        }

        public string getSubTexName( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1331331542U ];
        }

        /// <summary>
        /// Converted to float with NumericalConvert.ToSingle; a missing row yields 0.0f, equal to a
        /// stored zero.
        /// </summary>
        public float getRuleStep( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 3643543306U ] );
        }

        /// <summary>
        /// The value is returned as a single uint converted with ToUInt32, and nothing here splits
        /// it into components.
        /// </summary>
        public uint getMainColor( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 436282772U ] );
        }

        /// <summary>
        /// Returns null for a missing row. Otherwise the column is cast to ParameterTable.Array and
        /// wrapped, so each non-null result is a fresh wrapper.
        /// </summary>
        public ParameterTable.IArray<float> getSubOffset( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            ParameterTable.Array array = (ParameterTable.Array)map[ "subOffset" ];
            return new ParameterTable.MsgPackArray<float>( array );
        }

        /// <summary>
        /// These overloads take a precomputed uint key hash, and the scalar getters index the same
        /// column constants as their string versions.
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

        public string getRuleTexName( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1721843210U ];
        }

        public string getMainTexName( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1645704844U ];
        }

        public string getSubTexName( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1331331542U ];
        }

        public float getRuleStep( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 3643543306U ] );
        }

        public uint getMainColor( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 436282772U ] );
        }

        public ParameterTable.IArray<float> getSubOffset( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return null;
            }
            ParameterTable.Array array = (ParameterTable.Array)map[ 953829315U ];
            return new ParameterTable.MsgPackArray<float>( array );
        }
    }
}
