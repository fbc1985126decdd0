/*
 * Common fields of every catalog item, filled either from a catalog table line or from explicit
 * values. IsInParty starts false and only subclasses set it, while IsValidIcon defaults to true
 * and can be overridden per item type.
 */
using TexClusterForImage;
using Common.PageLayout.BaseHolders;
using UnityEngine;
using UnityEngine.UI;

using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;

namespace Common.CatalogHolder {
//##################################################
public abstract class ElemInfoBase : Common.PageLayout.BaseHolders.ElemInfo   {
  public readonly uint             id;
  /// <summary>
  /// Stored as double, while the explicit-value constructor takes a float.
  /// </summary>
  public readonly double           sortPriority;
  public readonly string           name;
  public readonly CatalogTableAccessor.Category category;

  //##############################
  protected ElemInfoBase(CatalogTableAccessor.Line catLine) {
    id           = catLine.id;
    sortPriority = catLine.sortPriority;
    name         = catLine.getName();
    category     = catLine.category;
  }
  protected ElemInfoBase(uint id, float sortPriority, string name, CatalogTableAccessor.Category category) {
    this.id           = id;
    this.sortPriority = sortPriority;
    this.name         = name;
    this.category     = category;
  }

  //##############################
  public bool IsInParty   { get; protected set; }
  public virtual bool IsValidIcon { get {return true;} }
}
}
