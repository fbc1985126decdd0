using UnityEngine;
using WebApi;

namespace UserData
{
/// <summary>
/// リソースのデータクラス。
/// </summary>
public class Resource
{
    /// <summary>
    /// リソースの種類を列挙する。
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// お金を示す。
        /// </summary>
        Gold = 0,

        /// <summary>
        /// スタミナを示す。
        /// </summary>
        Energy,

        /// <summary>
        /// ゲーム内通貨を示す。
        /// </summary>
        Gem,
    }

    /// <summary>
    /// Initializes a new instance of the UserData.Resource class.
    /// </summary>
    public Resource()
    {}

    /// <summary>
    /// 持っているお金をアクセスする。
    /// </summary>
    public long Gold { get; private set; }

    /// <summary>
    /// 残ってるスタミナをアクセスする。
    /// </summary>
    public long Energy { get; private set; }

    /// <summary>
    /// 残ってるゲーム内通貨をアクセスする。
    /// </summary>
    public long Gem { get; private set; }

    /// <summary>
    /// お金の上限をアクセスする。
    /// </summary>
    public long GoldMax { get; private set; }

    /// <summary>
    /// スタミナの上限をアクセスする。
    /// </summary>
    public long EnergyMax { get; private set; }

    /// <summary>
    /// ガチャポイント
    /// </summary>
    public int GachaPt { get; private set; }

    /// <summary>
    /// リソース情報を更新する。
    /// </summary>
    /// <param name="resource">リソース。</param>
    /// <param name="maxResource">リソース上限。</param>
    public void update( WebApi.Decoder.CommonResourceType resource ,
                        WebApi.Decoder.CommonMaxResourceType maxResource )
    {
        // 所持分の更新。
        if( resource != null )
        {
            // A null resource leaves all four held values untouched, so callers may pass only the
            // caps.
            Gold   = resource.Gold;
            Energy = resource.Energy;
			Gem	   = resource.Gem;
            // GachaPoint is cast down to int; a server value beyond int range would wrap rather
            // than fail.
            GachaPt = (int)resource.GachaPoint;
        }

        // 上限の更新。
        if( maxResource!=null )
        {
            // The caps update independently of the held values; a null maxResource keeps the
            // previous caps, and no clamping of Gold or Energy to them happens here.
            GoldMax   = maxResource.Gold;
            EnergyMax = maxResource.Energy;
        }
    }

    /// <summary>
    /// 課金アイテム購入後の所持GEMを更新する
    /// 0以下の値では更新しない
    /// </summary>
    /// <param name="nowGem">課金アイテム購入後の所持GEM</param>
    public void updateFromPurchase(long nowGem)
    {
        // Zero or negative totals are ignored, so a failed or empty purchase response never wipes
        // the held Gem count.
        if (nowGem > 0)
        {
            Gem = nowGem;
        }
    }

    /// <summary>
    /// リソース情報を更新する。
    /// </summary>
    /// <param name="gold">所持金。</param>
    /// <param name="energy">所持スタミナ。</param>
	/// <param name="gem">所持ゲム。</param>
    /// <param name="goldMax">所持金の上限。</param>
    /// <param name="energyMax">スタミナの上限。</param>
    public void update( long? gold      = null ,
                        long? energy    = null ,
						long? gem       = null ,
                        long? goldMax   = null ,
                        long? energyMax = null ,
                        int? gachaPt    = null )
    {
        // 所持分の更新。
        if( gold!=null )
        {
            // Each argument is applied only when given, so a call such as update(gem: 50) changes
            // Gem alone and leaves every other field as it was.
            Gold   = gold.Value;
        }

        if( energy!=null )
        {
            Energy = energy.Value;
        }

		// 所持分の更新。
		if( gem!=null )
		{
			Gem	= gem.Value;
		}

        // 上限の更新。
        if( goldMax!=null )
        {
            GoldMax   = goldMax.Value;
        }

        if( energyMax!=null )
        {
            EnergyMax = energyMax.Value;
        }

        // GachaPt has no cap field here, and the value is stored as given.
        if (gachaPt != null)
        {
            GachaPt = gachaPt.Value;
        }
    }
}

} // namespace UserData
