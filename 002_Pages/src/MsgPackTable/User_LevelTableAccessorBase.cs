/*
 * Reads level rows with a float id, a long value and two short values, by string key or uint key
 * hash, and returns 0 for every column when the row is missing. All four columns go through
 * NumericalConvert, so stored values are converted to the declared return type rather than cast.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class User_LevelTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset is called with tableName + ".json", tableName and isResources.
        /// </summary>
        public User_LevelTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        /// <summary>
        /// The id column is returned as a float through ToSingle, not as a string.
        /// </summary>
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
        /// Read as long via ToInt64; a missing row returns 0.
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
        /// getFollow and getFollower read two different columns and narrow them to short, whose
        /// range is -32768 to 32767.
        /// </summary>
        public short getFollow( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt16( map[ 1748255856U ] );
        }

        public short getFollower( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt16( map[ 3117812038U ] );
        }

        /// <summary>
        /// These uint key hash overloads mirror the string ones.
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

        public short getFollow( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt16( map[ 1748255856U ] );
        }

        public short getFollower( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt16( map[ 3117812038U ] );
        }
    }
}
