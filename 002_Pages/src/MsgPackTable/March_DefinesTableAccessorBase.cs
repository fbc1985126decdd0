/*
 * Looks up rows of a defines table by key or key hash. Each row carries an id, a numeric value and
 * a text value, so one key can be read either as a number or as a string. Every getter fetches the
 * row with the inherited get after reset has registered the table, and falls back to 0.0f or
 * string.Empty when the row is missing.
 */
using System;
using PMath;

namespace MsgPackTable
{
    /// <summary>
    /// = March_DefinesTable参照accessor基底クラス.
    /// </summary>
    public class March_DefinesTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tableName">テーブル名.</param>
        /// <param name="isResources">Resources フォルダをルートとして扱うか.</param>
        public March_DefinesTableAccessorBase(string tableName, bool isResources = false)
        {
            // "Foo" becomes "Foo.json" for reset, and the bare name is passed alongside it.
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getId( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくvalueをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getValue( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                // A missing key and a stored zero both give 0.0f, so a define whose real value is
                // 0 looks the same as an absent one.
                return 0.0f;
            }

            // The number is converted by NumericalConvert into a Single, not by a direct cast.
            return NumericalConvert.ToSingle( map[ (uint)494360628u ] );
        }

        /// <summary>
        /// = Keyに紐づくstrをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getStr( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The text field is read with a reference cast. It throws if the stored value is not a
            // string.
            return (string)map[ (uint)1554949113u ];
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // The id by hash uses the id constant shared with getId(string).
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくvalueをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getValue( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The value by hash uses the same constant as getValue(string).
            return NumericalConvert.ToSingle( map[ (uint)494360628u ] );
        }

        /// <summary>
        /// = Keyに紐づくstrをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getStr( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // The text by hash uses the same constant as getStr(string).
            return (string)map[ (uint)1554949113u ];
        }
    }
}
