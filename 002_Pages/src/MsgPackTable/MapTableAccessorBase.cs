/*
 * Looks up rows of a map table by key and returns typed fields from them: strings, numbers
 * converted with NumericalConvert, and float arrays wrapped in MsgPackArray. The constructor
 * registers the table through reset under its name plus ".json". Each getter fetches the whole row
 * with the inherited get, by string key or uint hash, and reads one field by a fixed uint
 * constant. A missing row returns a default: string.Empty, 0, 0.0f, or null for the array getters.
 * Array results therefore need a null check that scalar results do not. Each position field comes
 * back as an array, while its matching rotation is a single float.
 */
using System;
using PMath;

namespace MsgPackTable
{
    /// <summary>
    /// = MapTable参照accessor基底クラス.
    /// </summary>
    public class MapTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tableName">テーブル名.</param>
        /// <param name="isResources">Resources フォルダをルートとして扱うか.</param>
        public MapTableAccessorBase(string tableName, bool isResources = false)
        {
            // Turns a table name such as "Foo" into the file "Foo.json". reset runs here so the
            // row getters have a table to read from.
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getId( string key )
        {
            // Every getter repeats this row fetch, so reading many fields of one map costs one
            // lookup per field.
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // This is the id constant shared across this namespace's accessors. The cast throws if
            // the stored value is not a string.
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくprefabをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getPrefab( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The prefab field is returned as a raw string. A missing row gives string.Empty, not
            // null.
            return (string)map[ (uint)2785736188u ];
        }

        /// <summary>
        /// = Keyに紐づくiconをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getIcon( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The icon is read the same way as prefab, differing only in its constant.
            return (string)map[ (uint)1704208859u ];
        }

        /// <summary>
        /// = Keyに紐づくstageStartDemoPosをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<float> getStageStartDemoPos( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                // Array getters return null for a missing row, not an empty array, so callers must
                // check before indexing or counting.
                return( null );
            }

