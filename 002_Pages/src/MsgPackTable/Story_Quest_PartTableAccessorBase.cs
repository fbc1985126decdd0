/*
 * Reads typed column values from rows of a parameter table, using the base accessor. The
 * constructor passes the table name to reset. Each getter then fetches a row map with get, by
 * string key or by precomputed uint hash, and indexes that map by a fixed uint column constant. A
 * row that get cannot find yields a default (empty string, 0 or 0.0f) instead of reaching the
 * indexer, so callers cannot tell a missing row from a stored default. The string and uint
 * overloads of each getter read the same column constant and use the same fallback.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Story_Quest_PartTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Appends ".json" for the first argument and passes the bare name as the second, so
        /// tableName "Part" becomes reset("Part.json", "Part", isResources); isResources defaults
        /// to false.
        /// </summary>
        public Story_Quest_PartTableAccessorBase( string tableName, bool isResources = false )
        {
            reset( tableName + ".json", tableName, isResources );
        }

        /// <summary>
        /// A null map from get means no row matched the key, and the empty string is returned
        /// before any cast is tried.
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
        /// Numeric columns go through NumericalConvert rather than a direct cast; a missing row
        /// returns 0.0f, which callers cannot tell apart from a stored zero.
        /// </summary>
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
        /// The column is narrowed to byte through NumericalConvert.ToByte, so the result always
        /// lies in 0 to 255; a missing row gives 0.
        /// </summary>
        public byte getTitleIndex( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte( map[ 1464722017U ] );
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

        public string getDesc( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 196455508U ];
        }

        public string getIcon( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1704208859U ];
        }

        public string getBanner( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1872607463U ];
        }

        public string getMapPrefab( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2875740986U ];
        }

        /// <summary>
        /// The overloads from here take a precomputed uint key hash instead of the string key, and
        /// otherwise read the same column constants with the same defaults as the string versions
        /// above.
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

        public float getSortPriority( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle( map[ 1244418545U ] );
        }

        public byte getTitleIndex( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte( map[ 1464722017U ] );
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

        public string getDesc( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 196455508U ];
        }

        public string getIcon( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 1704208859U ];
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

        public string getMapPrefab( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2875740986U ];
        }
    }
}
