using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>
/// Marks a page lays over each row of a catalog list (ScrollHolder_Old): the row makes its own copy of
/// the holder's attachment and calls it on reset, on every update and when the show mode changes.
/// </summary>
[AddComponentMenu("Common/CatalogHolder/ElemAttachment")]
public class ElemAttachment : MonoBehaviourEx {
  protected Elem     parent_;
  protected ElemInfo info_;

  public virtual void reset(Elem parent, ElemInfo info) {
    parent_ = parent;
    info_   = info;
  }

  public virtual void update(float dt, ScrollHolder_Old.ShowMode showMode) {
  }

  public virtual void refreshShowMode(ScrollHolder_Old.ShowMode showMode) {
  }
}
}
