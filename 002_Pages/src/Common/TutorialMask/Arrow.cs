/*
 * Tutorial overlay that points at one UI target. Four panels are sized around the target to leave
 * a hole over it, and the button btn_ is laid over the target with the arrow beside it. Each setup
 * overload turns a kind of target into a tap action and, for some kinds, an observable that
 * reports a tap on the real target. The UIFlipButton overloads also copy private UIFlipButton
 * fields into btn_ through reflection. setupCore stores updater_, which Update runs each frame to
 * re-place the panels while the target moves. A click on btn_ runs the tap action, then one frame
 * later calls hide and onFinish. hide clears the animator's Visible flag, and Update destroys the
 * object once the Hidden state is reached.
 */
using UnityEngine;
using UI;
using Sub.UI.FastScrollHolder;
using System;
using UniRx;

namespace Common.TutorialMask
{
    [AddComponentMenu("Common/TutorialMask/Arrow")]
    public class Arrow : MonoBehaviourEx
    {
        public enum Mode
        {
            /// <summary>
            /// 背景とブロックを出さず、本当に矢印だけ
            /// </summary>
            OnlyArrow,
            /// <summary>
            /// 本当に矢印＋タップできる対象にボタンを重ねがけして対象をタップする
            /// </summary>
            Block,
            /// <summary>
            /// Blockに加えて矢印のタップ確認対象を対象でなく、ボタン自体にする
            /// </summary>
            BlockAndNotTellTgt,
        }

        [SerializeField]
        private InputSystem.SystemButtonListener sysBtnLsnr_;
        [SerializeField]
        CanvasGroup rootCG_;
        [SerializeField]
        RectTransform top_;
        [SerializeField]
        RectTransform bottom_;
        [SerializeField]
        RectTransform left_;
        [SerializeField]
        RectTransform right_;
        [SerializeField]
        UITextEx text_;
        [SerializeField]
        GameObject bg_;
        [SerializeField]
        RectTransform arrow_;

        [SerializeField]
        UIFlipButton btn_;

        [SerializeField]
        Animator mainAnim_;
        
        /// <summary>
        /// Component types are tried in this order and the first one found wins; a target with none
        /// of them only logs a warning and sets nothing up.
        /// </summary>
        public void setup(Target target, string desc, bool hFlip, Mode mode, Action onFinish)
        {
            var uiFlipBtn = target.comp<UIFlipButton>();
            if (uiFlipBtn)
            {
                setup(uiFlipBtn, desc, hFlip, mode, onFinish);
                return;
            }

            var catalogHolderElem = target.comp<CatalogHolder.Elem>();
            if (catalogHolderElem)
            {
                setup(catalogHolderElem, desc, hFlip, mode, onFinish);
                return;
            }

            var tabButtonElem = target.comp<Common.UI.TabButton.Elem>();
            if (tabButtonElem)
            {
                setup(tabButtonElem, desc, hFlip, mode, onFinish);
                return;
            }

            var itemshop = target.comp<CatalogHolder.ElemSmpl>();
            if (itemshop)
            {
                setup(itemshop, desc, hFlip, mode, onFinish);
                return;
            }

            Diagnostics.Error.warn("");
        }

