/*
 * Immutable bundle of the element prefab, default scale and three LC values, handed to a scroll
 * holder's setup. For example, FoldersHolder passes 1, 0 and 999 as defaultLC, maxLC and minLC.
 */
using Common.PageLayout.BaseHolders;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using InputSystem;

namespace Common.CatalogHolder {
public class HolderBodyInfo<ElemInfoImpl, ElemImpl>
  where ElemInfoImpl : ElemInfoBase
  where ElemImpl : ElemBase<ElemInfoImpl, ElemImpl> {
  public readonly ElemImpl elemPrefab;
  public readonly float    defaultScale;
  public readonly int      defaultLC;
  public readonly int      maxLC;
  public readonly int      minLC;
  public HolderBodyInfo(ElemImpl elemPrefab, float defaultScale, int defaultLC, int maxLC, int minLC) {
    this.elemPrefab   = elemPrefab;
    this.defaultScale = defaultScale;
    this.defaultLC    = defaultLC;
    this.maxLC        = maxLC;
    this.minLC        = minLC;
  }
}
}
