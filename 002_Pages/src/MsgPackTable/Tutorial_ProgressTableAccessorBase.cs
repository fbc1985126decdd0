/*
 * Reads rows holding a string id, a long step value and two uint values, addressed by string key
 * or uint key hash. Every getter asks the base get for the row first and returns a default when
 * none is found, so a missing row never reaches the map indexer. The string and uint overloads
 * share column constants.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Tutorial_ProgressTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// The first reset argument is tableName + ".json"; the second is the bare name.
        /// </summary>
        public Tutorial_ProgressTableAccessorBase( string tableName, bool isResources = false )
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
        /// Read as long through NumericalConvert.ToInt64; a missing row returns 0.
        /// </summary>
        public long getStepIndex( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt64( map[ 1375839567U ] );
        }

        /// <summary>
        /// getNext and getSectionId both convert with ToUInt32 and return 0U for a missing row, the
        /// same value a stored zero would give.
        /// </summary>
        public uint getNext( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 70193212U ] );
        }

        public uint getSectionId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 1133189504U ] );
        }

        /// <summary>
        /// These uint key hash overloads use the same columns and defaults as the string overloads.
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

        public long getStepIndex( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt64( map[ 1375839567U ] );
        }

        public uint getNext( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 70193212U ] );
        }

        public uint getSectionId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 1133189504U ] );
        }
    }
}