            // The field is cast to ParameterTable.Array and wrapped in a new MsgPackArray<float>
            // on each call. The cast throws if the stored value is another type. The element count
            // is whatever the row holds, because nothing here checks for a fixed number of
            // components.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)2493782517u ] );
        }

        /// <summary>
        /// = Keyに紐づくstageStartDemoRotをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getStageStartDemoRot( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // The rotation is one Single converted with NumericalConvert, so a missing row and a
            // stored zero rotation both give 0.0f.
            return NumericalConvert.ToSingle( map[ (uint)155473976u ] );
        }

        /// <summary>
        /// = Keyに紐づくstageClearDemoPosをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<float> getStageClearDemoPos( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The stage clear position uses the same wrap-and-cast path as the stage start
            // position, with its own constant.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)3594520270u ] );
        }

        /// <summary>
        /// = Keyに紐づくstageClearDemoRotをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getStageClearDemoRot( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // The stage clear rotation is a scalar, like the stage start rotation.
            return NumericalConvert.ToSingle( map[ (uint)1268795139u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのStart演出のカメラ位置設定.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<float> getAreaStartDemoPos( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The area start position is a separate field from the stage start position. Both are
            // read independently, and neither falls back to the other when missing.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)1852345967u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのStart演出のカメラ回転設定.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getAreaStartDemoRot( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // The area start rotation goes through NumericalConvert into a Single.
            return NumericalConvert.ToSingle( map[ (uint)4085829538u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのClear演出のカメラ位置設定.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<float> getAreaClearDemoPos( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The area clear position is a fresh MsgPackArray on every call, so two calls return
            // distinct wrapper objects.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)747409748u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのClear演出のカメラ回転設定.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getAreaClearDemoRot( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // The area clear rotation is the last of the four rotation fields, each read as a
            // single float.
            return NumericalConvert.ToSingle( map[ (uint)2976698521u ] );
        }

        /// <summary>
        /// = KeyにデフォルトのBGMを設定.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getDefaultBgm( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The default BGM is read as a string name. A missing row gives string.Empty.
            return (string)map[ (uint)2682678820u ];
        }

        /// <summary>
        /// = Keyに紐づくweatherModeをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Int16 getWeatherMode( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0;
            }

            // The weather mode is narrowed to Int16 through NumericalConvert. A missing row gives
            // 0, which a caller cannot tell apart from a stored mode of 0.
            return NumericalConvert.ToInt16( map[ (uint)2644257640u ] );
        }

        /// <summary>
        /// = Keyに紐づくweatherPrefabをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getWeatherPrefab( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The weather prefab is a plain string field, independent of the weather mode value.
            return (string)map[ (uint)47797844u ];
        }

        /// <summary>
        /// = Keyに紐づくradiusをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getRadius( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // The radius is read as a Single. A missing row gives 0.0f.
            return NumericalConvert.ToSingle( map[ (uint)998010458u ] );
        }

        /// <summary>
        /// = Keyに紐づくheightをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public Single getHeight( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0.0f;
            }

            // The height is read like radius but with its own constant.
            return NumericalConvert.ToSingle( map[ (uint)4115522831u ] );
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getId( uint keyHash )
        {
            // The hash overloads mirror the string ones field for field, differing only in passing
            // keyHash to get.
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // This is the same id constant as getId(string).
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくprefabをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getPrefab( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // The prefab by hash uses the constant shared with getPrefab(string).
            return (string)map[ (uint)2785736188u ];
        }

        /// <summary>
        /// = Keyに紐づくiconをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getIcon( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // The icon by hash mirrors its string counterpart.
            return (string)map[ (uint)1704208859u ];
        }

        /// <summary>
        /// = Keyに紐づくstageStartDemoPosをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<float> getStageStartDemoPos( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                // An unknown hash also yields null for array fields.
                return( null );
            }

            // The stage start position by hash uses the same constant and a new MsgPackArray
            // wrapper each call.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)2493782517u ] );
        }

        /// <summary>
        /// = Keyに紐づくstageStartDemoRotをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getStageStartDemoRot( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The stage start rotation by hash mirrors its string counterpart.
            return NumericalConvert.ToSingle( map[ (uint)155473976u ] );
        }

        /// <summary>
        /// = Keyに紐づくstageClearDemoPosをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<float> getStageClearDemoPos( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The stage clear position by hash uses the constant shared with its string twin.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)3594520270u ] );
        }

        /// <summary>
        /// = Keyに紐づくstageClearDemoRotをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getStageClearDemoRot( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The stage clear rotation by hash mirrors its string counterpart.
            return NumericalConvert.ToSingle( map[ (uint)1268795139u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのStart演出のカメラ位置設定.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<float> getAreaStartDemoPos( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The area start position by hash uses the same constant as
            // getAreaStartDemoPos(string).
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)1852345967u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのStart演出のカメラ回転設定.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getAreaStartDemoRot( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The area start rotation by hash mirrors its string counterpart.
            return NumericalConvert.ToSingle( map[ (uint)4085829538u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのClear演出のカメラ位置設定.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<float> getAreaClearDemoPos( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The area clear position by hash uses the constant shared with its string twin.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)747409748u ] );
        }

        /// <summary>
        /// = KeyにエリアステージのClear演出のカメラ回転設定.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getAreaClearDemoRot( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The area clear rotation by hash mirrors its string counterpart.
            return NumericalConvert.ToSingle( map[ (uint)2976698521u ] );
        }

        /// <summary>
        /// = KeyにデフォルトのBGMを設定.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getDefaultBgm( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // The default BGM by hash uses the same constant as getDefaultBgm(string).
            return (string)map[ (uint)2682678820u ];
        }

        /// <summary>
        /// = Keyに紐づくweatherModeをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Int16 getWeatherMode( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0;
            }

            // The weather mode by hash is narrowed to Int16, as in the string overload.
            return NumericalConvert.ToInt16( map[ (uint)2644257640u ] );
        }

        /// <summary>
        /// = Keyに紐づくweatherPrefabをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getWeatherPrefab( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // The weather prefab by hash mirrors its string counterpart.
            return (string)map[ (uint)47797844u ];
        }

        /// <summary>
        /// = Keyに紐づくradiusをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getRadius( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The radius by hash uses the constant shared with getRadius(string).
            return NumericalConvert.ToSingle( map[ (uint)998010458u ] );
        }

        /// <summary>
        /// = Keyに紐づくheightをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public Single getHeight( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0.0f;
            }

            // The height by hash mirrors its string counterpart and closes the uint set.
            return NumericalConvert.ToSingle( map[ (uint)4115522831u ] );
        }
    }
}
