/*
 * Shows one exchange group's items as a scrolling list. show wires the row tap and the gem shop
 * button once, and refresh can then rebuild the rows from a newer group.
 */
using System;
using UnityEngine;
using WebApi.Decoder;

namespace Common.ItemShop.CatalogList
{
  /// <summary>一つの交換所 (group) の品目一覧. 行を押すと onSelect、ジェムショップのボタンで onGemShop.</summary>
  [AddComponentMenu( "Common/ItemShop/CatalogList/Root" )]
  public sealed class Root : RootBase
  {
    [SerializeField] ScrollHolder        holder_ ;
    [SerializeField] global::UI.UIButtonEx gemShopBtn_ ;

    /// <summary>
    /// The group currently shown; refresh replaces it.
    /// </summary>
    CommonItemExchangeGroupType group_ ;

    public static Root show( Root prefab, RectTransform parent, TexClusterForImage.ManagerRoot texMngr,
                             CommonItemExchangeGroupType group, bool isBack,
                             Action<ElemInfo> onSelect, Action<CommonItemExchangeGroupType> onGemShop )
    {
      var ret = create( prefab, parent, isBack ) ;
      ret.holder_.setup( texMngr, onSelect ) ;
      // The lambda reads group_ when clicked, so after a refresh the button reports the latest
      // group rather than the one first given to show.
      ret.gemShopBtn_.onClick.AddListener( () => onGemShop( ret.group_ ) ) ;
      ret.refresh( group ) ;
      return ret ;
    }

    /// <summary>交換後などに、届いた group の内容で行を並べ直す.</summary>
    public void refresh( CommonItemExchangeGroupType group )
    {
      group_ = group ;
      var groupId = StrId.cnv( group.GroupId ) ;
      // Rows are cleared and rebuilt rather than matched, so every refresh creates new ElemInfo
      // objects that share one group id.
      holder_.removeAll() ;
      foreach( var item in group.Items )
      {
        holder_.pushBack( new ElemInfo( groupId, item ) ) ;
      }
    }
  }
}
