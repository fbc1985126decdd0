/*
 * Looks up rows of a live camera table by key and returns one of their string fields: an id or one
 * of twenty-three numbered camera slots. The constructor registers the table through reset under
 * its name plus ".json". Each getter fetches the row with the inherited get, by string key or uint
 * hash, and reads one field by its own literal uint constant. Every field here is a string, so a
 * missing row always falls back to string.Empty. No method reaches a slot by index, so adding a
 * slot means adding a string getter and a uint getter that share one new constant.
 */
using PMath;

namespace MsgPackTable
{
    /// <summary>
    /// = LivecameraTable参照accessor基底クラス.
    /// </summary>
    public class LivecameraTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tableName">テーブル名.</param>
        /// <param name="isResources">Resources フォルダをルートとして扱うか.</param>
        public LivecameraTableAccessorBase(string tableName, bool isResources = false)
        {
            // A table name such as "Foo" becomes the file "Foo.json", and the bare name and
            // isResources are forwarded unchanged.
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getId( string key )
        {
            // The row is fetched again on every call, so reading all twenty-three slots for one
            // key performs twenty-three separate row lookups.
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                // A missing row gives string.Empty rather than null, so callers need no null check
                // but also cannot tell a missing key from an empty field.
                return string.Empty;
            }

            // This is the id constant every accessor in this namespace uses. The string cast
            // throws InvalidCastException if the stored value has another type.
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera1をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera1( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 1 has its own field constant. getLiveCamera1(uint) reads the same one, so the
            // two must be kept identical.
            return (string)map[ (uint)2790616861u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera2をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera2( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 2 constant has no arithmetic link to slot 1's, so it must be copied exactly
            // rather than derived.
            return (string)map[ (uint)1063009959u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera3をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera3( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // This is a plain reference cast, so a stored null comes back as null. Only a missing
            // row produces string.Empty.
            return (string)map[ (uint)1213926961u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera4をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera4( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 4 getter follows the same row-then-field pattern. The constant here is the
            // only thing that differs from the neighbouring slot getters.
            return (string)map[ (uint)3594492818u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera5をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera5( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 5 constant is also used by getLiveCamera5(uint).
            return (string)map[ (uint)2704845572u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera6をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera6( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 6 is read as a string like every other slot. A numeric value stored here would
            // throw at this cast rather than be converted.
            return (string)map[ (uint)942799550u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera7をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera7( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 7 constant is shared with the uint overload further down.
            return (string)map[ (uint)1328990760u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera8をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera8( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 8 constant is used in exactly two places, here and in getLiveCamera8(uint).
            return (string)map[ (uint)3750352825u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera9をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera9( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 9 falls back to string.Empty on a missing row, like all other slots.
            return (string)map[ (uint)2827937583u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera10をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera10( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 10 is the first two-digit slot. Its method name and constant are independent
            // literals, not built from the number.
            return (string)map[ (uint)2541479575u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera11をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera11( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 11 constant is duplicated in the hash-based getter below.
            return (string)map[ (uint)3766277633u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera12をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera12( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 12 repeats the lookup and cast pattern, with its own constant.
            return (string)map[ (uint)2037745595u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera13をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera13( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 13 uses the smallest constant in this file, but the constants carry no
            // ordering, so nothing depends on their size.
            return (string)map[ (uint)242399021u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera14をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera14( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 14 constant must match getLiveCamera14(uint).
            return (string)map[ (uint)2417369742u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera15をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera15( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 15 throws on a non-string field, just as the other slots do.
            return (string)map[ (uint)3876655640u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera16をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera16( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 16 constant is shared with its uint twin.
            return (string)map[ (uint)2115519394u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera17をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera17( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 17 gives string.Empty when the key has no row.
            return (string)map[ (uint)153056052u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera18をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera18( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 18 constant is kept in step with the uint overload.
            return (string)map[ (uint)2577428133u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera19をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera19( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 19 uses the largest constant in this file, which again has no bearing on
            // ordering.
            return (string)map[ (uint)4003946035u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera20をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera20( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 20 constant is duplicated in getLiveCamera20(uint).
            return (string)map[ (uint)3159799124u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera21をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera21( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 21 follows the same pattern as the other slots.
            return (string)map[ (uint)3411117506u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera22をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera22( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // The slot 22 constant must match its uint overload.
            return (string)map[ (uint)1381553272u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera23をゲットする.
        /// </summary>
        /// <param name="key">ルックアップに使用するKeyの値.</param>
        public string getLiveCamera23( string key )
        {
            ParameterTable.Map map = get( key );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 23 is the last slot. A twenty-fourth slot would need a new constant and two new
            // methods.
            return (string)map[ (uint)627041518u ];
        }

        /// <summary>
        /// = Keyに紐づくidをゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getId( uint keyHash )
        {
            // The hash-based getters mirror the string-based ones field for field, differing only
            // in passing keyHash to get.
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // This is the same id constant as getId(string), so a key and its hash resolve to the
            // same field.
            return (string)map[ (uint)3208210256u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera1をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera1( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                // An unknown hash also yields string.Empty, so callers of both overloads share one
                // fallback.
                return string.Empty;
            }

            // Slot 1 by hash uses the same constant as the string overload.
            return (string)map[ (uint)2790616861u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera2をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera2( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 2 by hash uses the constant shared with getLiveCamera2(string).
            return (string)map[ (uint)1063009959u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera3をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera3( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 3 by hash mirrors its string counterpart.
            return (string)map[ (uint)1213926961u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera4をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera4( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 4 by hash uses the same constant as getLiveCamera4(string).
            return (string)map[ (uint)3594492818u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera5をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera5( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 5 by hash mirrors its string counterpart.
            return (string)map[ (uint)2704845572u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera6をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera6( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 6 by hash uses the constant shared with the string overload.
            return (string)map[ (uint)942799550u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera7をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera7( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 7 by hash mirrors getLiveCamera7(string).
            return (string)map[ (uint)1328990760u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera8をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera8( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 8 by hash uses the same constant as its string twin.
            return (string)map[ (uint)3750352825u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera9をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera9( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 9 by hash mirrors its string counterpart.
            return (string)map[ (uint)2827937583u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera10をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera10( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 10 by hash uses the constant shared with getLiveCamera10(string).
            return (string)map[ (uint)2541479575u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera11をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera11( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 11 by hash mirrors its string counterpart.
            return (string)map[ (uint)3766277633u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera12をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera12( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 12 by hash uses the same constant as the string overload.
            return (string)map[ (uint)2037745595u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera13をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera13( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 13 by hash mirrors getLiveCamera13(string).
            return (string)map[ (uint)242399021u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera14をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera14( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 14 by hash uses the constant shared with its string twin.
            return (string)map[ (uint)2417369742u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera15をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera15( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 15 by hash mirrors its string counterpart.
            return (string)map[ (uint)3876655640u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera16をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera16( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 16 by hash uses the same constant as getLiveCamera16(string).
            return (string)map[ (uint)2115519394u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera17をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera17( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 17 by hash mirrors its string counterpart.
            return (string)map[ (uint)153056052u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera18をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera18( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 18 by hash uses the constant shared with the string overload.
            return (string)map[ (uint)2577428133u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera19をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera19( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 19 by hash mirrors getLiveCamera19(string).
            return (string)map[ (uint)4003946035u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera20をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera20( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 20 by hash uses the same constant as its string twin.
            return (string)map[ (uint)3159799124u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera21をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera21( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 21 by hash mirrors its string counterpart.
            return (string)map[ (uint)3411117506u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera22をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera22( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 22 by hash uses the constant shared with getLiveCamera22(string).
            return (string)map[ (uint)1381553272u ];
        }

        /// <summary>
        /// = Keyに紐づくliveCamera23をゲットする.
        /// </summary>
        /// <param name="keyHash">ルックアップに使用するKeyの値を計算して得られたハッシュ値.</param>
        public string getLiveCamera23( uint keyHash )
        {
            ParameterTable.Map map = get( keyHash );
            if( map == null )
            {
                return string.Empty;
            }

            // Slot 23 by hash closes the uint set, which holds one getter per string getter above.
            return (string)map[ (uint)627041518u ];
        }
    }
}
