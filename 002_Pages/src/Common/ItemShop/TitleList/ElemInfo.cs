/*
 * Wraps one exchange group for the title list; its banner sprite name comes from the group table,
 * keyed by the converted group id.
 */
using WebApi.Decoder;

namespace Common.ItemShop.TitleList
{
  /// <summary>交換所一つ: 一覧の帯 (ListBanner) で出す.</summary>
  public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
  {
    public readonly CommonItemExchangeGroupType data ;

    public ElemInfo( CommonItemExchangeGroupType data )
    {
      this.data = data ;
    }

    /// <summary>
    /// Looked up on each read rather than stored.
    /// </summary>
    public override string SpriteName { get { return Singleton<Item_Exchange_GroupTableAccessor>.Instance.getListBanner( StrId.cnv( data.GroupId ) ) ; } }
  }
}
