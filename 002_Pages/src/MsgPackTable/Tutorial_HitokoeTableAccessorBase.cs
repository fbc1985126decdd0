/*
 * Reads rows holding an id, a list of message strings, an icon string, two uint values and two
 * scenario strings, each by string key or uint key hash. Each getter fetches the row map with the
 * base get and indexes it by a fixed column constant. A missing row yields the empty string, 0U or
 * null, depending on the column type. Strings are cast directly, uint values go through
 * NumericalConvert, and the list is wrapped in a new MsgPackArray<string>.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Tutorial_HitokoeTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset is given tableName + ".json" and tableName, so "Hitokoe" gives "Hitokoe.json" and
        /// "Hitokoe".
        /// </summary>
        public Tutorial_HitokoeTableAccessorBase( string tableName, bool isResources = false )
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
        /// Casts the column to ParameterTable.Array and wraps it in a new
        /// MsgPackArray&lt;string&gt; on each call. A missing row returns null rather than an empty
        /// list, so iterate only after a null check.
        /// </summary>
        public ParameterTable.IArray<string> getMessage( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return null;
            }
            ParameterTable.Array array = (ParameterTable.Array)map[ 3065852031U ];
            return new ParameterTable.MsgPackArray<string>( array );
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

        /// <summary>
        /// Converts the stored value to uint with NumericalConvert.ToUInt32. 0U is also the
        /// missing-row result, so a stored 0 and an absent row look alike.
        /// </summary>
        public uint getTutoFlagId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 3546089371U ] );
        }

        /// <summary>
        /// getScenarioId and getScenarioLabel read two different columns, and both fall back to the
        /// empty string.
        /// </summary>
        public string getScenarioId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 4142102562U ];
        }

        public string getScenarioLabel( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 4069448139U ];
        }

        /// <summary>
        /// Returns 0U when the row is missing, which callers cannot distinguish from a stored 0U.
        /// </summary>
        public uint getNextId( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 1157180998U ] );
        }

        /// <summary>
        /// The overloads below take a precomputed uint key hash and read the same column constants
        /// with the same defaults.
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

        public ParameterTable.IArray<string> getMessage( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return null;
            }
            ParameterTable.Array array = (ParameterTable.Array)map[ 3065852031U ];
            return new ParameterTable.MsgPackArray<string>( array );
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

        public uint getTutoFlagId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 3546089371U ] );
        }

        public string getScenarioId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 4142102562U ];
        }

        public string getScenarioLabel( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 4069448139U ];
        }

        public uint getNextId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0U;
            }
            return PMath.NumericalConvert.ToUInt32( map[ 1157180998U ] );
        }
    }
}
