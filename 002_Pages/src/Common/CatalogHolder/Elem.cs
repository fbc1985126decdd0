using Sub.UI.FastScrollHolder;
using UI;
using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>
/// A row of ScrollHolder_Old: the catalog icon, and in detail mode (fewer, narrower lines) its name too.
/// The holder's ElemAttachment, when it has one, is copied onto the row at its first reset and follows it.
/// </summary>
[AddComponentMenu("Common/CatalogHolder/Elem")]
public class Elem : ElemBase<ElemInfo, Elem> {
  [SerializeField]  private GameObject detailRoot_ = null;
  [SerializeField]  private UITextEx   nameLbl_    = null;

  private ElemAttachment             attachment_;
  private ScrollHolder_Old.ShowMode? showMode_;

  public uint InfoId { get { return elemInfo_.id; } }
  public long UniId  { get { return elemInfo_.UniId; } }

  public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo) {
    base.reset(parent, elemInfo);
    var holder = (ScrollHolder_Old)parent;
    catalogIcon_.isValid = elemInfo.IsValidIcon;
    nameLbl_.text = Configs.getMessageStr(elemInfo.name);

    if( attachment_ == null && holder.ElemAttachment != null ) {
      attachment_ = Instantiate(holder.ElemAttachment, rectTransform, false);
    }
    if( attachment_ != null )  attachment_.reset(this, elemInfo);
    refreshShowMode(true, holder.CurShowMode);
  }

  public override void update(float dt) {
    base.update(dt);
    if( attachment_ != null )  attachment_.update(dt, ((ScrollHolder_Old)Parent).CurShowMode);
  }

  /// <summary>Without force, a mode the row already shows changes nothing.</summary>
  public void refreshShowMode(bool force, ScrollHolder_Old.ShowMode showMode) {
    if( !force && showMode_ == showMode )  return;

    showMode_ = showMode;
    detailRoot_.SetActive(showMode == ScrollHolder_Old.ShowMode.Detail);
    if( attachment_ != null )  attachment_.refreshShowMode(showMode);
  }
}
}
