/*
 * Looks up rows of a march map table by key or key hash and returns typed fields from the row.
 * These include unsigned step and gauge numbers converted by NumericalConvert, plus label, scale
 * and appearance lists wrapped in MsgPackArray<T>. The constructor registers the table through
 * reset. Each getter then fetches the whole row with the inherited get and reads one field by a
 * fixed uint constant. A missing row yields string.Empty, 0u, or null for the array getters. No
 * getter cross-checks fields, so array lengths and gauge threshold order hold only as far as the
 * table data does.
 */
using System;
using PMath;

namespace MsgPackTable
{
    /// <summary>
    /// = March_MapTable参照accessor基底クラス.
    /// </summary>
    public class March_MapTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tableName">テーブル名.</param>
        /// <param name="isResources">Resources フォルダをルートとして扱うか.</param>
        public March_MapTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name is the table name plus ".json", so "Foo" loads "Foo.json".
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getId( string key )
        {
            // Every getter fetches the row again, so reading a full row costs one lookup per
            // field.
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // This is the id constant shared with every accessor in this namespace. The cast
            // throws if the value is not a string.
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づく進行ステップ値をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getStep( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The step is converted to uint through NumericalConvert. A missing row gives 0u,
            // which matches a stored step of 0.
            return NumericalConvert.ToUInt32( map[ (uint)1136262716u ] );
        }

        /// <summary>
        /// = Keyに紐づくdifficultLabelをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<string> getDifficultLabel( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                // Array getters return null, not an empty array, when the key has no row.
                return( null );
            }

