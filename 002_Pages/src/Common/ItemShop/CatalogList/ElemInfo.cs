/*
 * Represents one exchange row. Each row holds the server's exchange detail and its catalog name
 * and description, which are looked up once at construction. Read-only checks on resources, locks,
 * stock and ownership decide whether the row is masked.
 */
using WebApi.Decoder;

namespace Common.ItemShop.CatalogList
{
  /// <summary>交換所の一行: 交換品 (data) と、交換できない理由.</summary>
  public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
  {
    /// <summary>
    /// The id of the exchange group this row belongs to, passed in by the list that builds the row.
    /// </summary>
    public readonly uint groupId ;
    public readonly CommonItemExchangeDetailType data ;
    public readonly string name ;
    public readonly string desc ;

    public ElemInfo( uint groupId, CommonItemExchangeDetailType data )
    {
      this.groupId = groupId ;
      this.data    = data ;
      // data must be assigned before this line because CatId reads it, and the looked-up name and
      // desc are fixed here for the row's lifetime.
      var line = Singleton<CatalogTableAccessor>.Instance.get( CatId ) ;
      name = Configs.getMessageStr( line.getName() ) ;
      desc = Configs.getMessageStr( line.getDesc() ) ;
    }

    public override uint CatId { get { return StrId.cnv( data.CatalogId ) ; } }

    /// <summary>
    /// Enough when the owned count of the material resource is at least the cost; for example, a
    /// cost of 5 with 5 owned is enough.
    /// </summary>
    public bool IsResEnough { get { return data.CostAmount <= UserStatus.Instance.getResourceCount( StrId.cnv( data.MaterialId ) ) ; } }
    // 期間ごとに回数がリセットされる交換品.
    public bool IsLimitType { get { return data.LimitType != 0 ; } }
    /// <summary>
    /// Only an exact zero counts as sold out.
    /// </summary>
    public bool IsSoldOut   { get { return data.RemainCount == 0 ; } }

    public string LockedMsgId   { get { return data.LockedMsgId ; } }
    /// <summary>
    /// A null or empty message id means the row is not locked.
    /// </summary>
    public bool   IsLocked      { get { return ! string.IsNullOrEmpty( LockedMsgId ) ; } }
    public bool   IsLimited     { get { return data.IsLimited.GetValueOrDefault() ; } }
    public string UnownedName   { get { return data.UnownedName ; } }
    public bool   IsUnowned     { get { return ! string.IsNullOrEmpty( UnownedName ) ; } }
    public bool   IsAlreadyGot  { get { return data.IsAlreadyGot.GetValueOrDefault() ; } }

    // 交換できない行は覆いをかける (理由の文字は Elem が一つ出す).
    public bool IsVisibleMask { get { return IsLocked || IsLimited || IsSoldOut || IsUnowned || IsAlreadyGot ; } }
  }
}
