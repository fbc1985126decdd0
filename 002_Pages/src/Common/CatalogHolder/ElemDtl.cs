/*
 * Catalog list cell that, besides the icon handled by ElemBase, shows a detail panel chosen by
 * what its ElemInfo holds: a character, weapon or equipment panel, or a simple panel for a plain
 * item with a nonzero id. firstInitialize stores the texture manager and moves the overlays to the
 * top. reset applies per-item flags. refreshView reuses or swaps the panel and fills it, caching
 * the computed parameters on the ElemInfo, and a tap clears the new mark. The equipped-character
 * mini icon is loaded in setVisibleImage and released in onFreed.
 */
using System;
using Common.Helper;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;

using InputSystem;

namespace Common.CatalogHolder {
[AddComponentMenu("Common/CatalogHolder/ElemDtl")]
public class ElemDtl : ElemBase<ElemInfo, ElemDtl> {
  [SerializeField]
  private EDtlRootChara edrCharaPrefab_ = null;
  [SerializeField]
  private EDtlRootWep   edrWepPrefab_   = null;
  [SerializeField]
  private EDtlRootEquip edrEquipPrefab_ = null;
  [SerializeField]
  private EDtlRootSimple edrSimplePrefab_ = null;

  [SerializeField]
  private RectTransform edrRoot_ = null;

  [SerializeField]
  private GameObject    newMark_ = null;

  [SerializeField]
  private GameObject InPartyLbl_ = null;
  // アイコン枠下に表示するキャラアイコン
  // ※ 装備のみ表示
  [SerializeField]  private ImageWithTexCluster       equCharaIcon_;

  /// <summary>
  /// Kept from firstInitialize because the character panel's reset needs it, so refreshView relies
  /// on firstInitialize having run first.
  /// </summary>
  private ManagerRoot texMngr_ = null;

  /// <summary>
  /// Holds the single live detail panel. The typed getters are plain casts, so each is valid only
  /// right after showEdr was given the matching prefab; otherwise the cast throws
  /// InvalidCastException.
  /// </summary>
  struct EDRInst {
    public EDtlRootBase data;

    public EDtlRootChara Chara {get { return (EDtlRootChara)data;}}
    public EDtlRootWep Wep     {get { return (EDtlRootWep)data;}}
    public EDtlRootEquip Equip {get { return (EDtlRootEquip)data;}}
    public EDtlRootSimple Simple {get { return (EDtlRootSimple)data;}}
  }
  EDRInst edr_ = new EDRInst();

  public uint InfoId {
    get { return elemInfo_.id; }
  }

  public long UniId {
    get { return elemInfo_.UniId; }
  }

  /// <summary>
  /// Besides the base icon, shows the mini icon of the character who has this item equipped. With
  /// EquippedCharaId 0 the icon object is hidden and its image cleared. Otherwise the sprite name
  /// from the character table is used as both sprite and bundle name, and loading follows the
  /// visible flag.
  /// </summary>
  public override void setVisibleImage(bool visible) {
    base.setVisibleImage(visible);
    // Returns before reading the info when the cell has no item yet.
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

    var parent_ = (ScrollHolderDtl)parent;
    base.reset(parent, elemInfo);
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
    texMngr_ = texClusterManager;

    if( InPartyLbl_ != null ) {
      // Moving these to the last sibling makes uGUI draw them above the icon images under the same
      // parent.
      InPartyLbl_.transform.SetAsLastSibling();
    }
    if( equCharaIcon_ != null ) {
      equCharaIcon_.rectTransform.SetAsLastSibling();
      equCharaIcon_.setup(texClusterManager);
    }
  }

