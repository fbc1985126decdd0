/*
 * Shows one named stat row whose number and two sliders animate from the previous value to a new
 * one over TIME. set picks the name sprite and color, then subscribes to every frame and eases the
 * value in, disposing the subscription when the animation ends. Calling set again mid-animation
 * restarts the animation from the value shown at that moment.
 */
using UniRx;

namespace Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin {
  [UnityEngine.AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/RemodelWin/CompItem")]
  public class CompItem : MonoBehaviourEx {
    /// <summary>
    /// 名前の装飾イメージ(インスペクタでセット)
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UIImageEx nameDeco_;
    /// <summary>
    /// 常用のイメージ(インスペクタでセット)
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.Sprite normalSprite_;

    /// <summary>
    /// 特別なイメージ(インスペクタでセット)
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.Sprite specialSprite_;

    /// <summary>
    /// 名前テキスト
    /// </summary>
    [UnityEngine.SerializeField]
    UI.UITextEx name_;
    /// <summary>
    /// スライダーの表示(値が0.0~1.0の場合) (inspectorでセット)
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.UI.Slider under100_;
    /// <summary>
    /// スライダーの表示(値が1.0~1.1の場合) (inspectorでセット)
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.UI.Slider over100_;
    /// <summary>
    /// 値表示
    /// </summary>
    [UnityEngine.SerializeField]
    UI.NumericText.Root value_;

    /// <summary>
    /// Animation length, in the same units as Timer.Statics.fixedDeltaT().
    /// </summary>
    const float TIME = 1f;
    /// <summary>
    /// マウントする処理のハンドル
    /// </summary>
    System.IDisposable handle_;
    /// <summary>
    /// 変化前の数値
    /// </summary>
    float oldValue_;
    /// <summary>
    /// 常用時の色
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.Color normalColor_=UnityEngine.Color.white;
    /// <summary>
    /// 特別時の色
    /// </summary>
    [UnityEngine.SerializeField]
    UnityEngine.Color specialColor_=UnityEngine.Color.white;
    /// <summary>
    /// 数値のアニメーションを開始してゲージも動かす
    /// </summary>
    /// <param name="name">表示名</param>
    /// <param name="value">値(0.0~1.1)</param>
    /// <param name="isSpecial">特別増減率か</param>
    public void set(string name, float value, bool? isSpecial) {
      // Blends by ratio: ratio 1 shows from, ratio 0 shows to. The number shown is the blend times
      // 100, so 1.05 shows 105.
      System.Action<float, float, float> setValue = (from, to, ratio) => {
        float current = from * ratio + to * (1.0f - ratio);
        under100_.value = current;
        over100_.value = current;
        value_.setValue(current * 100, false);
      };
      name_.text = name;
      // A null isSpecial is treated the same as false.
      if(isSpecial.HasValue && isSpecial.Value) {
        nameDeco_.sprite = specialSprite_;
        name_.color = specialColor_;
      }else{
        nameDeco_.sprite = normalSprite_;
        name_.color = normalColor_;
      }
      if(null != handle_) {
        //前回のが稼働していたらその途中の値を初期値にする
        oldValue_ = (float)value_.Value.Value / 100f;
        handle_.Dispose();
        handle_ = null;
      }
      value_.setValue(value * 100, false);
      float oldValue = oldValue_;
      var diff = value - oldValue;
      float time = 0f;
      // The ratio is r cubed, with r falling from 1 to 0. At time 0.5 the ratio is 0.125, so the
      // blend is 12.5% old and 87.5% new: fast at first, slow at the end. AddTo ties the
      // subscription to this gameObject.
      handle_ = UniRx.Observable.EveryUpdate().Subscribe((_) => {
        time += Timer.Statics.fixedDeltaT();
        if(time < TIME) {
          var r = (TIME - time) / TIME;
          setValue(oldValue_, value, (float)System.Math.Pow(r, 3));
        }else{
          // On finishing, oldValue_ becomes the target, so the next set starts from it.
          oldValue_ = value;
          setValue(oldValue_, value, 0);
          handle_.Dispose();
          handle_ = null;
        }
      }).AddTo(gameObject);
    }
    /// <summary>
    /// 後処理
    /// </summary>
    void OnDestroy() {
      // Stops a running animation when the object is destroyed.
      if(null == handle_) {
        return;
      }
      handle_.Dispose();
      handle_ = null;
    }
  }
}
