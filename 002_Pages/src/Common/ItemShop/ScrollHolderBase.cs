/*
 * Gives every exchange list one shared scroll setup; subclasses supply only the element type and
 * the prefab.
 */
using System;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Common.ItemShop
{
  /// <summary>交換所の一覧の並び (縦に一列).</summary>
  public abstract class ScrollHolderBase<T> : Common.PageLayout.BaseHolders.ScrollHolderSingle<T> where T : Common.PageLayout.BaseHolders.ElemInfo
  {
    [SerializeField] private Common.PageLayout.BaseHolders.Elem<T> elementPrefab_ = null;

    public void setup( TexClusterForImage.ManagerRoot texManager, Action<T> onTapped )
    {
      // The list scrolls vertically with a top pivot and NoChange holding, and onTapped receives
      // the tapped row's info.
      setupCore( texManager, elementPrefab_, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.TopXTopY, 1f, -1f, 1f, 1f, 1f, HoldingModeType.NoChange, SlidableDirectionType.BothUpDown, null, null, onTapped );
    }
  }
}
