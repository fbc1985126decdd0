/*
 * Holds the battle assist options as a bit set plus a full-auto flag. updateFromOption rebuilds
 * them from the OptionParameters singleton, the properties read and edit individual bits, and
 * updateToOption writes the assist and target-change settings back.
 */
using Config;

namespace BattleUI
{
    /// <summary>オプションのフラグ管理</summary>
    public class UIOptionParam
    {
        [System.Flags]
        public enum Flag
        {
            /// <summary>Assist</summary>
            Assist = 0,
            /// <summary>ロック外を示す矢印</summary>
            OutLockArrow = (1 << 0),
            /// <summary>ロック内の矢印</summary>
            InLockChange = (1 << 1),
            /// <summary>マニュアル</summary>
            Manual = 0xffff,
        }

        /// <summary>オペレーションアシストに設定されているか</summary>
        public bool IsAssistMode
        {
            get
            {
                if (IsCompleteBattleOperationMode)
                {
                    return true;
                }
                // Any value other than exactly Manual counts as assist.
                return (flags_ != Flag.Manual) ? true : false;
            }
        }

        /// <summary>完全自動</summary>
        public bool IsCompleteBattleOperationMode { get { return isCompleteBattleOperationMode_; } }

        /// <summary>ロック外を示す矢印</summary>
        public bool HasFlagOutLock
        {
            get { return hasFlag(Flag.OutLockArrow); }
            set { setFlag(Flag.OutLockArrow, value); }
        }
        /// <summary>ロック内の矢印</summary>
        public bool HasFlagInLock
        {
            get { return hasFlag(Flag.InLockChange); }
            set { setFlag(Flag.InLockChange, value); }
        }

        /// <summary>フラグが立っているか</summary>
        public bool hasFlag(int index)
        {
            // Takes a bit index, not a flag value: index 1 tests InLockChange.
            var flag = (Flag)(1 << index);
            return hasFlag(flag);
        }

        /// <summary>フラグを立てる</summary>
        public void setFlag(Flag flag, bool isActive)
        {
            if (isActive)
                flags_ |= flag;
            else
                flags_ = flags_ & ~flag;
        }

        private bool hasFlag(Flag flag)
        {
            // True only when every bit of flag is set.
            return (flags_ & flag) == flag;
        }
        /// <summary>Configから設定を読取り</summary>
        public void updateFromOption()
        {
            var o = Singleton<OptionParameters>.Instance;

            // Starts from an empty set on each read, so nothing from the previous read survives.
            flags_ = Flag.Assist;
            isCompleteBattleOperationMode_ = false;

            if (o.IsCompleteBattleOperation.Value)
            {
                // Set only while full auto is selected; cleared above on every read.
                isCompleteBattleOperationMode_ = true;
                //自動
                setFlag(Flag.OutLockArrow, true);
                //ロック中の矢印を表示
                setFlag(Flag.InLockChange, true);
                return;
            }
            //フラグ有りか判定
            setFlag(Flag.InLockChange, o.IsBattleEnableTargetChangeButton.Value);
            if (!o.IsBattleOperationAssistance.Value)
            {
                //アシストしない
                flags_ = Flag.Manual;
            }
        }

        /// <summary>Configへ保存</summary>
        public void updateToOption()
        {
            var o = Singleton<OptionParameters>.Instance;

            if (IsAssistMode)
            {
                // Written only in assist mode, because under Manual HasFlagInLock is always true.
                o.IsBattleEnableTargetChangeButton.Value = HasFlagInLock;
            }
            // Saves IsAssistMode the same way round that updateFromOption reads this option.
            o.IsBattleOperationAssistance.Value = IsAssistMode;
        }

        /// <summary>完全自動に設定されているか</summary>
        bool isCompleteBattleOperationMode_ = false;

        /// <summary>フラグ管理</summary>
        Flag flags_ = Flag.Manual;
    }
}