            // The field is cast to ParameterTable.Array and wrapped in a new MsgPackArray<string>
            // on each call. The cast throws on any other stored type.
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ (uint)3421491272u ] );
        }

        /// <summary>
        /// = Keyに紐づくscoreScalesをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<float> getScoreScales( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The score scales are float elements read through the same wrap-and-cast path.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)3320834869u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ザコ出現ウェーブをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<uint> getAddZakoLvs( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // This level list and the matching rounds list below are separate fields read
            // independently. Any agreement in their lengths is not enforced here.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2294429836u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ザコ出現ラウンドをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<uint> getAddZakoRounds( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The zako rounds list has uint elements. A missing row gives null, like its level
            // list.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2382923218u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ボスWave出現ウェーブをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<uint> getAddBossLvs( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The boss level list is read independently of the zako lists, with its own constant.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2896609073u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ボスWave出現ラウンドをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<uint> getAddBossRounds( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The boss rounds list pairs with the boss level list only by caller convention, since
            // each has its own constant.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2106803064u ] );
        }

        /// <summary>
        /// = Keyに紐づくmapBGsをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<string> getMapBGs( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The background list has string elements, wrapped the same way as the difficulty
            // labels.
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ (uint)3488605100u ] );
        }

        /// <summary>
        /// = Keyに紐づくaddStgLvをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<uint> getAddStgLv( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The addStgLv list has uint elements. It is read independently of the zako and boss
            // lists.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2787365251u ] );
        }

        /// <summary>
        /// = Keyに紐づくmapInfoをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public ParameterTable.IArray<string> getMapInfo( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return( null );
            }

            // The map info list has string elements. A missing row gives null.
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ (uint)126390046u ] );
        }

        /// <summary>
        /// = Keyに紐づく持参ゲージ量をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getMaxTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // This gauge amount is converted to uint through NumericalConvert. A missing row gives
            // 0u.
            return NumericalConvert.ToUInt32( map[ (uint)746366719u ] );
        }

        /// <summary>
        /// = Keyに紐づくゲージ上昇量をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getIncreaseTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The gauge increase amount is read as an unsigned value, so a negative stored number
            // cannot be expressed here.
            return NumericalConvert.ToUInt32( map[ (uint)1313896521u ] );
        }

        /// <summary>
        /// = Keyに紐づくゲージ減少量をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getDecreaseTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The gauge decrease is also unsigned; it stands in a field of its own rather than as
            // a negative increase.
            return NumericalConvert.ToUInt32( map[ (uint)4251333032u ] );
        }

        /// <summary>
        /// = Keyに紐づく初期ゲージ量をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getInitialTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The initial gauge is a standalone value. Nothing here keeps it at or below the
            // carried amount from getMaxTension.
            return NumericalConvert.ToUInt32( map[ (uint)3268016522u ] );
        }

        /// <summary>
        /// = Keyに紐づくHIGHの for great 判定ゲージ以上をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getGreatTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The great threshold is read alone. Its ordering against the high, middle and low
            // thresholds comes only from the table data.
            return NumericalConvert.ToUInt32( map[ (uint)182399976u ] );
        }

        /// <summary>
        /// = Keyに紐づくHIGHの for good 判定ゲージ以上をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getHighTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The high threshold is converted to uint, like the other thresholds.
            return NumericalConvert.ToUInt32( map[ (uint)1210900675u ] );
        }

        /// <summary>
        /// = Keyに紐づくMIDDLEの for good 判定ゲージ以上をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getMiddleTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The middle threshold is read with its own constant. A missing row gives 0u.
            return NumericalConvert.ToUInt32( map[ (uint)911173999u ] );
        }

        /// <summary>
        /// = Keyに紐づくLOWの for bad 判定ゲージ以上                ～ をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getLowTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The low threshold is the last of the four gauge thresholds, each stored as a
            // separate field.
            return NumericalConvert.ToUInt32( map[ (uint)3529245951u ] );
        }

        /// <summary>
        /// = Keyに紐づくゲージ0時にゲーム失敗扱いにする期間をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public uint getKnockOutTension( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return 0u;
            }

            // The knock-out duration is returned as a raw uint. Its unit is not set by this code.
            return NumericalConvert.ToUInt32( map[ (uint)725123562u ] );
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

            // The id by hash uses the same constant as getId(string).
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づく進行ステップ値をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getStep( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The step by hash uses the constant shared with getStep(string).
            return NumericalConvert.ToUInt32( map[ (uint)1136262716u ] );
        }

        /// <summary>
        /// = Keyに紐づくdifficultLabelをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<string> getDifficultLabel( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                // An unknown hash also yields null for the array fields.
                return( null );
            }

            // The difficulty labels by hash are wrapped anew on every call, as in the string
            // overload.
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ (uint)3421491272u ] );
        }

        /// <summary>
        /// = Keyに紐づくscoreScalesをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<float> getScoreScales( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The score scales by hash mirror their string counterpart.
            return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)map[ (uint)3320834869u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ザコ出現ウェーブをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<uint> getAddZakoLvs( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The zako levels by hash use the same constant as getAddZakoLvs(string).
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2294429836u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ザコ出現ラウンドをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<uint> getAddZakoRounds( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The zako rounds by hash mirror their string counterpart.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2382923218u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ボスWave出現ウェーブをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<uint> getAddBossLvs( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The boss levels by hash use the constant shared with their string twin.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2896609073u ] );
        }

        /// <summary>
        /// = Keyに紐づく追加ボスWave出現ラウンドをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<uint> getAddBossRounds( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The boss rounds by hash mirror their string counterpart.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2106803064u ] );
        }

        /// <summary>
        /// = Keyに紐づくmapBGsをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<string> getMapBGs( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The backgrounds by hash use the same constant as getMapBGs(string).
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ (uint)3488605100u ] );
        }

        /// <summary>
        /// = Keyに紐づくaddStgLvをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<uint> getAddStgLv( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The addStgLv list by hash mirrors its string counterpart.
            return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)map[ (uint)2787365251u ] );
        }

        /// <summary>
        /// = Keyに紐づくmapInfoをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public ParameterTable.IArray<string> getMapInfo( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return( null );
            }

            // The map info by hash uses the constant shared with getMapInfo(string).
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)map[ (uint)126390046u ] );
        }

        /// <summary>
        /// = Keyに紐づく持参ゲージ量をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getMaxTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The carried gauge by hash mirrors getMaxTension(string).
            return NumericalConvert.ToUInt32( map[ (uint)746366719u ] );
        }

        /// <summary>
        /// = Keyに紐づくゲージ上昇量をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getIncreaseTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The gauge increase by hash uses the same constant as its string twin.
            return NumericalConvert.ToUInt32( map[ (uint)1313896521u ] );
        }

        /// <summary>
        /// = Keyに紐づくゲージ減少量をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getDecreaseTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The gauge decrease by hash mirrors its string counterpart.
            return NumericalConvert.ToUInt32( map[ (uint)4251333032u ] );
        }

        /// <summary>
        /// = Keyに紐づく初期ゲージ量をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getInitialTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The initial gauge by hash uses the constant shared with getInitialTension(string).
            return NumericalConvert.ToUInt32( map[ (uint)3268016522u ] );
        }

        /// <summary>
        /// = Keyに紐づくHIGHの for great 判定ゲージ以上をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getGreatTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The great threshold by hash mirrors its string counterpart.
            return NumericalConvert.ToUInt32( map[ (uint)182399976u ] );
        }

        /// <summary>
        /// = Keyに紐づくHIGHの for good 判定ゲージ以上をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getHighTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The high threshold by hash uses the same constant as getHighTension(string).
            return NumericalConvert.ToUInt32( map[ (uint)1210900675u ] );
        }

        /// <summary>
        /// = Keyに紐づくMIDDLEの for good 判定ゲージ以上をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getMiddleTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The middle threshold by hash mirrors its string counterpart.
            return NumericalConvert.ToUInt32( map[ (uint)911173999u ] );
        }

        /// <summary>
        /// = Keyに紐づくLOWの for bad 判定ゲージ以上                ～ をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getLowTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The low threshold by hash uses the constant shared with its string twin.
            return NumericalConvert.ToUInt32( map[ (uint)3529245951u ] );
        }

        /// <summary>
        /// = Keyに紐づくゲージ0時にゲーム失敗扱いにする期間をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public uint getKnockOutTension( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return 0u;
            }

            // The knock-out duration by hash mirrors getKnockOutTension(string) and closes the
            // uint set.
            return NumericalConvert.ToUInt32( map[ (uint)725123562u ] );
        }
    }
}
