/*
 * Links battle actions to key or pad bindings and fires the UI button callbacks registered for
 * them. Awake stores the static instance and fills battleKeys_ from KeyBind.Manager. UI code then
 * registers buttons and callbacks through setupButton. Update refreshes each InputParam through a
 * chain of gates (scenario mode, running camera, hidden UI, not in action) and sends every
 * key-down to executeButton. executeButton checks whether the button is active and the pause and
 * Battle flags before it invokes the callback. getKey, getKeyDown and getKeyUp read the state of a
 * binding as last refreshed by Update.
 */
using UnityEngine;
using Common;
using UI;
using WebApi.Decoder;
using System.Linq;
namespace BattleUI
{
    public sealed class BattleInput:MonoBehaviourEx
    {
        /// <summary>
        /// Pairs a UI button with the callback executeButton invokes for it.
        /// </summary>
        public class BattleButton
        {
            public UIButtonEx button;
            public UnityEngine.Events.UnityAction func;
            public BattleButton(UIButtonEx button, UnityEngine.Events.UnityAction func)
            {
                this.button = button;
                this.func = func;
            }
        }

        /// <summary>
        /// Each value indexes both buttonParam_ and battleKeys_. None and Max are sentinels: the
        /// range checks reject any type &lt;= None or &gt;= Max.
        /// </summary>
        public enum ButtonType
        {
            None = 0,
            Lock = 1,
            Lock_L = 2,
            Lock_R = 3,
            SkillTop = 4,
            SkillButtom = 5,
            SkillSp = 6,
            Change = 7,
            Change1 = 8,
            Change2 = 9,
            Supporter = 10,
            Combat = 11,
            Tap = 12,
            Assist = 13,
            Pause = 14,
            Continue = 15,
            Snap = 16,
            Defensive = 17,            
            Max = 18,
        }
        public enum ExceptionType
        {
            NiceShot = 0,
            Max = 1
        }
        /// <summary>
        /// Slots stay null until setupButton fills them, and executeButton skips null slots.
        /// </summary>
        private BattleButton[] buttonParam_ = new BattleButton[(int)ButtonType.Max];
        private InputParam[] battleKeys_ = new InputParam[(int)ButtonType.Max];

        //// keybind変更で例外的に扱う可能性のあるキー
        //// 変更できないことにしたが将来的にはこちらの方法で
        private InputParam[] exceptKeys_ = new InputParam[(int)ExceptionType.Max];
        /// <summary>
        /// Set by Awake and cleared by OnDestroy, so Instance is null while no BattleInput exists.
        /// </summary>
        private static BattleInput instance_g = null;
        public static BattleInput Instance
        {
            get { return instance_g; }
        }
        public static bool reverseAssistButton_g = false;
        /// <summary>
        /// Input counts as disabled whenever the game is in Scenario execute mode.
        /// </summary>
        public static bool isEnableInput_g
        {
            get { return (Game.executeMode_g != Game.ExecuteMode.Scenario); }
        }
        void Awake()
        {
            instance_g = this;
            setupKeyBind();
        }
        void OnDestroy()
        {
            instance_g = null;
        }

