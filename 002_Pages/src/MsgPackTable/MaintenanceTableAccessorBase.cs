/*
 * Looks up rows of a maintenance table by key or key hash and returns a numeric id and a boolean
 * flag from the fetched row. A missing row gives 0.0f or false.
 */
using PMath;

namespace MsgPackTable
{
    /// <summary>
    /// = MaintenanceTable参照accessor基底クラス.
    /// </summary>
    public class MaintenanceTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tableName">テーブル名.</param>
        /// <param name="isResources">Resources フォルダをルートとして扱うか.</param>
        public MaintenanceTableAccessorBase(string tableName, bool isResources = false)
        {
            // The table is registered under its name plus ".json", so "Foo" loads "Foo.json".
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public float getId( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // In every other accessor in this namespace, id is a string read with this same
            // constant. Here it goes through NumericalConvert into a float.
            return NumericalConvert.ToSingle( map[ (uint)3208210256u ] );
        }

        /// <summary>
        /// = Keyに紐づくonServerをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public bool getOnServer( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                // A missing row reads as false, the same answer as a row whose flag is off.
                return false;
            }

            // This is an unboxing cast, so the stored value must be a boxed bool. A null or any
            // other type throws instead of defaulting to false.
            return (bool)map[ (uint)1533225893u ];
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public float getId( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            return NumericalConvert.ToSingle( map[ (uint)3208210256u ] );
        }

        /// <summary>
        /// = Keyに紐づくonServerをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public bool getOnServer( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return false;
            }

            // This uses the same constant as getOnServer(string), so both overloads agree for a
            // key and its hash.
            return (bool)map[ (uint)1533225893u ];
        }
    }
}
