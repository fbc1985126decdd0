/*
 * List cell and item type for actress entries. createForActress looks up sort priority, mini icon
 * and name for an id, and the cell shows that name through the message table, along with the
 * in-party label from the shared base.
 */
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Common.CatalogHolder {
[AddComponentMenu("Common/CatalogHolder/ElemSmpl")]
public class ElemFld : ElemBase<ElemInfoFld, ElemFld> {
  [SerializeField]  private GameObject newMark_;
  [SerializeField]  private GameObject InPartyLbl_;
  [SerializeField]  private UITextEx   nameLbl_;

  public uint InfoId {
    get { return elemInfo_.id; }
  }

  ////////////////////////////////////////
  public override void reset(HolderBaseT<ElemInfoFld> parent, ElemInfoFld elemInfo) {
    base.reset(parent, elemInfo);
    // The stored name is treated as a message key and resolved on each reset.
    nameLbl_.text = Configs.getMessageStr(elemInfo.name);

    if( InPartyLbl_ != null ) {
      InPartyLbl_.SetActive(elemInfo.IsInParty);
    }
  }

  ////////////////////////////////////////
  public override void firstInitialize(SlidableDirectionType slidableDirection, ManagerRoot texClusterManager) {
    base.firstInitialize(slidableDirection, texClusterManager);

    if( InPartyLbl_ != null ) {
      InPartyLbl_.transform.SetAsLastSibling();
    }
  }
}

public class ElemInfoFld : ElemInfoBase {
  private string                spriteName_;
  /// <summary>
  /// The icon name serves as both sprite name and asset bundle name.
  /// </summary>
  public override string SpriteName { get { return spriteName_; } }
  public override string SpriteABName { get { return spriteName_; } }

  /// <summary>
  /// Always 0, so these entries have no catalog id to key new marks on.
  /// </summary>
  public override uint CatId { get { return 0; } }

  ////////////////////////////////
  public static ElemInfoFld createForActress(uint id) {
    var accessor = Singleton<ActressTableAccessor>.Instance;
    return new ElemInfoFld(
        id,
        id != 0 ? accessor.getSortPriority(id) : 0.0f,
        id != 0 ? accessor.getMiniIcon(id) : null,
        id != 0 ? accessor.getName(id)     : null,
        CatalogTableAccessor.Category.Character);
  }
  ////////////////////////////////
  protected ElemInfoFld(
      uint id, float sortPriority,
      string iconName, string name, CatalogTableAccessor.Category category) : base(id, sortPriority, name, category) {
    spriteName_ = iconName;
  }
}
}
