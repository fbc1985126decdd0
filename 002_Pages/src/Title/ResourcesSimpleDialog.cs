/*
 * Builds a message dialog inside a ResourcesSimpleWindow. The static factories describe buttons as
 * ButtonInfo lists made by a function of the dialog instance, which lets them read the sound names
 * set on it, and the window calls setup once the body exists. setup fills in the title and
 * description and grows the window from minWindowSize_ to fit them. It then clones one template
 * button per entry into a centered row, wires each click to its callback, destroys all templates
 * and applies the final size.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UI;

namespace Title {
  public class ResourcesSimpleDialog : ResourcesSimpleWindow.BodyBase {
    /// <summary>
    /// Fixed description of one button: its label, tap callback, template shape, and the sound
    /// played after the tap.
    /// </summary>
    public sealed class ButtonInfo {
      public ButtonInfo(string name, Func<ResourcesSimpleDialog, Boolean> callback, ShapeType shapeType = ShapeType.Positive, Boolean changeTappedSE =false, string tappedSEName = null) {
        Name = name;
        Callback = callback;
        ChangeTappedSE = changeTappedSE;
        TappedSEName = tappedSEName;
        Shape = shapeType;
      }
      public string Name { get; private set; }
      public Func<ResourcesSimpleDialog, Boolean> Callback { get; private set; }
      public Boolean ChangeTappedSE { get; private set; }
      public string TappedSEName { get; private set; }
      public ShapeType Shape { get; private set; }

      public enum ShapeType {
        Positive,
        Negative,
        Neutral,
        Custom1,
        Custom2,
        Custom3,
      }
    }

    /// <summary>
    /// Wraps a fixed button list in a function that ignores the dialog instance.
    /// </summary>
    public new static void create(RectTransform parent, string title, string desc, Boolean showBgCurtain, IEnumerable<ButtonInfo> buttons, Func<ResourcesSimpleDialog, Boolean> backButtonCallback = null) {
      create(parent, title, desc, showBgCurtain, (a) => { return buttons; }, backButtonCallback);
    }

    public static void createOk(RectTransform parent, string title, string desc, Boolean showBgCurtain, Func<ResourcesSimpleDialog, Boolean> okBtnCallback, Func<ResourcesSimpleDialog, Boolean> backButtonCallback = null) {
      create(parent, title, desc, showBgCurtain, a => new ButtonInfo[] {
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_OK"), okBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_),
      }, backButtonCallback);
    }

    /// <summary>
    /// Buttons are laid out left to right in array order, so negative choices sit left of positive
    /// ones here and in the Yes/No variants.
    /// </summary>
    public static void createOkCancel(RectTransform parent, string title, string desc, Boolean showBgCurtain, Func<ResourcesSimpleDialog, Boolean> okBtnCallback, Func<ResourcesSimpleDialog, Boolean> cancelBtnCallback, Func<ResourcesSimpleDialog, Boolean> backButtonCallback = null) {
      create(parent, title, desc, showBgCurtain, a => new ButtonInfo[] {
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_CANCEL"), cancelBtnCallback, ButtonInfo.ShapeType.Negative, true, a.seNameBtnNo_),
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_OK"), okBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_),
      }, backButtonCallback);
    }

    public static void createYesNo(RectTransform parent, string title, string desc, Boolean showBgCurtain, Func<ResourcesSimpleDialog, Boolean> yesBtnCallback, Func<ResourcesSimpleDialog, Boolean> noBtnCallback, Func<ResourcesSimpleDialog, Boolean> backButtonCallback = null) {
      create(parent, title, desc, showBgCurtain, a => new ButtonInfo[] {
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_NO"), noBtnCallback, ButtonInfo.ShapeType.Negative, true, a.seNameBtnNo_),
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_YES"), yesBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_),
      }, backButtonCallback);
    }

    /// <summary>
    /// Three buttons: Cancel uses the neutral template, No the negative one and Yes the positive
    /// one.
    /// </summary>
    public static void createYesNoCancel(RectTransform parent, string title, string desc, Boolean showBgCurtain, Func<ResourcesSimpleDialog, Boolean> yesBtnCallback, Func<ResourcesSimpleDialog, Boolean> noBtnCallback, Func<ResourcesSimpleDialog, Boolean> cancelBtnCallback, Func<ResourcesSimpleDialog, Boolean> backButtonCallback = null) {
      create(parent, title, desc, showBgCurtain, a => new ButtonInfo[] {
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_CANCEL"), cancelBtnCallback, ButtonInfo.ShapeType.Neutral, true, a.seNameBtnCancel_),
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_NO"), noBtnCallback, ButtonInfo.ShapeType.Negative, true, a.seNameBtnNo_),
        new ButtonInfo(getMessageStr("PREGAME_DIALOG_YES"), yesBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_),
      }, backButtonCallback);
    }

    /// <summary>
    /// A back-button handler is installed only when onBackBtn is given. It receives the body, and a
    /// true result closes the window.
    /// </summary>
    public static void create(RectTransform parent, string title, string desc, Boolean showBgCurtain, Func<ResourcesSimpleDialog, IEnumerable<ButtonInfo>> getBtns, Func<ResourcesSimpleDialog, Boolean> onBackBtn = null) {
      ResourcesSimpleWindow.create(parent, "Common/ResourcesSimpleDialog", new Vector2(100.0f, 100.0f),
        onBackBtn != null ? (ResourcesSimpleWindow a) => { if (onBackBtn((ResourcesSimpleDialog)a.Body)) { a.close(false, null, true); } } : (Action<ResourcesSimpleWindow>)null,
        true, showBgCurtain, ret => ((ResourcesSimpleDialog)ret).setup(title, desc, getBtns, onBackBtn));
    }

    private void setup(string title, string desc, Func<ResourcesSimpleDialog, IEnumerable<ButtonInfo>> getBtns, Func<ResourcesSimpleDialog, Boolean> backButtonCallback) {
      // Called with this so the factory lambdas can read the instance's sound names. The result is
      // enumerated more than once (two Count calls and the foreach), so it must yield the same
      // items on each pass; the factories here return arrays.
      var btnInfos = getBtns(this);
      Vector2 windowSize = minWindowSize_;

      if (null != title_) {
        title_.text = title;
        var pSz = UITextEx.calcPreferredSize(title_);
        // For example, a title 200 wide plus the default padding of 166 widens a 300 minimum to
        // 366.
        windowSize.x = Math.Max(windowSize.x, bodyPadding_.x + pSz.x);
      }
      // Keeps only the object set that matches whether a title is given.
      if (withTitleObjList_ != null && title == null) { /* ダイアログ以外の流用時を想定しファイナライズ */
        foreach (var obj in withTitleObjList_) { Destroy(obj); }
      }
      if (noTitleObjList_ != null && title != null) { /* ダイアログ以外の流用時を想定しファイナライズ */
        foreach (var obj in noTitleObjList_) { Destroy(obj); }
      }

      if (null != desc_) {
        desc_.text = desc;
        var rt = desc_.rectTransform;
        var pSz = UITextEx.calcPreferredSize(desc_);
        // Dividing by localScale makes the scaled rect match the measured size; for example,
        // 400x100 at scale 0.5 gives sizeDelta 800x200.
        rt.sizeDelta = new Vector2(pSz.x / rt.localScale.x, pSz.y / rt.localScale.y);
        windowSize.x = Math.Max(windowSize.x, bodyPadding_.x + pSz.x);
        windowSize.y = Math.Max(windowSize.y, bodyPadding_.y + pSz.y);
        //タイトル無ならば・・・座標調整
        if (title == null) {
          // Without a title, the text moves up by half the padding (22.5 with the default 45) and
          // the window loses the full 45 in height.
          rt.anchoredPosition += new Vector2(0, noTitleWindowTopPadding_ / 2.0f);
          windowSize.y = windowSize.y - noTitleWindowTopPadding_;
        }
      }

      {
        var baseBtnRt = (RectTransform)btnBasePositive_.transform;
        var baseBtnWidth = baseBtnRt.rect.width;
        // Every button is spaced by the positive template's width plus the margin, whatever its
        // shape. The row starts left of center so it is centered on x 0; for example, three
        // buttons 200 wide with margin 22 sit at -222, 0 and 222.
        var posX = -(btnInfos.Count() - 1) * (baseBtnWidth + btn2btnMargin_) * 0.5f;
        foreach (var i in btnInfos) {
          UIButtonEx sbtn;
          switch (i.Shape) {
          case ResourcesSimpleDialog.ButtonInfo.ShapeType.Positive: sbtn = btnBasePositive_; break;
          case ResourcesSimpleDialog.ButtonInfo.ShapeType.Negative: sbtn = btnBaseNegative_; break;
          case ResourcesSimpleDialog.ButtonInfo.ShapeType.Neutral: sbtn = btnBaseNeutral_; break;
          // Custom shapes index btnBaseCustom_ directly, so the array needs an entry for each
          // custom shape used.
          case ResourcesSimpleDialog.ButtonInfo.ShapeType.Custom1: sbtn = btnBaseCustom_[0]; break;
          case ResourcesSimpleDialog.ButtonInfo.ShapeType.Custom2: sbtn = btnBaseCustom_[1]; break;
          case ResourcesSimpleDialog.ButtonInfo.ShapeType.Custom3: sbtn = btnBaseCustom_[2]; break;
          default: throw new System.SystemException();
          }
          var btn = UnityEngine.Object.Instantiate(sbtn.gameObject).GetComponent<UIButtonEx>();
          var pos = sbtn.rectTransform.localPosition;
          btn.transform.SetParent(baseBtnRt.parent, false);
          // x comes from the row layout, while y and z keep the template's own position.
          btn.transform.localPosition = new Vector3(posX, pos.y, pos.z);
          posX += baseBtnWidth + btn2btnMargin_;

          var bi = i;
          Func<ResourcesSimpleDialog, bool> callBack = a => true;
          if (null != bi.Callback)
            callBack = bi.Callback;
          btn.onClick.AddListener(() => {
            // A true result closes the dialog; the sound plays either way. A null Callback just
            // closes it.
            if (callBack(this)) {
              close(null, false);
            }
            ResourcesSound.playSe( bi.TappedSEName );
            });
          // The label text goes to the first Text found under the clone.
          btn.GetComponentInChildren<UnityEngine.UI.Text>().text = bi.Name;
        }
        // The templates are removed once all clones exist. The loop below needs btnBaseCustom_ to
        // be non-null with every entry assigned.
        UnityEngine.Object.Destroy(btnBasePositive_.gameObject);
        UnityEngine.Object.Destroy(btnBaseNegative_.gameObject);
        UnityEngine.Object.Destroy(btnBaseNeutral_.gameObject);
        foreach (var cbtn in btnBaseCustom_) {
          UnityEngine.Object.Destroy(cbtn.gameObject);
        }
        // The button row also sets a minimum width; for example, three buttons 200 wide give 3 ×
        // 222 + 90 = 756.
        windowSize.x = Math.Max(windowSize.x, btnInfos.Count() * (baseBtnWidth + btn2btnMargin_) + btn2windowEdgeMargin_);
        setWindowSize(windowSize);
      }
    }

    private static string getMessageStr(string key) {
      var accessor = PregameMessageTableAccessor.Instance;
      return accessor.getMessage(key);
    }
    [SerializeField]
    private UITextEx title_ = null;
    [SerializeField]
    private UITextEx desc_ = null;
    [SerializeField]
    private UIButtonEx btnBasePositive_ = null;
    [SerializeField]
    private UIButtonEx btnBaseNegative_ = null;
    [SerializeField]
    private UIButtonEx btnBaseNeutral_ = null;
    [SerializeField]
    private UIButtonEx[] btnBaseCustom_ = null;
    [SerializeField]
    private GameObject[] withTitleObjList_ = null;
    [SerializeField]
    private GameObject[] noTitleObjList_ = null;

    /// <summary>
    /// Starting size, which the title, description and button row can only enlarge.
    /// </summary>
    [SerializeField]
    private Vector2 minWindowSize_ = new Vector2(300, 200);
    /// <summary>
    /// Added to the measured title or description size to get the width and height they need.
    /// </summary>
    [SerializeField]
    private Vector2 bodyPadding_ = new Vector2(166, 201);
    [SerializeField]
    private float noTitleWindowTopPadding_ = 45.0f;
    [SerializeField]
    private float btn2btnMargin_ = 22;
    [SerializeField]
    private float btn2windowEdgeMargin_ = 90;

    /// <summary>
    /// Sound names the factory methods attach to their buttons; each plays after the click
    /// callback.
    /// </summary>
    [SerializeField]
    private string seNameBtnYes_ = "positive";
    [SerializeField]
    private string seNameBtnNo_ = "negative";
    [SerializeField]
    private string seNameBtnCancel_ = "cancel";
  }
}
