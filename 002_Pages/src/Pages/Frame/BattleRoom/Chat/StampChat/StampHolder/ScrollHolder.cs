/*
 * Concrete holder for ElemInfo stamps. setup stores a texture manager and a short-tap callback,
 * and push appends to the end. A short tap on an element in Select mode plays a button particle at
 * the tap point and passes the element's info to the callback.
 */
using System;
using UnityEngine;

namespace Pages.Frame.BattleRoom.Chat.StampChat.StampHolder {
  // この規模ならスクロールとスライドは分離しなくてもいいと思ったんだけど、
  // 分けておけばフィアントのElemと合わせて使えたので問題なかったコードになりました。
  // だからここに分けるのが不自然に見えるかもしれないけど、そっとしておいてくだされ。
  public class ScrollHolder : HolderBase<ElemInfo> {
    public void setup(TexClusterForImage.ManagerRoot texMngr, Action<ElemInfo> onShortTapped) {
      this.texMngr_ = texMngr;
      this.onShortTapped_ = onShortTapped;
      this.HoldingMode = HoldingModeType.Select;
    }

    public void push(ElemInfo elemInfo) {
      base.pushBack(elemInfo);
    }

    
  
    protected override ElementBase<ElemInfo> ElemObjPrefab { get { return this.elementPrefab_; } }

    /// <summary>
    /// Uses the prefab's sizeDelta.y as the width because the axes are rotated.
    /// </summary>
    protected override float DefaultElementWidth { get { return this.elementPrefab_.rectTransform.sizeDelta.y; } }

    /// <summary>
    /// Runs when the pool creates an element, which a push triggers, so setup must run before the
    /// first push for texMngr_ to be set.
    /// </summary>
    protected override void elementFirstInitializer(ElementBase<ElemInfo> elem) {
      base.elementFirstInitializer(elem);
      ((Elem)elem).firstInitialize(this.texMngr_);
    }

    protected override void onTapped(InputSystem.FingerInput.TappedParam param, InnerElemData elemData) {
      base.onTapped(param, elemData);

      if(elemData != null && this.HoldingMode == HoldingModeType.Select) {
        Fx.ButtonParticleManager.tryPlay(Fx.ButtonParticleManager.ParticleType.Default, param.lastPos); // 他方式（親の通知とか）も考えたが、中身が単純なので直接参照でOK
        if(this.onShortTapped_ != null) this.onShortTapped_(elemData.Info);
      }
    }




    [SerializeField]
    private Elem elementPrefab_;

    protected TexClusterForImage.ManagerRoot texMngr_;

    private Action<ElemInfo> onShortTapped_;
  }
}
