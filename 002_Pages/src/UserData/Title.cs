namespace UserData
{

using WebApi;


/// <summary>
/// 称号情報ホルダー。
/// </summary>
public class Title
{
    /// <summary>
    /// ID
    /// </summary>
    public readonly uint id;

    /// <summary>
    /// 称号獲得日時
    /// </summary>
    public readonly long gottenTime;

    /// <summary>
    /// コンストラクター。
    /// </summary>
    public Title(WebApi.Decoder.CommonTitleType info)
    {
        // The title id arrives as a string and is converted to the numeric form used elsewhere;
        // info must not be null.
        id         = StrId.cnv( info.TitleId );
        gottenTime = info.CreatedAt;
    }

    /// <summary>
    /// コンストラクター。
    /// </summary>
    public Title(uint id , long gottenTime)
    {
        // Builds a title from values already held on the client, with no server data needed.
        this.id         = id;
        this.gottenTime = gottenTime;
    }
}

}
