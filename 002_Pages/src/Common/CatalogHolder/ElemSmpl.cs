/*
 * Compact catalog cell with the same icon, in-party label, new mark and equipped-character mini
 * icon as the detail cell, but without a detail panel. Its parent must be a ScrollHolderSmpl,
 * since reset, refreshView and setOld cast to it. refreshView only updates the new mark, a tap
 * clears it through setOld, and onFreed releases the mini icon loaded in setVisibleImage.
 */
using System;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;

using InputSystem;

namespace Common.CatalogHolder {
[AddComponentMenu("Common/CatalogHolder/ElemSmpl")]
public class ElemSmpl : ElemBase<ElemInfo, ElemSmpl> {
  [SerializeField]  private GameObject newMark_;
  [SerializeField]  private GameObject InPartyLbl_;

  // アイコン枠下に表示するキャラアイコン
  // ※ 装備のみ表示
  [SerializeField]  private ImageWithTexCluster       equCharaIcon_;

  public uint InfoId {
    get { return elemInfo_.id; }
  }
  public long UniId {
    get { return elemInfo_.UniId; }
  }

  /// <summary>
  /// With EquippedCharaId 0 the mini icon is hidden and cleared. Otherwise the character's mini
  /// icon name is used as sprite and bundle name, and the icon is shown according to the visible
  /// flag.
  /// </summary>
  public override void setVisibleImage(bool visible) {
    base.setVisibleImage(visible);
    if( elemInfo_ == null )   return;

    if( equCharaIcon_ != null ) {
      if( elemInfo_.EquippedCharaId == 0 ) {
        equCharaIcon_.gameObject.SetActive(false);
        setVisibleImageCore(equCharaIcon_, null, null, false);
      } else {
        equCharaIcon_.gameObject.SetActive(true);
        string spriteName = Singleton<Chara_BaseTableAccessor>.Instance.getMiniIcon(elemInfo_.EquippedCharaId);
        setVisibleImageCore(equCharaIcon_, spriteName, spriteName, visible);
      }
    }
  }

  ////////////////////////////////////////
  #region HolderElemの継承
  ////////////////////////////////////////
  public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo) {

    var parent_ = (ScrollHolderSmpl)parent;
    base.reset(parent, elemInfo);
    // Copies the item's icon validity onto the base icon before the in-party label is set.
    catalogIcon_.isValid = elemInfo.IsValidIcon;

    if( InPartyLbl_ != null ) {
      InPartyLbl_.SetActive(elemInfo.IsInParty);
    }
  }

  public override void update(float dt) {
    base.update(dt);
  }

  ////////////////////////////////////////
  public override void firstInitialize(SlidableDirectionType slidableDirection, ManagerRoot texClusterManager) {
    base.firstInitialize(slidableDirection, texClusterManager);

    if( InPartyLbl_ != null ) {
      InPartyLbl_.transform.SetAsLastSibling();
    }
    // Placed last so it draws above the icon, then bound to the texture manager that
    // setVisibleImage loads through.
    if( equCharaIcon_ != null ) {
      equCharaIcon_.rectTransform.SetAsLastSibling();
      equCharaIcon_.setup(texClusterManager);
    }
  }

  public override void refreshView() {
    base.refreshView();

    var parent_ = (ScrollHolderSmpl)Parent;
    var us      = UserStatus.Instance;
    var getNewIsVisible = new Func<bool>(() => {
      // True only for a nonzero id, in a list that shows new marks, whose catalog id is still
      // flagged new.
      return elemInfo_.id != 0 && parent_.ShowNewMark && us.newMarkData.isNew(elemInfo_.CatId);
    });

    newMark_.SetActive(getNewIsVisible());
  }

  ////////////////////////////////////////
  override protected void onTapped(FingerInput.TappedParam param) {
    base.onTapped(param);
    setOld();
  }

  #endregion // HolderElem

  private void setOld() {
    var parent_ = (ScrollHolderSmpl)Parent;
    if( parent_.ShowNewMark && elemInfo_.id != 0 ) {
      // Checks the mark's own active state so a seen item is written only once.
      if( newMark_.activeSelf ) {
        UserStatus.Instance.newMarkData.setOld(elemInfo_.CatId);
        newMark_.SetActive(false);
      }
    }
  }
  #region OverrideMethod
  override protected void onFreed() {
    base.onFreed();
    if( equCharaIcon_ != null ) {
      equCharaIcon_.forceRelease();
    }
  }
  #endregion // OverrideMethod
}
}
