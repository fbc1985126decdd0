/*
 * Looks up rows of a capacity list table and returns one typed field from a row per call. The
 * constructor registers the table through reset. Each getter then fetches the whole row Map with
 * the inherited get, using either a string key or a precomputed uint hash, and reads a single
 * field by a fixed uint constant. Text fields are cast directly, and numeric fields are passed
 * through NumericalConvert. When the key has no row, the getter returns a default instead of
 * throwing: string.Empty for text and zero for numbers.
 */
using System;
using PMath;

namespace MsgPackTable
{
    /// <summary>
    /// = List_CapacityTable参照accessor基底クラス.
    /// </summary>
    public class List_CapacityTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tableName">テーブル名.</param>
        /// <param name="isResources">Resources フォルダをルートとして扱うか.</param>
        public List_CapacityTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name is the table name with ".json" appended, so "Foo" becomes "Foo.json",
            // and the bare name is passed as well. Because reset runs here, the accessor is
            // configured before any getter can run.
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getId( string key )
        {
            // Every getter in this class fetches the row again, so reading several fields for one
            // key repeats the row lookup once per field.
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                // A key with no row gives string.Empty, which a caller cannot tell apart from a
                // row whose id really is empty.
                return string.Empty;
            }

            // Every accessor in this namespace reads id with this same field constant, and so does
            // getId(uint) below, so the two overloads must change together. The reference cast
            // throws InvalidCastException if the stored value is not a string.
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくinitSizeをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Int16 getInitSize( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0;
            }

            // initSize is narrowed to Int16 through NumericalConvert rather than by a direct cast.
            // A missing row gives 0.
            return NumericalConvert.ToInt16( map[ (uint)605036436u ] );
        }

        /// <summary>
        /// = Keyに紐づくmaxをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getMax( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            return NumericalConvert.ToSingle( map[ (uint)2641765001u ] );
        }

        /// <summary>
        /// = Keyに紐づくmaxByDateをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getMaxByDate( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // maxByDate is kept as a raw string, not parsed into a number or date, so any parsing
            // is left to the caller.
            return (string)map[ (uint)358163125u ];
        }

        /// <summary>
        /// = Keyに紐づくextensionSizeをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getExtensionSize( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // extensionSize is read as a Single, so a missing row and a stored zero both come back
            // as 0.0f.
            return NumericalConvert.ToSingle( map[ (uint)1184748312u ] );
        }

        /// <summary>
        /// = Keyに紐づくpriceをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getPrice( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            return NumericalConvert.ToSingle( map[ (uint)3402113753u ] );
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getId( uint keyHash )
        {
            // The uint overloads repeat the string ones field for field. They differ only in
            // passing a precomputed hash to get instead of the key string, so a field constant
            // edited in one overload must be edited in its twin.
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくinitSizeをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Int16 getInitSize( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0;
            }

            return NumericalConvert.ToInt16( map[ (uint)605036436u ] );
        }

        /// <summary>
        /// = Keyに紐づくmaxをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getMax( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            return NumericalConvert.ToSingle( map[ (uint)2641765001u ] );
        }

        /// <summary>
        /// = Keyに紐づくmaxByDateをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getMaxByDate( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            return (string)map[ (uint)358163125u ];
        }

        /// <summary>
        /// = Keyに紐づくextensionSizeをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getExtensionSize( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            return NumericalConvert.ToSingle( map[ (uint)1184748312u ] );
        }

        /// <summary>
        /// = Keyに紐づくpriceをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getPrice( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // This uses the same price constant as getPrice(string), so a key and its hash return
            // the same value from the same row.
            return NumericalConvert.ToSingle( map[ (uint)3402113753u ] );
        }
    }
}
