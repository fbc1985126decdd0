/*
 * Reads rows holding string, float, bool and string-list columns, each by string key or uint key
 * hash. Every getter fetches the row map through the base get, returns a default when it is null
 * (empty string, 0.0f, false or null), and otherwise reads one fixed column constant. Numbers go
 * through NumericalConvert.ToSingle, the flag is cast to bool, and the list is wrapped in a new
 * MsgPackArray<string> on every call.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Update_Quest_PartTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset receives tableName + ".json" first and tableName second; isResources defaults to
        /// false.
        /// </summary>
        public Update_Quest_PartTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        /// <summary>
        /// The id is a string in this table; a missing row returns string.Empty.
        /// </summary>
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
        /// getIndex, getSortPriority and getEnable all return float via ToSingle. A missing row
        /// gives 0.0f, so a 0.0f from getEnable cannot tell a missing row from a stored zero.
        /// </summary>
        public float getIndex( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 2155046657U ] );
        }

        public float getSortPriority( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 1244418545U ] );
        }

        /// <summary>
        /// Uses a direct bool cast; a missing row returns false.
        /// </summary>
        public bool getIsMulti( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return false;
            }
            return (bool)map[ 3431346747U ];
        }

        public string getName( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1579384326U ];
        }

        public float getEnable( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 4087400498U ] );
        }

        /// <summary>
        /// Returns null when the row is missing, and otherwise a new wrapper around the stored
        /// Array, so callers need a null check before enumerating.
        /// </summary>
        public ParameterTable.IArray<string> getInPart( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            ParameterTable.Array array = (ParameterTable.Array)map[ 1883387641U ];
            return new ParameterTable.MsgPackArray<string>( array );
        }

        /// <summary>
        /// Reads the same column constant as getBanner in Story_Quest_PartTableAccessorBase and
        /// returns it as a plain string.
        /// </summary>
        public string getBanner( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1872607463U ];
        }

        /// <summary>
        /// These overloads take a precomputed uint key hash, and each reads the same column as its
        /// string counterpart.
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

        public float getIndex( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 2155046657U ] );
        }

        public float getSortPriority( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 1244418545U ] );
        }

        public bool getIsMulti( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return false;
            }
            return (bool)map[ 3431346747U ];
        }

        public string getName( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1579384326U ];
        }

        public float getEnable( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 4087400498U ] );
        }

        public ParameterTable.IArray<string> getInPart( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return null;
            }
            ParameterTable.Array array = (ParameterTable.Array)map[ 1883387641U ];
            return new ParameterTable.MsgPackArray<string>( array );
        }

        public string getBanner( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1872607463U ];
        }
    }
}