        /// <summary>
        /// The gates run in a fixed order. Exception keys refresh first. If the camera manager is
        /// missing or running, or the battle UI is missing or hidden, only Tap refreshes. When the
        /// battle is not in action nothing else refreshes. Every binding is refreshed only after
        /// all these gates pass.
        /// </summary>
        void Update()
        {
            if (!isEnableInput_g)
            {
                return;
            }
            //// 今回変更不可扱いでどこにかかれるかわからないのでglobal inputのほうにいれとく
            for (int n = 0; n < (int)ExceptionType.Max; ++n)
            {
                exceptKeys_[n].update();
            }
            //// Camera中は操作を不可
            LiveCameraManager live_cm = BattleCameraSwitcher.Instance?.getLiveCameraManager();
            // A missing camera manager is treated the same as a running camera.
            if (null == live_cm || live_cm.IsRunning)
            {
                battleKeys_[(int)ButtonType.Tap].update();
                return;
            }

            //// GameのUIが非表示の時は操作を不可
            var battle_ui_ctrl = BattleUICtrl.Instance;
            if (null == battle_ui_ctrl || !battle_ui_ctrl.IsVisible)
            {
                battleKeys_[(int)ButtonType.Tap].update();
                return;
            }

            //// ポーズ中なのでキー取得せずに終了
            if (!Battle.Instance.IsInAction)
            {
                return;
            }
            // Index 0 (None) is never assigned in setupKeyBind, so the null check below skips it.
            for (int n = 0; n < (int)ButtonType.Max; ++n)
            {
                if (null == battleKeys_[n])
                {
                    continue;
                }
                //// このタイミングで入力取得
                battleKeys_[n].update();
                if (!battleKeys_[n].getKeyDown())
                {
                    continue;
                }
                // Continue shares the Pause binding, so one press reaches both slots.
                // executeButton lets Pause run only when not paused, and Continue only when paused
                // with the UI enabled.
                executeButton(n);
            }
        }
        void setupExecption()
        {
            // NiceShot is built from the SkillSp binding, so it must run after that slot is
            // assigned.
            exceptKeys_[(int)ExceptionType.NiceShot] = new InputParam(battleKeys_[(int)ButtonType.SkillSp]);
        }
        void setup()
        {
        }
        /// <summary>
        /// Loads the saved bindings, then fetches each one by its ButtonType integer. Lock,
        /// Defensive and Snap get an InputParam with no codes. setupExecption comes last because it
        /// reads the SkillSp slot.
        /// </summary>
        void setupKeyBind()
        {
            var m = Singleton<KeyBind.Manager>.Instance;
            m.load();
            battleKeys_[(int)ButtonType.Lock] = new InputParam(
                InputSystem.GameInput.PeripheralCode.None, KeyCode.None, KeyCode.None);
            battleKeys_[(int)ButtonType.Lock_L] = m.getAssignedParam((int)ButtonType.Lock_L);
            battleKeys_[(int)ButtonType.Lock_R] = m.getAssignedParam((int)ButtonType.Lock_R);
            battleKeys_[(int)ButtonType.SkillTop] = m.getAssignedParam((int)ButtonType.SkillTop);
            battleKeys_[(int)ButtonType.SkillButtom] = m.getAssignedParam((int)ButtonType.SkillButtom);
            battleKeys_[(int)ButtonType.SkillSp] = m.getAssignedParam((int)ButtonType.SkillSp);
            battleKeys_[(int)ButtonType.Change] = m.getAssignedParam((int)ButtonType.Change);
            battleKeys_[(int)ButtonType.Change1] = m.getAssignedParam((int)ButtonType.Change1);
            battleKeys_[(int)ButtonType.Change2] = m.getAssignedParam((int)ButtonType.Change2);
            battleKeys_[(int)ButtonType.Supporter] = m.getAssignedParam((int)ButtonType.Supporter);
            //// combat設定を取得
            battleKeys_[(int)ButtonType.Combat] = m.getAssignedParam((int)ButtonType.Combat);
            //// カメラタップ初期化
            battleKeys_[(int)ButtonType.Tap] = m.getAssignedParam((int)ButtonType.Tap);
            //// アシスト初期化
            battleKeys_[(int)ButtonType.Assist] = m.getAssignedParam((int)ButtonType.Assist);
            battleKeys_[(int)ButtonType.Defensive] = new InputParam(
                InputSystem.GameInput.PeripheralCode.None, KeyCode.None, KeyCode.None);
            battleKeys_[(int)ButtonType.Pause] = m.getAssignedParam((int)ButtonType.Pause);
            // Continue takes the Pause binding, not a binding of its own.
            battleKeys_[(int)ButtonType.Continue] = m.getAssignedParam((int)ButtonType.Pause);
            battleKeys_[(int)ButtonType.Snap] = new InputParam(
                InputSystem.GameInput.PeripheralCode.None, KeyCode.None, KeyCode.None);
            //// 例外的に付与したkey割り当て
            setupExecption();
            return;
        }
        /// <summary>
        /// In demo mode it does nothing. Otherwise the decision starts from whether the button's
        /// GameObject is active, and pause and Battle state can then only switch it off.
        /// </summary>
        void executeButton(int type)
        {
            if (Battle.Instance.IsDemo) { return; }
            if (type <= (int)ButtonType.None || type >= (int)ButtonType.Max)
            {
                return;
            }
            var button = buttonParam_[type];
            if (null == button || null == button.button || null == button.button.gameObject || null == button.func)
            {
                return;
            }
            bool flag = false;
            //// このメソッドの呼び出し時に有効化なのでアクティブの場合は有効と判定
            flag = flag || button.button.gameObject.activeSelf;
            //// ButtonUIの操作部分は
            //// Battle.IsEnableUIで操作が有効か監視
            //// ポーズ中ステータス中は行わないようにしている
            switch (type)
            {
                case (int)ButtonType.Pause:
                    if (AppTime.Instance.IsPause)
                    { flag = false; }
                    break;
                case (int)ButtonType.Continue:
                    if (!AppTime.Instance.IsPause || !Battle.Instance.IsEnableUI)
                    { flag = false; }
                    break;
                // Every other button needs the game unpaused and player input enabled.
                default:
                    if (AppTime.Instance.IsPause)
                    { flag = false; }
                    if (!Battle.Instance.IsEnablePlayerInput)
                    { flag = false; }
                    break;
            }
            if (flag)
            {
                button.func();
            }
        }
        /// <summary>
        /// A null button or callback is ignored and any earlier registration stays; a valid call
        /// replaces the slot for that type.
        /// </summary>
        public void setupButton(UIButtonEx button, UnityEngine.Events.UnityAction func, ButtonType type)
        {
            if (null == button || null == func)
            {
                return;
            }
            buttonParam_[(int)type] = new BattleButton(button, func);
            return;
        }
        /// <summary>
        /// Out-of-range types and disabled input both return false rather than throwing.
        /// </summary>
        public bool getKey(ButtonType type)
        {
            if (!isEnableInput_g)
            {
                return false;
            }
            if (type <= ButtonType.None || type >= ButtonType.Max)
            {
                return false;
            }
            return battleKeys_[(int)type].getKey();
        }
        public bool getKeyDown(ButtonType type)
        {
            if (!isEnableInput_g)
            {
                return false;
            }
            if (type <= ButtonType.None || type >= ButtonType.Max)
            {
                return false;
            }
            return battleKeys_[(int)type].getKeyDown();
        }
        public bool getKeyUp(ButtonType type)
        {
            if (!isEnableInput_g)
            {
                return false;
            }
            if (type <= ButtonType.None || type >= ButtonType.Max)
            {
                return false;
            }
            return battleKeys_[(int)type].getKeyUp();
        }
        /// <summary>
        /// Builds a multi-line debug text: the type name, the keyboard code and axis, the pad code
        /// and axis, then the current key and key-down state. Unlike getKey, it ignores
        /// isEnableInput_g.
        /// </summary>
        public string getButtonMessage(ButtonType type)
        {
            if (type <= ButtonType.None || type >= ButtonType.Max)
            {
                return null;
            }
            string msg = type.ToString() + "\n";
            var key = battleKeys_[(int)type];
            var k = key.Keyboard;
            msg += "key key: " + k.code.ToString() + "\n";
            msg += string.Format("key axis: {0} value: {1}\n",
                !string.IsNullOrEmpty(k.Axis) ? k.Axis : string.Empty, k.AxisValue.ToString());
            var p = key.Pad;
            msg += "pad key: " + p.code.ToString() + "\n";
            msg += string.Format("key axis: {0} value: {1}\n",
                !string.IsNullOrEmpty(p.Axis) ? p.Axis : string.Empty, p.AxisValue.ToString());
            msg += string.Format("sw / jst: {0} / {1}", key.getKey().ToString(), key.getKeyDown().ToString());
            return (msg);
        }


