/*
 * Holds the data for one inbox entry in the scrolling list and builds its display name once, in
 * the constructor, from the catalog and message tables. The name is stored in a readonly field, so
 * later table changes do not reach an existing entry. CatId hands the catalog id to the base
 * holder.
 */
using Common.PageLayout.BaseHolders;
using UnityEngine;
using UnityEngine.UI;



namespace Common.InboxWin.Holder
{
  public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
  {
    public readonly long           uniId    ;
    public readonly uint           cId      ;
    public readonly long           amount   ;
    public readonly string         name     ;
    public readonly string         desc     ;
    public readonly long?          expireAt ;
    


    public ElemInfo( long uniId, uint cId, long amount, string desc, long? expireAt )
    {
      this.uniId    = uniId ;
      this.cId      = cId ;
      this.amount   = amount ;
      this.name     = calcName( cId, amount ) ;
      this.desc     = desc ;
      this.expireAt = expireAt ;
    }
    

    public override uint CatId { get { return this.cId ; } }


    /// <summary>
    /// Resources always use the resource format with the amount. Other items show the bare message
    /// name only when amount is exactly 1; any other amount, including 0 or negative, goes through
    /// the with-amount format. For example, a non-resource with amount 3 is formatted with its name
    /// and 3.
    /// </summary>
    public static string calcName( uint cId, long amount )
    {
      var accessor_M = Singleton<MessageTableAccessor>.Instance ;
      var accessor_C = Singleton<CatalogTableAccessor >.Instance ;
      var line       = accessor_C.get( cId ) ;
      
      if( line.category == CatalogTableAccessor.Category.Resource )
        return string.Format
               ( accessor_M.getMessage( "INBOX_MSG_NAME_OF_RESOURCE" ),
                 accessor_M.getMessage( line.getName() ), 
                 amount 
               ) ;
      
      if( amount == 1 )
      {
        return accessor_M.getMessage( line.getName() ) ;
      }
      else
      {
        return string.Format
               ( accessor_M.getMessage( "INBOX_MSG_NAME_WITH_AMOUNT" ),
                 accessor_M.getMessage( line.getName() ),
                 amount 
               ) ;
      }
    }
  }
}
