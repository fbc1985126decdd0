/*
 * Title-list row; all of its behaviour comes from the shared Elem base.
 */
using UnityEngine;

namespace Common.ItemShop.TitleList
{
  [AddComponentMenu( "Common/ItemShop/TitleList/Elem" )]
  public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
  {
  }
}
