/*
 * Reads a table whose rows hold five string columns and one signed byte column, addressed by
 * string key or precomputed uint hash. Each getter asks the base get for the row map and returns a
 * default when it is null: the empty string for text and 0 for the sbyte. The string and uint
 * overloads of a getter index the same column constant, so a row reached by either key yields
 * identical values.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace MsgPackTable
{
    public class Title_BaseTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// reset receives tableName + ".json" first, tableName second, and isResources, which
        /// defaults to false.
        /// </summary>
        public Title_BaseTableAccessorBase( string tableName, bool isResources = false )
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

        public string getShortDesc( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2443991567U ];
        }

        /// <summary>
        /// Returns the stored string unchanged and does not load anything itself.
        /// </summary>
        public string getImage( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 3309110367U ];
        }

        /// <summary>
        /// Converted with NumericalConvert.ToSByte, so the result is limited to the sbyte range
        /// -128 to 127. A missing row returns 0, the same as a stored zero.
        /// </summary>
        public sbyte getMeans( string key )
        {
            ParameterTable.Map map = get( key );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte( map[ 3491726440U ] );
        }

        /// <summary>
        /// From here on the getters take a uint key hash instead of the string key, and otherwise
        /// mirror the overloads above.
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

        public string getShortDesc( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 2443991567U ];
        }

        public string getImage( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return string.Empty;
            }
            return (string)map[ 3309110367U ];
        }

        public sbyte getMeans( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if ( map == null )
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte( map[ 3491726440U ] );
        }
    }
}
