/*
 * Arrow button that moves to the next map. A tap calls the callback directly when the area is
 * complete and asks for confirmation first when it is not; a tap while disabled shows a toast.
 * setBtnVis sets the button's interactable state, its visibility and the Animator's IsValid flag,
 * using the map table's final-map flag; on a final map the button is hidden. setup wires the
 * listeners, and resetup or setIsValid change the callback and state later.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UI;
namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.NextMapBtn
    {
        /// <summary>
        /// 次のマップへ遷移する矢印ボタン
        /// </summary>
        [AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/NextMapBtn/Body")]
        public sealed class Body : MonoBehaviourEx
        {
            [SerializeField] Animator anim_ = null;
            [SerializeField] UIFlipButton btn_ = null;

            /// <summary>
            /// Animator parameter hashes, built on the first setup and shared by every instance.
            /// </summary>
            private static ANHash aNHash_g = null;

            /// <summary>
            /// ボタン情報
            /// </summary>
            private class ANHash
            {
                public readonly int enableBegin;
                public readonly int isValid;

                /// <summary>
                /// コンストラクタ
                /// </summary>
                public ANHash()
                {
                    // The hashes are computed once here rather than on every state change.
                    this.enableBegin = Animator.StringToHash("Enable_Begin");
                    this.isValid = Animator.StringToHash("IsValid");
                }
            }

            private System.Action onTapped_ = null;

            #region Public methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="maphash"></param>
            /// <param name="onTapped"></param>
            /// <param name="isAreaComp"></param>
            /// <param name="isValid"></param>
            public void setup(uint maphash, System.Action onTapped, System.Func<bool> isAreaComp, bool isValid)
            {
                if (aNHash_g == null)
                {
                    aNHash_g = new ANHash();
                }
                // The click handlers read onTapped_ when the tap happens, so resetup can swap the
                // callback without adding listeners again.
                onTapped_ = onTapped;
                // Each setup call adds one more listener, so calling setup twice would run this
                // handler twice per tap; resetup changes only the callback and the visuals.
                btn_.onClick.AddListener(() =>
                    {
                        // isAreaComp is evaluated at tap time, not when setup runs.
                        if (isAreaComp())
                        {
                            onTapped_?.Invoke();
                        }
                        else
                        {
                            Sub.UI.SimpleWindow.SimpleDialog.create(
                            FramePageController.WindowRoot,
                            Configs.getMessageStr("P_QUESTTOP_MSG_FRONTIER_MAPNEXT_TITLE"),
                            Configs.getMessageStr("P_QUESTTOP_MSG_FRONTIER_MAPNEXT_DESC"),
                            (_self) =>
                            {
                                // No closes the dialog without moving; Yes calls whatever
                                // onTapped_ holds at that moment.
                                return new Sub.UI.SimpleWindow.SimpleDialog.ButtonInfo[]
                                {
                                        new Sub.UI.SimpleWindow.SimpleDialog.ButtonInfo(
                                        Configs.getMessageStr("SYSTEM_MSG_DIALOG_NO")
                                       ,(_1) => { return true; }
                                       ,Sub.UI.SimpleWindow.SimpleDialog.ButtonInfo.ShapeType.Negative
                                       ,true
                                       , "button_negative")
                                       ,new Sub.UI.SimpleWindow.SimpleDialog.ButtonInfo(
                                        Configs.getMessageStr("SYSTEM_MSG_DIALOG_YES")
                                       ,(_1) => {
                                           onTapped_?.Invoke();
                                           return true;
                                       }
                                       ,Sub.UI.SimpleWindow.SimpleDialog.ButtonInfo.ShapeType.Positive,
                                       true)
                                };
                            },
                            (_self) => { return true; },
                            -1
                            );
                        }
                    });
                // A tap while the button is not interactable shows a toast instead of moving.
                btn_.OnClickDisabled.AddListener(() => {
                    Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_FRONTIER_NEXT_BTN_DISABLE"));
                });
                // The first call uses isFirst true, so no enable animation plays during setup.
                this.setBtnVis(maphash, isValid);
            }

            /// <summary>
            /// 再構築
            /// </summary>
            /// <param name="onTapped"></param>
            /// <param name="isValid"></param>
            public void resetup(uint maphash, System.Action onTapped, bool isValid)
            {
                this.onTapped_ = onTapped;
                // Like setup, this uses isFirst true, so no enable animation plays.
                setBtnVis(maphash, isValid);
            }

            /// <summary>
            /// 進行状況でボタンの有効を設定する
            /// </summary>
            /// <param name="isValid"></param>
            public void setIsValid(uint maphash, bool isValid)
            {
                // Skips when the requested state equals the current interactable state. On the
                // final map interactable stays false, so a request for true passes this check but
                // still ends invalid.
                if (isValid == this.btn_.interactable)
                {
                    return;
                }
                this.setBtnVis(maphash, isValid, false);
            }

            /// <summary>
            /// ボタンの見た目を切り替える
            /// </summary>
            /// <param name="isValid"></param>
            /// <param name="isFirst"></param>
            private void setBtnVis(uint maphash, bool isValid, bool isFirst = true)
            {
                var isFinalMap = Singleton<Frontier_MapTableAccessor>.Instance.getIsFinalMap(maphash);
                // A final map is never valid, e.g. isValid true on the final map gives false, and
                // the button is hidden.
                var newIsValid = isValid && !isFinalMap;
                anim_.SetBool(aNHash_g.isValid, newIsValid);
                if (!isFirst)
                {
                    // This check reads interactable before it is updated below; if the assignment
                    // moved above it, the enable animation would never play.
                    if (newIsValid && !btn_.interactable)
                    {
                        // 変化したときだけ入る
                        anim_.Play(aNHash_g.enableBegin, 0, 0f);
                    }
                }
                btn_.interactable = newIsValid;
                // Visibility depends only on the final-map flag, so on any other map the button
                // stays shown even while invalid.
                btn_.gameObject.SetActive(!isFinalMap);
            }
            #endregion
        }
    }
}
