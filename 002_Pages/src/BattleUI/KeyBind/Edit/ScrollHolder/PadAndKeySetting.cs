/*
 * Drives one key-binding row that holds a gamepad button and a keyboard button. reset wires each
 * button to open CodeSelectWindow, and the chosen code goes to settingKeyBind. settingKeyBind asks
 * the input Manager which other button types already use that code. On a clash it opens
 * AlreadyCheckWindow, which clears the other entry, assigns this one and rebuilds the list through
 * the parent ScrollHolder. saveData writes the code into the row's InputParam, registers it with
 * the Manager and refreshes both labels, and the holding callbacks release the pressed buttons
 * once a long press or drag begins.
 */
using Common.PageLayout.BaseHolders;
using InputSystem;
using Sub.UI.FastScrollHolder;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
    public class PadAndKeySetting : Label
    {
        /// <summary>アサインボタン</summary>
        [SerializeField]
        private UIButtonEx padBtn_;

        /// <summary>アサインボタン</summary>
        [SerializeField]
        private UIButtonEx keyBtn_;


        /// <summary> Pad割当ボタンを操作可能にするか </summary>
        public static bool isEnablePadAssign_g;

        #region 変数

        /// <summary> テクスチャ管理者 </summary>
        private TexClusterForImage.ManagerRoot texClusterManager_;

        /// <summary> スクロールホルダ親 </summary>
        private ScrollHolder parent_;

        /// <summary> リセットしたか </summary>
        private bool isReset_;

        #endregion 変数

        #region 関数

        /// <summary>
        /// 事前設定
        /// </summary>
        public override void setup(TexClusterForImage.ManagerRoot texClusterManager, float indent)
        {
            base.setup(texClusterManager, indent);
            // Kept so the click handlers built in reset can pass it on to CodeSelectWindow.
            this.texClusterManager_ = texClusterManager;
        }

        /// <summary>
        /// 設定する
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="elemInfo"></param>
        public override void reset(Elem elem, ElemInfo elemInfo)
        {
            base.reset(elem, elemInfo);

            // The element's parent must be a ScrollHolder, or the cast throws; its WindowRoot
            // parents the windows and its Elements are searched for clashes.
            this.parent_ = (ScrollHolder)elem.Parent;

            #region Pad

            // Pad割当
            this.padBtn_.onClick.RemoveAllListeners();
            // Clearing the listeners first means a repeated reset leaves one handler per button,
            // bound to the latest elemInfo, instead of stacking them.
            this.padBtn_.onClick.AddListener(() =>
            {
                // ウィンドウを開く
                CodeSelectWindow.create(texClusterManager_, EditType.Joypad, elemInfo.buttonType, elemInfo.param, (type, keyCode) =>
                {
                    // 設定する

                    this.settingKeyBind(elemInfo, type, keyCode);
                }, (RectTransform)this.parent_.WindowRoot);
            });

            // controlModeがDisabled時
            this.padBtn_.OnClickDisabled.RemoveAllListeners();
            // Fires when the disabled button is clicked, and shows a toast whose text comes from
            // Configs by message key.
            this.padBtn_.OnClickDisabled.AddListener(() =>
            {
                // トーストを表示
                Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("OPTION_MSG_KEYBIND_DISABLED_TOAST"));
            });

            // ラベルを登録
            this.padBtn_.setLabel(Manager.getDispPeripheralName(elemInfo.param.Pad.peripheral));
            // The static flag is read only here, so changing it affects a row only at its next
            // reset; the keyboard button has no such switch.
            if (isEnablePadAssign_g)
            {
                this.padBtn_.interactable = true;
            }
            else
            {
                this.padBtn_.interactable = false;
            }

            #endregion Pad

            #region Key

            // Key割当
            this.keyBtn_.onClick.RemoveAllListeners();
            this.keyBtn_.onClick.AddListener(() =>
            {
                // ウィンドウを開く
                CodeSelectWindow.create(texClusterManager_, EditType.Keyboard, elemInfo.buttonType, elemInfo.param, (type, keyCode) =>
                {
                    // 設定する

                    this.settingKeyBind(elemInfo, type, keyCode);
                }, (RectTransform)this.parent_.WindowRoot);
            });

            // controlModeがDisabled時
            this.keyBtn_.OnClickDisabled.RemoveAllListeners();
            this.keyBtn_.OnClickDisabled.AddListener(() =>
            {
                // トーストを表示
                Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("OPTION_MSG_KEYBIND_DISABLED_TOAST"));
            });

            // ラベルを登録
            this.keyBtn_.setLabel(Manager.getDispKeyName(elemInfo.param.Keyboard.code));

            #endregion Key
        }

        /// <summary>
        /// 別のボタンで使われているかチェックして設定する
        /// </summary>
        /// <param name="elemInfo"></param>
        /// <param name="editType"></param>
        /// <param name="keyCode"></param>
        private void settingKeyBind(ElemInfo elemInfo, EditType editType, int keyCode)
        {
            Manager manager = Singleton<Manager>.Instance;

            // 別のボタンの割当かチェック
            int[] checkButtonTypes = null;
            string name = null;
            if (editType == EditType.Joypad)
            {
                // Both branches cast the int code to the edited device's enum, getting the button
                // types already holding it and its display name for the confirm window.
                checkButtonTypes = manager.checkAssignedPeripheralCode((InputSystem.GameInput.PeripheralCode)keyCode);
                name = Manager.getDispPeripheralName((InputSystem.GameInput.PeripheralCode)keyCode);
            }
            else
            {
                checkButtonTypes = manager.checkAssignedKeyCode((KeyCode)keyCode);
                name = Manager.getDispKeyName((KeyCode)keyCode);
            }

            // 自分自身の割当はチェックから除外する
            var isAssigned = 0 < checkButtonTypes.Where(a => a != (int)elemInfo.buttonType).Count();
            if (isAssigned)
            {
                // Only the first other user is offered for reassignment; if it has no row,
                // alInfo is null and saveData skips it.
                int otherType = checkButtonTypes.First(a => a != (int)elemInfo.buttonType);
                // Matching is by button type among the parent's elements, which are ElemInfo data
                // rather than row components.
                ElemInfo alInfo = parent_.Elements.FirstOrDefault(a => (int)a.buttonType == otherType);

                // 現在割り当てされているので確認ウィンドウを開く
                AlreadyCheckWindow.create(
                    (RectTransform)this.parent_.WindowRoot,
                    name,
                    alInfo?.label,
                    () =>
                    {
                        // alInfo is cleared before elemInfo is assigned; each saveData call
                        // rewrites this row's labels, so elemInfo's values are the ones left
                        // shown.
                        if (editType == EditType.Joypad)
                        {
                            // 割当解除
                            this.saveData(alInfo, editType, 0);

                            // 割り当てる
                            this.saveData(elemInfo, editType, keyCode);
                        }
                        else
                        {
                            // 割当解除
                            this.saveData(alInfo, editType, 0);

                            // 割り当てる
                            this.saveData(elemInfo, editType, keyCode);
                        }

                        // リストを再描画する
                        this.parent_.resetList();
                    },
                    () =>
                    {
                        // 何もしない
                    });
            }
            else
            {
                // 保存する
                this.saveData(elemInfo, editType, keyCode);
            }
        }

        /// <summary>
        /// データを保存する
        /// </summary>
        /// <param name="elemInfo"></param>
        /// <param name="editType"></param>
        /// <param name="keyCode"></param>
        private void saveData(ElemInfo elemInfo, EditType editType, int keyCode)
        {
            // Also covers a row with no InputParam; nothing is assigned or relabelled then.
            if (elemInfo == null || elemInfo.param == null)
            {
                return;
            }

            // コントローラ(キーボード)の割当を変更
            InputParam param = elemInfo.param;
            var isKey = editType == EditType.Keyboard;
            // For a keyboard edit the pad code is kept as it was; for a pad edit the new code
            // replaces it.
            InputSystem.GameInput.PeripheralCode pad = (InputSystem.GameInput.PeripheralCode)(isKey ? (int)param.Pad.peripheral : keyCode);
            // A keyboard edit writes slot 0 only when WASD is off; in every other case slot 0
            // keeps its current code.
            KeyCode key0 = (KeyCode)((isKey && !InputParam.enableWASD_g) ? keyCode : (int)param.getKeyboard(0).code);
            // With WASD on, a keyboard edit goes to slot 1 instead; pad edits and WASD-off
            // keyboard edits keep slot 1 as it was.
            KeyCode key1 = (KeyCode)(!isKey || !InputParam.enableWASD_g ? (int)param.getKeyboard(1).code : keyCode);
            // The three values are rebuilt together, so the slot not being edited is written back
            // unchanged.
            elemInfo.param.setup(pad, key0, key1);

            // Managerにアサインする
            Singleton<Manager>.Instance.assignParam((int)elemInfo.buttonType, elemInfo.param);

            // ラベルを更新する
            this.padBtn_.setLabel(Manager.getDispPeripheralName(elemInfo.param.Pad.peripheral));
            // Labels are set from elemInfo's param even when elemInfo is another row's data, as in
            // the clearing call.
            this.keyBtn_.setLabel(Manager.getDispKeyName(elemInfo.param.Keyboard.code));
        }

        /// <summary>
        /// ホールド開始通知
        /// </summary>
        public override void onHoldingBegin()
        {
            base.onHoldingBegin();

            // リセットフラグをOFF
            this.isReset_ = false;
        }

        /// <summary>
        /// ホールド中通知
        /// </summary>
        /// <param name="param"></param>
        public override void onHolding(FingerInput.DraggedParam param)
        {
            base.onHolding(param);

            // 長押しが成立したか、ドラッグしたなら
            if (!this.isReset_ && param.isCompHoldFirst || FingerInput.ShortTapMaxDragLengthScreen <= (param.dstPos - param.srcPos).sqrMagnitude)
            {
                // リセットフラグをON
                this.isReset_ = true;

                // Buttonを離す　スライド移動時にドラッグ表現をする
                this.padBtn_.pressReset();
                // Releasing both buttons mid-gesture stops the press from ending as a click while
                // the list is dragged.
                this.keyBtn_.pressReset();
            }
        }

        /// <summary>
        /// ホールド終了通知
        /// </summary>
        public override void onHoldingEnd()
        {
            // Clearing the flag lets the next hold trigger the long-press release again.
            base.onHoldingEnd();

            // リセットフラグをOFF
            this.isReset_ = false;
        }

        #endregion 関数
    }
}
