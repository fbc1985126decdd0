/*
 * Abstract base for a scenario text display. Subclasses implement adding messages and stamps and
 * removing entries, while the base shows and hides the panel through "In"/"Out" triggers and
 * toggles canvas raycast blocking. Start hashes the reserved speaker words "user" and "system"
 * into statics once, so subclasses can compare numeric speaker ids against them. Progress, effect
 * and background hooks default to no-ops.
 */
using PMath;
using UnityEngine;
using UI;
using UniRx;

namespace Scenario.TextSystem
{
  public abstract class Base : MonoBehaviourEx
  {
    [SerializeField]
    protected Animator anim_ = null;
    [SerializeField]
    protected CanvasGroup canvas_ = null;
    [SerializeField]
    protected UIGraphicPointerInsideChecker insideChecker_ = null;
    [SerializeField]
    protected UIGraphicHiddenCollider collider_ = null;

    // 予約語.
    public const string ID_USER = "user";
    public const string ID_SYSTEM = "system";

    // アニメーションのキャッシュ.
    protected int animIn_;
    protected int animOut_;

    // 予約語のCRC.
    protected static uint idUser_g;
    /// <summary>
    /// Shared by every instance; 0 means not computed yet, which Start checks before hashing.
    /// </summary>
    protected static uint idSystem_g;

    /// <summary>
    /// メッセージを追加します.
    /// </summary>
    public abstract void addMsg(ScrArg argId, string msg);
    public abstract void addMsg(uint id, string msg);

    /// <summary>
    /// スタンプを追加します.
    /// </summary>
    public abstract void addStamp(uint id, string stamp, UnityEngine.Vector2 size);

    /// <summary>
    /// 削除します.
    /// </summary>
    public abstract void clear();
    public abstract void remove(int idx);
    public abstract void removeLast();

    /// <summary>
    /// 予約語かどうか調べます.
    /// </summary>
    public static bool isReservedWord(string id)
    {
      if( ID_USER == id )
      {
        return true;
      }
      
      if( ID_SYSTEM == id )
      {
        return true;
      }

      return false;
    }
    
    /// <summary>
    /// 表示してもよいか.
    /// </summary>
    public bool IsVisibled { get; private set; }

    public UIGraphicPointerInsideChecker InsideChecker { get { return insideChecker_; } }


    public virtual void setMessageSetting(MessageSetting messageSetting)
    {
    }

    /// <summary>
    /// 表示.
    /// </summary>
    public virtual void show()
    {
      // The IsVisibled guard keeps repeated calls from refiring the trigger. Raycasts are blocked,
      // and so input is taken, only while the panel is visible.
      if (IsVisibled)
      {
        return;
      }

      IsVisibled = true;

      anim_.SetTrigger(animIn_);
      canvas_.blocksRaycasts = true;
    }

    /// <summary>
    /// 非表示にします.アニメーションは再生されます.
    /// </summary>
    public virtual void hide()
    {
      if (!IsVisibled)
      {
        return;
      }

      IsVisibled = false;

      anim_.SetTrigger(animOut_);
      canvas_.blocksRaycasts = false;
    }

    /// <summary>
    /// 演出が再生中か.
    /// </summary>
    public virtual bool isVisAnim() { return false; }

    /// <summary>
    /// 演出を終了.
    /// </summary>
    public virtual void endVisAnim() {}

    /// <summary>
    /// 入力が有効か？.
    /// </summary>
    public virtual void setInputEnabled(bool enabled)
    {
      // The collider is optional; without it this call does nothing.
      if (null != collider_)
      {
        collider_.enabled = enabled;
      }
    }
    /// <summary>
    /// ボディに揃ったときに行うエフェクト演出ができます.
    /// </summary>
    public virtual void playBodyEffect(bool b) { }
    /// <summary>
    /// 要素が揃ったときに行うエフェクト演出ができます.
    /// </summary>
    public virtual void playElemEffect(bool b) { }

    /// <summary>
    /// 進捗を更新します.
    /// </summary>
    public virtual void rateProgress(float rate) { }
    public virtual void showProgress(bool isShow, bool isAuto) { }
    public virtual void resetProgress() { }

        /// <summary>
        /// The default completes at once with a single Unit, so callers can wait on it whether or
        /// not a background exists.
        /// </summary>
        public virtual IObservable<Unit> setBGTexture(uint id) { return Observable.ReturnUnit(); }

    /// <summary>
    /// An override must call base.Start; otherwise the trigger hashes stay 0 and the reserved-id
    /// hashes are never set.
    /// </summary>
    protected virtual void Start()
    {
      // アニメーションキャッシュ.
      animIn_ = Animator.StringToHash("In");
      animOut_ = Animator.StringToHash("Out");

      // 予約語.
      if( 0 == idUser_g )
      {
        // Speaker ids compared with these hashes must be hashed the same way, with seed
        // uint.MaxValue, or they will never match.
        idUser_g = CRC32.compute(ID_USER, uint.MaxValue);
      }
      if( 0 == idSystem_g )
      {
        idSystem_g = CRC32.compute(ID_SYSTEM, uint.MaxValue);
      } 
    }
  }
}