  public override void refreshView() {
    base.refreshView();
    ////////////////////////////////////////

    var parent_  = (ScrollHolderDtl)Parent;
    var catTable = Singleton<CatalogTableAccessor>.Instance;

    bool isNotWeaponS;

       ///////////
      // chara //
     ///////////
    if( elemInfo_.charaData != null ) {
      showEdr(edrCharaPrefab_);
      // The parameter object is built once and stored back on the ElemInfo, so later refreshes of
      // the same info reuse it.
      edr_.Chara.reset(
          texMngr_,
          elemInfo_.charaData.Id,
          elemInfo_.param = elemInfo_.param ?? new CalcCharacterParameter(elemInfo_.charaData));
      
       //////////
      // wepL //
     // wepS //
    //////////
    } else if( elemInfo_.wepData != null ) {
      showEdr(edrWepPrefab_);
      // isNotWeaponS is true for a WeaponL entry, which passes the weapon as the fifth constructor
      // argument; any other weapon category passes it as the fourth.
      isNotWeaponS = catTable.get(elemInfo_.wepData.Id).category == CatalogTableAccessor.Category.WeaponL;
      edr_.Wep.reset(
          elemInfo_.wepData.Id,
          elemInfo_.param = elemInfo_.param ?? (!isNotWeaponS ? new CalcCharacterParameter(null, null, null,elemInfo_.wepData, null) : new CalcCharacterParameter(null, null, null,null, elemInfo_.wepData) )  );

       /////////
      // arm //
     // leg //
    /////////
    } else if( elemInfo_.equipData != null ) {
      showEdr(edrEquipPrefab_);
      // Here isNotWeaponS is true for EquipA, which passes the equipment as the second argument;
      // other equipment goes in as the third.
      isNotWeaponS = catTable.get(elemInfo_.equipData.Id).category == CatalogTableAccessor.Category.EquipA;
      edr_.Equip.reset(
          elemInfo_.equipData.Id,
          elemInfo_.param = elemInfo_.param ?? (!isNotWeaponS ? new CalcCharacterParameter(null, null, elemInfo_.equipData,null, null) : new CalcCharacterParameter(null, elemInfo_.equipData,null,null, null))  );

       //////////
      // noit //
     //////////
    } else if( elemInfo_.id != 0 ) {
      // A plain item with a nonzero id gets the simple panel. If id is 0 and there is no data, the
      // previous panel is kept but left hidden.
      showEdr(edrSimplePrefab_);
      edr_.Simple.reset(elemInfo_.id);
    }


    // The panel is hidden first and shown again only if the info carries data or a nonzero id, so
    // an empty cell never shows the panel of a previous item.
    detailSetActive(false);
    var us = UserStatus.Instance;
    var getNewIsVisible = new Func<bool>(() => {
        // The new mark needs all three: a real id, a parent list that shows new marks, and the
        // user's new-mark record still flagging this catalog id.
        return elemInfo_.id != 0 && parent_.ShowNewMark && us.newMarkData.isNew(elemInfo_.CatId);
    });
    detailSetActive(elemInfo_.charaData != null || elemInfo_.wepData != null || elemInfo_.equipData != null || elemInfo_.id != 0);

    newMark_.SetActive(getNewIsVisible());
  }

  /// <summary>
  /// Reuses the current panel if it is already of type EDR, else instantiates the prefab under
  /// edrRoot_. The art image root is moved into the new panel's IconRoot before the old panel is
  /// destroyed, so it is not taken down with the old panel's hierarchy. Example: going from a
  /// character item to a weapon item creates a weapon panel, moves the art, then destroys the
  /// character panel.
  /// </summary>
  private void showEdr<EDR>(EDR prefab) where EDR : EDtlRootBase {
    var target = edr_.data;
    if( target == null || !(target is EDR) ) {
      edr_.data = (EDtlRootBase)Instantiate(prefab, edrRoot_, false);
    }
    var parent = edr_.data.IconRoot;
    if( !artImageRoot_.IsChildOf(parent) ) {
      artImageRoot_.SetParent(parent, false);
    }
    if( edr_.data != target && target != null ) {
      Destroy(target.gameObject);
    }
  }

  private void detailSetActive(bool b) {
    if( edr_.data != null ) {
      edr_.data.gameObject.SetActive(b);
    }
  }

  ////////////////////////////////////////
  override protected void onTapped(FingerInput.TappedParam param) {
    base.onTapped(param);
    // After base handling, a tap on a cell still flagged as new marks the catalog id as seen and
    // hides the mark.
    setOld();
  }

  #endregion // HolderElem

  private void setOld() {
    var parent_ = (ScrollHolderDtl)Parent;
    // Acts only when the mark is actually showing, so repeated taps do not write to the new-mark
    // record again.
    if( parent_.ShowNewMark && elemInfo_.id != 0 ) {
      if( newMark_.activeSelf ) {
        UserStatus.Instance.newMarkData.setOld(elemInfo_.CatId);
        newMark_.SetActive(false);
      }
    }
  }
  #region OverrideMethod
  /// <summary>
  /// Releases the equipped-character icon when the cell is freed, pairing with the setup done in
  /// firstInitialize.
  /// </summary>
  override protected void onFreed() {
    base.onFreed();
    if( equCharaIcon_ != null ) {
      equCharaIcon_.forceRelease();
    }
  }
  #endregion // OverrideMethod
}
}
