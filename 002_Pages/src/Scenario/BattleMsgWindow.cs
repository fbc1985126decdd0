using System;

using UnityEngine;

using UniRx;

namespace Scenario {

/// <summary> バトルドラマメッセージウィンドウ </summary>
public class BattleMsgWindow : MessageWindow {

  // ▼変数定義

  /// <summary> アイコン </summary>
  [SerializeField]
  private Icon icon_;

  /// <summary> ノイズアニメ </summary>
  static int animNoize_g;

  /// <summary> 通常アニメ </summary>
  static int animDefault_g;

  /// <summary> 読み込みアニメ </summary>
  static int animLoading_g;

  /// <summary> 読み込み監視ディスポーザブル </summary>
  private SerialDisposable loadDisp_ = new SerialDisposable();

  // ▲変数定義

  /// <summary> 設定 </summary>
  public override void setting( MessageWindow.Setting setting,
                                Boolean              userAnim = true,
                                Action<Vector2>      getAutoPos = null ) {
    // Reassigning the SerialDisposable disposes the previous icon load, so only the latest
    // speaker's icon keeps loading.
    base.setting(setting, userAnim, getAutoPos);

    // アイコンの情報
    loadDisp_.Disposable =
      icon_.setup(setting.tellerId, setting.isTellerVisible).Subscribe();
  }

  /// <summary> ノイズ </summary>
  public void noizeAnim( Boolean enabled ) {
    // Hashes are computed lazily and cached in statics shared by all windows; zero marks "not yet
    // computed".
    if (animNoize_g == 0) animNoize_g = Animator.StringToHash("Noise");
    if (animDefault_g == 0) animDefault_g = Animator.StringToHash("Default");
    icon_.Anim?.SetTrigger(enabled ? animNoize_g : animDefault_g);
  }

  /// <summary> 書き込み処理 </summary>
  protected override void onWriting( String body ) {
    // バトルドラマはなにもしないぞ
  }

  // Update is called once per frame
  void Update() {
    if (null == icon_.Anim) return;
    if (animLoading_g == 0) {
      // The loading flicker stays on while the icon is in any state other than Complete.
      animLoading_g = Animator.StringToHash("WhiteNoise");
    }
    // Only set while active in the hierarchy, since an Animator on an inactive object is not
    // updated.
    if (icon_.gameObject.activeInHierarchy) {
      icon_.Anim.SetBool(animLoading_g, icon_.State !=
                         Icon.LoadState.Complete);
    }
  }

  void OnDestroy() {
    // Disposes the pending icon load so it does not finish after the window is gone.
    loadDisp_.Disposable = null;  // ネットワーク中断
  }
}

} // namespace Scenario
