/*
 * Shows one material slot in the remodel window; Body loads a material id, the required count and
 * the owned count into it. setup builds tap and hold handlers that open a material detail window
 * for the loaded id. Update feeds the pointer state to a FingerInput each frame to fire those
 * handlers. A slot with id 0 ignores both.
 */
namespace Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin {
  [UnityEngine.AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/RemodelWin/Material")]
  public class Material : MonoBehaviourEx {
    #region SerializeField
    /// <summary>
    /// アイコン
    /// </summary>
    [UnityEngine.SerializeField]
    Common.CatalogIcon.AutoHandler icon_;

    /// <summary>
    /// 必要数テキスト
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UITextEx needNum_;

    /// <summary>
    /// 所持数テキスト
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UITextEx value_;

    /// <summary>
    /// long press
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UIGraphicPointerInsideChecker insideChecker_;

    /// <summary>
    /// 作成シーケンスが走っている時にDisableにすることでクリックを無効にする
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UIFlipButton btn_;
    #endregion
    uint uid_;
    /// <summary>
    /// Owned counts above this are displayed as 999.
    /// </summary>
    const long MAX = 999;
    InputSystem.FingerInput fingerInput_=new InputSystem.FingerInput(false);
    System.Action onHolding_;
    System.Action onTap_;

    /// <summary>
    /// セットアップ
    /// </summary>
    public void setup(TexClusterForImage.ManagerRoot texManager) {
      icon_.setup(texManager);
      System.Action openDetail=()=>{
        btn_.gameObject.SetActive(false);//バッドノウハウ active=false;active=true;で強制再描画
        btn_.gameObject.SetActive(true);
        // The detail window is parented to the rect eight levels above this slot.
        Common.ItemWin.MaterialDetailWindow.create(rectTransform.parent.parent.parent.parent.parent.parent.parent.parent as UnityEngine.RectTransform, texManager, uid_);
      };
      onHolding_=()=>{
        // uid_ is 0 until load is called; until then, holding does nothing.
        if(uid_ != 0) {
          openDetail();
        }
      };
      onTap_=()=>{
        if(uid_ != 0) {
          Sound.Player.playSE("button_positive");
          openDetail();
        }
      };
    }

    /// <summary>
    /// 素材ID
    /// </summary>
    public void load(uint uid) {
      icon_.load(uid);
      uid_ = uid;
    }

    /// <summary>
    /// 必要数
    /// </summary>
    public void setNum(int n) {
      // The count is inserted into the localized P_LAB_MSG_REMODEL_NEEDS_NUM format string.
      needNum_.text = string.Format(Configs.getMessageStr("P_LAB_MSG_REMODEL_NEEDS_NUM"), n);
    }

    /// <summary>
    /// 所持数
    /// </summary>
    public void setValue(long n, bool b) {
      // For example, owning 1500 shows 999. The text is red when b, the enough flag, is false.
      value_.text = n <= MAX ? n.ToString() : MAX.ToString();
      value_.color = !b ? UnityEngine.Color.red : UnityEngine.Color.white;
    }
    void Update() {
      // Without insideChecker_, the slot takes no input.
      if(null == insideChecker_) return;
      fingerInput_.update(insideChecker_.IsPointerInside);
      if(fingerInput_.IsLastTapped){
        // Only short taps fire onTap_, and a drag fires onHolding_ only when isCompHoldFirst is
        // set.
        if(fingerInput_.LastTappedParam.isShortTap){
          if(null!=onTap_) onTap_.Invoke();
        }
      }
      if(fingerInput_.IsLastDragged){
        if(fingerInput_.LastDraggedParam.isCompHoldFirst){
          if(null!=onHolding_) onHolding_.Invoke();
        }
      }
    }
    void OnDestroy(){
      // Releases the input state and the handlers on destroy.
      fingerInput_=null;
      onHolding_=null;
      onTap_=null;
    }
  }
}
