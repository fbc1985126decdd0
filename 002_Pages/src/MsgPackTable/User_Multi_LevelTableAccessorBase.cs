/*
 * Reads rows with a float id and a long value, by string key or uint key hash. It uses the same
 * two column constants as User_LevelTableAccessorBase but has no short columns. Missing rows
 * return 0.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class User_Multi_LevelTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset gets tableName + ".json" and tableName.
        /// </summary>
        public User_Multi_LevelTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        public float getId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 3208210256U ] );
        }

        /// <summary>
        /// Converted with ToInt64; returns 0 for a missing row, which equals a stored zero.
        /// </summary>
        public long getExp( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt64( map[ 113136155U ] );
        }

        /// <summary>
        /// These uint key hash overloads read the same columns.
        /// </summary>
        public float getId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 3208210256U ] );
        }

        public long getExp( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt64( map[ 113136155U ] );
        }
    }
}