        /// <summary>
        /// With WASD enabled it reads the F-Horizontal axis instead. Input.GetAxis throws
        /// ArgumentException if the named axis is not defined in the Unity Input Manager.
        /// </summary>
        public float getAxisHorizontal()
        {
            string name = "Horizontal";
            if (InputParam.enableWASD_g)
            {
                name = "F-Horizontal";
            }
            return (Input.GetAxis(name));
        }
        public float getAxisVertical()
        {
            string name = "Vertical";
            if (InputParam.enableWASD_g)
            {
                name = "F-Vertical";
            }
            return (Input.GetAxis(name));
        }

        /// <summary>
        /// Reads the NiceShot key, which mirrors the SkillSp binding.
        /// </summary>
        public bool getKeyDownNiceShot()
        {
            return getExceptionKeyDown(ExceptionType.NiceShot);
        }

        //// 例外的に扱うbutton用API
        bool getExceptionKey(ExceptionType type)
        {
            if (!isEnableInput_g)
            {
                return false;
            }
            // Only the upper bound is checked, because NiceShot is 0 and the enum has no value
            // below it.
            if (type >= ExceptionType.Max)
            {
                return false;
            }
            return exceptKeys_[(int)type].getKey();
        }
        bool getExceptionKeyDown(ExceptionType type)
        {
            if (!isEnableInput_g)
            {
                return false;
            }
            if (type >= ExceptionType.Max)
            {
                return false;
            }
            return exceptKeys_[(int)type].getKeyDown();
        }
    }
}
