using UI;
using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>
/// The panel a catalog row (ElemDtl) shows in detail mode; the row moves its artwork under IconRoot.
/// The kinds below fill it for a character, a weapon, an equipment or any other item.
/// </summary>
public abstract class EDtlRootBase : MonoBehaviourEx {
  [SerializeField]  private   RectTransform iconRoot_ = null;
  [SerializeField]  protected UITextEx      nameLbl_  = null;

  public RectTransform IconRoot { get { return iconRoot_; } }

  protected void setName(uint catId) {
    nameLbl_.text = Configs.getMessageStr(Singleton<CatalogTableAccessor>.Instance.get(catId).getName());
  }
}
}
