/*
 * Builds the list of exchange groups in the given order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebApi.Decoder;

namespace Common.ItemShop.TitleList
{
  /// <summary>交換所の一覧. 押した交換所を onSelect に渡す.</summary>
  [AddComponentMenu( "Common/ItemShop/TitleList/Root" )]
  public sealed class Root : RootBase
  {
    [SerializeField] ScrollHolder holder_ ;

    public static Root show( Root prefab, RectTransform parent, TexClusterForImage.ManagerRoot texMngr,
                             IList<CommonItemExchangeGroupType> dataList, bool isBack,
                             Action<CommonItemExchangeGroupType> onSelect )
    {
      var ret = create( prefab, parent, isBack ) ;
      // The wrapper unpacks info.data, so the callback receives the server's group object rather
      // than the row.
      ret.holder_.setup( texMngr, info => onSelect( info.data ) ) ;
      foreach( var data in dataList )
      {
        // Each group gets one row, in the order of dataList.
        ret.holder_.pushBack( new ElemInfo( data ) ) ;
      }
      return ret ;
    }
  }
}