        public void setup(UIFlipButton target, string desc, bool hFlip, Mode mode, Action onFinish)
        {
            var tgt_r = (RectTransform)target.gameObject.transform;
            // The target's child named "animRoot" is written into btn_'s private animRoot_ field.
            var animRoot = (RectTransform)tgt_r.Find("animRoot");
            {
                var animRoot_f = typeof(UIFlipButton).GetField("animRoot_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                RectTransform rt = (RectTransform)animRoot_f.GetValue(btn_);
                rt = animRoot;
                animRoot_f.SetValue(btn_, rt);
            }
            {
                // 切り替わるオブジェクト更新
                var changeVisibleObjectList_f = typeof(UIFlipButton).GetField("changeVisibleObjectList_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // The array reference is assigned, so btn_ and the target share the same
                // ChangeVisibleInfo array.
                UIFlipButton.ChangeVisibleInfo[] infs = (UIFlipButton.ChangeVisibleInfo[])changeVisibleObjectList_f.GetValue(target);
                changeVisibleObjectList_f.SetValue(btn_, infs);
            }
            {
                // 半透明で表示したいサブイメージ一覧
                var fadeSubImages_f = typeof(UIFlipButton).GetField("fadeSubImages_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                object fadeSubImages = fadeSubImages_f.GetValue(target);
                fadeSubImages_f.SetValue(btn_, fadeSubImages);
            }
            // In BlockAndNotTellTgt mode no onClick is passed, so tapping btn_ does not invoke the
            // target's onClick. The target's click observable is only subscribed in OnlyArrow
            // mode.
            setupCore(tgt_r, desc, hFlip, mode,
                mode == Mode.BlockAndNotTellTgt ? null : new System.Action(delegate ()
                {
                    target.onClick.Invoke();
                }),
                onFinish, target.OnClickAsObservable());
        }

        public void setup(CatalogHolder.Elem target, string desc, bool hFlip, Mode mode, Action onFinish)
        {
            var holder = target.Parent;
            var animRoot = (RectTransform)target.rectTransform.Find("animRoot");
            {
                var animRoot_f = typeof(UIFlipButton).GetField("animRoot_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                RectTransform rt = (RectTransform)animRoot_f.GetValue(btn_);
                rt = animRoot;
                animRoot_f.SetValue(btn_, rt);
            }
            // A tap is forwarded by calling forceTap on the parent cast to ScrollHolder_Old. No
            // observable is passed, so setupCore makes no subscription to taps on the real target.
            setupCore(target.rectTransform, desc, hFlip, mode,
                mode == Mode.BlockAndNotTellTgt ? null : new System.Action(delegate ()
                {
                    ((CatalogHolder.ScrollHolder_Old)target.Parent).forceTap(target.Info);
                }),
                onFinish, null);
        }

        public void setup(Common.CatalogHolder.ElemSmpl target, string desc, bool hFlip, Mode mode, Action onFinish)
        {
            var holder = target.Parent;
            var animRoot = (RectTransform)target.rectTransform.Find("animRoot");
            {
                var animRoot_f = typeof(UIFlipButton).GetField("animRoot_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                RectTransform rt = (RectTransform)animRoot_f.GetValue(btn_);
                rt = animRoot;
                animRoot_f.SetValue(btn_, rt);
            }
            // Same as the CatalogHolder.Elem overload, except the parent is cast to
            // ScrollHolderSmpl.
            setupCore(target.rectTransform, desc, hFlip, mode,
                mode == Mode.BlockAndNotTellTgt ? null : new System.Action(delegate ()
                {
                    ((CatalogHolder.ScrollHolderSmpl)target.Parent).forceTap(target.Info);
                }),
                onFinish, null);

        }

        public void setup<T>(ElementBase<T> target, string desc, bool hFlip, Mode mode, Action onFinish) where T : class
        {
            var holder = target.Parent;
            var animRoot = (RectTransform)target.rectTransform.Find("animRoot");
            {
                var animRoot_f = typeof(UIFlipButton).GetField("animRoot_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                RectTransform rt = (RectTransform)animRoot_f.GetValue(btn_);
                rt = animRoot;
                animRoot_f.SetValue(btn_, rt);
            }
            // onClick is always null here, so a tap on btn_ only hides the arrow and calls
            // onFinish.
            setupCore(target.rectTransform, desc, hFlip, mode,
                null, onFinish,
                null);
        }

        public void setup(Common.UI.TabButton.Elem target, string desc, bool hFlip, Mode mode, Action onFinish)
        {
            // onClick is set even in BlockAndNotTellTgt mode: the tab is still selected and the
            // sound plays, and only the onChanged notification is skipped.
            setupCore(target.rectTransform, desc, hFlip, mode,
                new System.Action(delegate ()
                {
                    Sound.Player.playSE("common_tab_tap");

                    int oldTabIndex = target.Parent.selectedIndex;
                    target.Parent.selectedIndex = target.Index;

                    if (mode != Mode.BlockAndNotTellTgt)
                    {
                        target.Parent.onChanged?.Invoke(oldTabIndex, target.Index);
                    }
                }),
                onFinish, UpdateAsObservable().First((_) => (target.Parent.selectedIndex == target.Index)));
        }

        /// <summary>
        /// Text-only variant with no target: the message key is "TUTO_MSG_" plus desc, btn_ is
        /// hidden, raycasts pass through and the system button listener is forced off.
        /// </summary>
        public void setup(string desc)
        {
            text_.text =  Configs.getMessageStr("TUTO_MSG_" + desc);
            btn_.gameObject.SetActive(false);
            rootCG_.blocksRaycasts = false;
            sysBtnLsnr_.setForceDisabled(true);
        }

        public void hide()
        {
            if (this == null || gameObject == null)
            {
                return; // 先に消されることがあるので
            }

            // Clearing isVis_ stops the OnlyArrow subscription from firing again, and nulling
            // updater_ stops repositioning. Disabling btn_ stops it from handling more clicks.
            isVis_ = false;
            mainAnim_.SetBool(AnimNHash.Visible, false);
            btn_.enabled = false;
            updater_ = null;
        }

        Action updater_;
        bool isVis_ = true;

        void Update()
        {
            updater_?.Invoke();
            // hide sets the Visible parameter to false, and the object destroys itself once the
            // animator's current state is Hidden.
            if (mainAnim_.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimNHash.Hidden)
                DestroyImmediate(gameObject);
        }

        void setPosition(RectTransform targetRect, bool hFlip)
        {
            Vector2 targetSize;
            {
                var tgt_r = targetRect;
                targetSize = ((RectTransform)tgt_r).rect.size;
            }


            // CanvasオブジェクトのあるゲームオブジェクトからCanvasコンポーネントを取得
            Canvas canvas = Game.Instance.GetComponent<Canvas>();
            // 取得したCanvasからレンダーカメラを取得
            Camera rendCamera = canvas.worldCamera;


            // ターゲットのRectTransformのスクリーン座標
            Vector2 pos = RectTransformUtility.WorldToScreenPoint(rendCamera, targetRect.position);

            Vector2 screenSiz;
            {
                // Sizes are measured in the parent's rect units, which is the space the panel
                // sizes below use.
                var rootView = (RectTransform)rectTransform.parent;
                screenSiz = rootView.rect.size;
            }


            // ピクセルサイズ表記を調整
            pos *= screenSiz.x / rendCamera.pixelRect.width;



            // Example: screen 1080x1920, target 200x100 with pivot 0.5 at (540,960). top_ gets
            // height 910, which is the distance from the target's top edge to the screen top.
            // bottom_ gets 910, the target's bottom edge. left_ and right_ sit at y 910 with
            // height 100 and sizeDelta.x of -640 each.
            top_.sizeDelta = new Vector2(0, screenSiz.y - pos.y - targetSize.y * (1f - targetRect.pivot.y));
            bottom_.sizeDelta = new Vector2(0, pos.y - targetSize.y * targetRect.pivot.y);
            left_.anchoredPosition = new Vector2(0, pos.y - targetSize.y * targetRect.pivot.y);
            right_.anchoredPosition = new Vector2(0, pos.y - targetSize.y * targetRect.pivot.y);
            // -(screen width minus the target's left edge). With the numbers above, 1080-440 gives
            // -640, and right_ likewise takes -(target's right edge, 640).
            left_.sizeDelta = new Vector2(-(screenSiz.x - pos.x + targetSize.x * targetRect.pivot.x), targetSize.y);
            right_.sizeDelta = new Vector2(-(pos.x + targetSize.x * (1f - targetRect.pivot.x)), targetSize.y);
            btn_.transform.position = targetRect.position;
            // btn_ is first put at the target's pivot, then shifted by (0.5-pivot)*size to the
            // target's centre. Pivot (0,1) on a 200x100 target shifts it by (+100,-50).
            btn_.transform.localPosition += new Vector3((0.5f - targetRect.pivot.x) * targetSize.x, (0.5f - targetRect.pivot.y) * targetSize.y);
            ((RectTransform)btn_.transform).sizeDelta = targetSize;
            arrow_.localScale = new Vector3(arrow_.localScale.x, hFlip ? 1 : -1, arrow_.localScale.z);
        }


        void setupCore(RectTransform trans, string desc, bool hFlip, Mode mode, Action onClick, Action onFinish, UniRx.IObservable<UniRx.Unit> checkClickedSt)
        {
            // The closure keeps the target, so each Update re-lays the mask over the target's
            // current position, and it does nothing once the target is gone.
            updater_ = () =>
            {
                if (trans == null || trans.gameObject == null)
                {
                    return;
                }
                setPosition(trans, hFlip);
            };
            // Run once right away so the layout is correct before the first Update.
            updater_();

            bg_.SetActive(desc != null);
            // The background is shown only when there is a description, and the text is the
            // message for key "TUTO_MSG_" plus desc.
            text_.text = desc != null ? Configs.getMessageStr("TUTO_MSG_" + desc) : string.Empty;
            // OnlyArrow lets input pass through to the real UI and disables the system button
            // listener. Every other mode blocks raycasts through the root group.
            rootCG_.blocksRaycasts = mode != Mode.OnlyArrow;
            sysBtnLsnr_.setForceDisabled(mode == Mode.OnlyArrow);

            // In OnlyArrow mode a tap on the real target finishes the tutorial step, with isVis_
            // making sure hide and onFinish run only once. AddTo ties the subscription to this
            // GameObject's lifetime.
            if (mode == Mode.OnlyArrow && checkClickedSt != null)
            {
                checkClickedSt
                    .Subscribe((_) =>
                    {
                        if (isVis_)
                        {
                            hide();
                            onFinish();
                        }
                    })
                    .AddTo(gameObject);
            }

            // 押したときじゃなくて終わった時に消して連打防止
            btn_.OnClickAsObservable()
                .Select(_ =>
                {
                    // onClick runs in the frame of the click, while hide and onFinish wait one
                    // frame through DelayFrame.
                    onClick?.Invoke();
                    return this;
                })
                    .DelayFrame(1)
                    .Subscribe(_ =>
                    {
                        hide();
                        onFinish();
                    })
                    .AddTo(gameObject);
        }
    }
}
