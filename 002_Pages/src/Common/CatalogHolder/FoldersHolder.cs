/*
 * Popup that lists ElemInfo items in a horizontal ScrollHolderSmpl and slides in or out through an
 * Animator bool. setup configures the holder and wires the close button, and show refills the list
 * and opens it. The owner must call update every frame; it closes the popup on a short tap on the
 * background and pushes the current visibility to the animator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;
using System.Collections.Generic;
using TexClusterForImage;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using InputSystem;

namespace Common.CatalogHolder {

[AddComponentMenu("Common/CatalogHolder/FoldersHoloder")]
public class FoldersHolder : MonoBehaviourEx {
  [SerializeField]
  private UIGraphicPointerInsideChecker holderPIC_;
  [SerializeField]
  private ScrollHolderSmpl              holder_;
  [SerializeField]
  protected ScrollbarBase               scrollbar_;
  [SerializeField]
  private UIGraphicPointerInsideChecker bgPIC_;
  [SerializeField]
  private UIFlipButton                  closeBtn_;
  [SerializeField]
  private Animator                      anim_;
  private bool                          visible_  = false;
  [SerializeField]
  private bool                          isToggleVisScrollbarHandleOnly_  = true;
  private FingerInput fInput_     = new FingerInput(false);

  ////////////////////////////////////////
  public void refreshParam() {
    holder_.refreshParam();
  }

  ////////////////////////////////////////
  public void setup(
      ManagerRoot                    texMngr,
      ElemSmpl                       elemPrefab,
      float                          defaultScale,
      Action<ElemInfo> onTapped, Action<ElemInfo> onHolded,
      ScrollHoldersRoot parent) {
    // Passes a body info with defaultLC 1, maxLC 0 and minLC 999, plus the serialized scrollbar
    // and pointer checker.
    holder_.setup(
        texMngr,
        new HolderBodyInfo<ElemInfo, ElemSmpl>(
          elemPrefab,
          defaultScale,
          1,   // default LC,
          0,   // max ...
          999
        ),
        onTapped, onHolded,
        parent,
        scrollbar_,
        isToggleVisScrollbarHandleOnly_,
        holderPIC_,
        null,
        null,
        HolderBase.ScrollDirectionType.Horizontal,
        HolderBase.PivotType.Center,
          HolderBase.BlanckElementAlignType.BottomXBottomY);
    // The button only clears the flag; the animator follows on the next update call.
    closeBtn_.onClick.AddListener( () => {visible_ = false;} );
  }

  ////////////////////////////////////////
  public void update(float dt) {
    // The background pointer state is fed every frame, even while hidden, so FingerInput can
    // detect a tap.
    fInput_.update(bgPIC_.IsPointerInside);
    if( visible_ && fInput_.IsLastTapped ) {
      if( fInput_.LastTappedParam.isShortTap ) {
        Sound.Player.playSE("button_close");
        visible_ = false;
      }
    }
    anim_.SetBool(AnimNHash.Visible, visible_);
  }

  ////////////////////////////////////////
  public void show(List<ElemInfo> infos) {
    // Old items are removed first, so each call shows only the given list; an empty list opens an
    // empty popup.
    holder_.removeAll();
    foreach( var info in infos ) {
      holder_.push(info);
    }
    visible_ = true;
  }
  ////////////////////////////////////////
  public void hide() {
    visible_ = false;
  }
}
}
