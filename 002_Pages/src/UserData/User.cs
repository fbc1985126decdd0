/*
 * Holds the profile shown for a player. It is filled from one of three sources: a full profile
 * from the web API, a supporter profile, or a player setting packet received over the network.
 * Fields a source does not carry are reset to 0 or null, so no value from an earlier source is
 * left behind. Birthdays are stored as text of the form yyyy-MM-ddT00:00:00+0000 and read back as
 * DateTimeOffset values with the offset set to +8 hours. A separate free gacha birthday is kept in
 * PlayerPrefs rather than in this object.
 */
using System;
using UnityEngine;

using Network = Common.Network;

namespace UserData
{

/// <summary>
/// ユーザー情報。
/// </summary>
public sealed class User
{
    //-------------------------------------------------------------------------
    // クエリ
    public long  UserId   { get ; private set; }
    public long  UserCode { get ; private set; }
    public string Name    { get ; private set; }
    public string Comment { get ; private set; }
    public uint  Title    { get ; private set; }
    public int  Level     { get ; private set; }
    public int  Exp       { get ; private set; }
    public int  MultiLevel   { get ; private set; }
    public int  MultiExp     { get ; private set; }
    public uint LastLoginAt  { get ; private set; }
    public string Birthday   { get ; private set; }
    public string MemberUrl  { get ; private set; }

    //-------------------------------------------------------------------------
    // コンストラクター。
    public User() {}

    //-------------------------------------------------------------------------
    // 更新
    public void updateParams(WebApi.Decoder.CommonProfileType profile)
    {
        if (profile == null) { return ; }

        UserId      = profile.UserId;
        // A missing user code becomes 0.
        UserCode    = profile.UserCode ?? 0;
        Name        = profile.Name;
        Comment     = profile.Comment;
        Title       = StrId.cnv(profile.TitleId);
        Level       = (int)profile.Level;
        Exp         = (int)profile.Exp;
        MultiLevel  = (int)profile.MultiLevel;
        MultiExp    = (int)profile.MultiExp;
        LastLoginAt = (uint)profile.LastLoginAt;
        Birthday    = profile.Birthday;
        MemberUrl   = profile.MemberUrl;
    }

    public void updateParams(WebApi.Decoder.CommonSupporterType.ProfileType profile)
    {
        if (profile == null) { return; }

        UserId      = profile.UserId;
        // The supporter profile carries no code, experience, birthday or member URL, so these are
        // cleared.
        UserCode    = 0;
        Name        = profile.Name;
        Comment     = profile.Comment;
        Title       = StrId.cnv(profile.TitleId);
        Level       = (int)profile.Level;
        Exp         = 0;
        MultiLevel  = (int)profile.MultiLevel;
        MultiExp    = 0;
        LastLoginAt = (uint)profile.LastLoginAt;
        Birthday    = null;
        MemberUrl   = null;
    }

    public void updateParams(Network.PlayerSettingPacket packet)
    {
        if (packet == null) { return ; }

        UserId      = packet.UserId;
        UserCode    = 0;
        Name        = packet.PlayerName;
        // The packet carries no comment, experience, login time, birthday or URL. Title already
        // arrives as an id, so no StrId conversion is done.
        Comment     = null;
        Title       = packet.Title;
        Level       = packet.PlayerLv;
        Exp         = 0;
        MultiLevel  = packet.PlayerMultiLv;
        MultiExp    = 0;
        LastLoginAt = 0;
        Birthday    = null;
        MemberUrl   = null;
    }

    public void setName(string val)
    {
        Name = val;
    }

    public void setComment(string val)
    {
        Comment = val;
    }

    public void setTitle(uint id)
    {
        Title = id;
    }

    /// <summary>
    /// 誕生日を設定
    /// </summary>
    public void setBirthday(int year, int month, int day)
    {
        // Only the local property changes. For example, (1999, 3, 7) is stored as
        // 1999-03-07T00:00:00+0000.
        Birthday = convDateTimeFormat(year, month, day);
    }

    /// <summary>
    /// 誕生日を取得
    /// </summary>
    /// <returns>設定されている誕生日。設定されていないならnull。</returns>
    public DateTimeOffset? getBirthday()
    {
        if (Birthday == null) {
            return null;
        }

        // The stored text is parsed with the fixed pattern used in convStr2DateTime.
        return convStr2DateTime(Birthday);
    }

    /// <summary>
    /// 無料ガチャ用のキャラクターの誕生日を設定
    /// </summary>
    public void setFreeBirthday(int year, int month, int day)
    {
        PlayerPrefs.SetString(FREE_BIRTHDAY_KEY, convDateTimeFormat(year, month, day));
    }

    /// <summary>
    /// 無料ガチャ用のキャラクターの誕生日を取得
    /// </summary>
    /// <returns>無料ガチャ用キャラクターの誕生日。設定されていないならデフォルト値。</returns>
    public DateTimeOffset getFreeBirthday()
    {
        // Passing null as the default means a missing key yields null or empty, which the check
        // below handles.
        string birthday = PlayerPrefs.GetString(FREE_BIRTHDAY_KEY, null);
        if (string.IsNullOrEmpty(birthday)) {
            var tempDate = DateTime.Parse(DefinesTableAccessor.Instance.cfgDefaultBirthday);
            string tempStr = convDateTimeFormat(tempDate.Year, tempDate.Month, tempDate.Day);
            // The default is written back, so later calls read the same stored value.
            PlayerPrefs.SetString(FREE_BIRTHDAY_KEY, tempStr);
            birthday = tempStr;
        }

        DateTimeOffset birthday1;
        try {
            birthday1 = convStr2DateTime(birthday);
        } catch (Exception) {
            // If the stored text does not parse, the default date is used at midnight with a +8
            // hour offset. The stored text is left unchanged.
            DateTime tempDate = DateTime.Parse(DefinesTableAccessor.Instance.cfgDefaultBirthday);
            birthday1 = new DateTimeOffset(tempDate.Year, tempDate.Month, tempDate.Day, 0, 0, 0, TimeSpan.FromHours(8));
        }
        
        // Rebuilds the value from the same fields with a +8 hour offset, so the result carries
        // that offset on both paths.
        return new DateTimeOffset(birthday1.Year, birthday1.Month, birthday1.Day,
                                   birthday1.Hour, birthday1.Minute, birthday1.Second,
                                   TimeSpan.FromHours(8));
    }

    /// <summary>
    /// 誕生日イベントガチャで使うキー
    /// </summary>
    private const string FREE_BIRTHDAY_KEY = "USER_FREE_BIRTHDAY";

    /// <summary>
    /// 日付を決められた形式の文字列に変換。
    /// </summary>
    private string convDateTimeFormat(int year, int month, int day)
    {
        // Years are zero padded to four digits, and months and days to two. The time part is
        // always midnight with a zero offset.
        return string.Format("{0}-{1}-{2}T{3}",
                    year.ToString("0000"), month.ToString("00"), day.ToString("00"),
                    "00:00:00+0000");
    }

    /// <summary>
    /// string型の日付をDateTimeOffset型に変換。
    /// </summary>
    private DateTimeOffset convStr2DateTime(string date)
    {
        var p = DateTimeOffset.ParseExact(date, "yyyy-MM-ddTHH:mm:sszzz", null);
        // The parsed date and time fields are kept, and only the offset is replaced by +8 hours.
        // The clock time is not converted, so a parsed 00:00 stays 00:00 under the new offset.
        return new DateTimeOffset(p.Year, p.Month, p.Day, p.Hour, p.Minute, p.Second, TimeSpan.FromHours(8));
    }
}

} // namespace UserData
