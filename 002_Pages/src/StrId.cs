using System.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;
using PMath;

/// <summary>
/// IDの文字我欄を解決
/// </summary>
public static class StrId
{
    /// <summary>
    /// Noneを表す文字列のcrc32ハッシュ値
    /// </summary>
    private static uint hashOfNone_g = CRC32.compute( "none", uint.MaxValue );

    /// <summary>
    /// 文字列からcrch32 ハッシュ値に変換
    /// </summary>
    /// <param name="str">変換対象文字列</param>
    /// <returns>crc32ハッシュ値</returns>
    public static uint cnv( this string str )
    {
        // Null, empty and "none" all map to 0, so the three cannot be told apart after conversion.
        if( str == null )
        {
            return 0;
        }
        else if( str == string.Empty )
        {
            return 0;
        }
        else if( str == "none" )
        {
            // Decoder側ではNoneかemptyか判別できない為0を返す
            return 0;
        }
        
        // Seeded with uint.MaxValue, the same seed used for hashOfNone_g, so cnv(uint) recognises
        // the "none" hash.
        return CRC32.compute(str, uint.MaxValue);
    }

    /// <summary>
    /// 文字列リストからcrc32ハッシュ値リストに変換
    /// </summary>
    /// <param name="strList"></param>
    /// <returns></returns>
    public static uint[] cnv( this IEnumerable<string> strList )
    {
        // A null list gives null, not an empty array.
        return strList?.Select(cnv)?.ToArray();
    }

    /// <summary>
    /// 値が予約されているハッシュ値かどうかでFu互換ハッシュ値に変換
    /// </summary>
    /// <param name="hashWithNone">"none"のhash値ならば0に変換。それ以外は値をそのまま返す</param>
    /// <returns>Fu対応hash値</returns>
    public static uint cnv( uint hashWithNone )
    {
        // Maps a hash computed from "none" to 0, matching what cnv(string) returns for "none".
        if(hashWithNone == hashOfNone_g)
        {
            return 0;
        }
        return hashWithNone;
    }

    /// <summary>
    /// 値のリストが予約されているハッシュ値だった場合にFu互換ハッシュ値に変換
    /// </summary>
    /// <param name="hashWithNone">"none" のhash値ならば0に変換。それ以外は値をそのまま返す</param>
    /// <returns>Fu対応hash値</returns>
    public static uint[] cnv( IEnumerable<uint> hashWithNoneList )
    {
        // A null list gives null, not an empty array.
        return hashWithNoneList?.Select(cnv)?.ToArray();
    }
}
