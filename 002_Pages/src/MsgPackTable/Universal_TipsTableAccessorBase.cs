/*
 * Reads rows of a table with three string name columns, a float, a uint and a float list, by
 * string key or by uint key hash. Every getter calls the base get and returns a typed default when
 * the row is null: string.Empty, 0.0f, 0U or null. Both overloads of each getter, including the
 * list getter, index the same column constant.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Universal_TipsTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset is called with tableName + ".json", tableName and isResources, in that order.
        /// </summary>
        public Universal_TipsTableAccessorBase( string tableName, bool isResources = false )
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
        /// The rule, main and sub name getters read separate columns, and all three return
        /// string.Empty for a missing row.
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
        /// ToSingle converts the stored value to float; a missing row gives 0.0f, indistinguishable
        /// from a stored zero.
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
        /// Returned as one uint via ToUInt32, and no component split happens in this class.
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
        /// Returns null for a missing row, or else a new MsgPackArray&lt;float&gt; around the
        /// stored Array on every call, so check for null before enumerating.
        /// </summary>
        public ParameterTable.IArray<float> getSubOffset( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ 953829315U ] );
        }

        /// <summary>
        /// The overloads from here look the row up by precomputed uint hash and otherwise behave
        /// like the string ones above.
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
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ 953829315U ] );
        }
    }
}
