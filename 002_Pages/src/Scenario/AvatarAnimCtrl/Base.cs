/*
 * Drives one scenario avatar's animation through a small state machine. The constructor marks the
 * controller valid, stores the player, builds the machine and enters idle through reset. setHandle
 * must then bind an avatar, because update returns early while the handle is 0 or no avatar was
 * found for it. Each update ticks the machine only when isCtrl allows it, which here is just the
 * IsValid flag. Subclasses map motion names to animation states in setMotion, switch states in
 * trans, and use playAnim and setLookAtWeight from their state methods.
 */
using UnityEngine;


using StateMachineBase;

using Common.Avatar;

using Scenario.Character;
using Avatar = Scenario.Character.Avatar;
using AvatarBuilder = Common.Avatar.AvatarBuilder;

namespace Scenario.AvatarAnimCtrl
{
    public abstract class Base
    {
        /// <summary>
        /// Value passed to setLookAtMinY on the avatar's provider whenever setHandle finds a full
        /// avatar, builder and provider chain.
        /// </summary>
        const float lookAtLimitY_g = -4.0f;

        public bool IsValid { get; private set; }
        protected MyFSM state_;
        protected ScenarioPlayer player_;
        protected uint avatarHandle_;
        protected Avatar avatar_;
        protected GameObject avatarCenter_;

        public abstract void setMotion(string motion, string state);
        public abstract void trans(int motion);

        public Base(ScenarioPlayer parent)
        {
            IsValid = true;

            player_ = parent;
            state_ = new MyFSM();

            // reset is virtual and is called here, so a subclass override runs before the subclass
            // constructor has assigned its own fields.
            reset();
        }

        public void setValid(bool flag)
        {
            IsValid = flag;
        }

        /// <summary>
        /// ハンドル設定
        /// </summary>
        /// <param name="avatarHandle"></param>
        public void setHandle(uint avatarHandle)
        {
            avatarHandle_ = avatarHandle;
            // The lookup can return null for a handle with no linked model; avatarCenter_ is then
            // null too and the look-at setup below is skipped.
            avatar_ = player_.getLinkedAvatarModels(avatarHandle_);
            // The "center" node is the reference point that subclasses compare against the camera
            // height.
            avatarCenter_ = avatar_ == null ? null : avatar_.AvatarBuilder?.AvatarProvider?.getNodeObject("center");

            if (avatar_ == null) return;
            AvatarBuilder builder = avatar_.AvatarBuilder;
            if (builder == null) return;
            AliceAvatarProvider provider = builder.AvatarProvider;
            if (null == provider) return;
            provider.setLookAtMinY(true, lookAtLimitY_g);
        }

        public virtual void update()
        {
            // A handle of 0 counts as unbound, so nothing is ticked until setHandle stores a
            // non-zero handle.
            if (avatarHandle_ == 0) return;
            if (avatar_ == null) return;

            if (isCtrl())
            {
                state_.update();
            }
        }

        protected virtual bool isCtrl()
        {
            return IsValid;
        }

        public virtual void reset()
        {
            state_.transition(stateIdle);
        }

        // 再生
        protected virtual void playAnim(string state, float transitionDuration = 1.0f)
        {
            if (string.IsNullOrEmpty(state)) return;
            // Only the provider's Avatar is null-checked here, so this assumes AvatarBuilder and
            // AvatarProvider exist whenever avatar_ is set.
            if (avatar_ == null || null == avatar_.AvatarBuilder.AvatarProvider.Avatar) return;

            // A duration at or below float.Epsilon, such as the 0.0f used for frame-in, plays the
            // state at once; any larger value, e.g. the default 1.0f, cross-fades over that
            // duration.
            if (transitionDuration > float.Epsilon)
            {
                avatar_.AvatarBuilder.AvatarProvider.playAnimationCrossFade(state, transitionDuration);
            }
            else
            {
                avatar_.AvatarBuilder.AvatarProvider.playAnimation(state);
            }
        }

        // 視線設定
        protected virtual void setLookAtWeight(float ratio, float transDuration)
        {
            // The weight change goes through the player and is keyed by this controller's handle.
            player_.setAvatarLookAtWeight(avatarHandle_, ratio, transDuration);
        }

        // idle
        protected virtual int stateIdle(int state)
        {
            switch (state)
            {
                case StateMachine.State.Enter:
                    break;
                case StateMachine.State.Update:
                    break;
                case StateMachine.State.Exit:
                    break;
            }
            // Idle does nothing in any phase and always reports End.
            return StateMachine.State.End;
        }

        /// <summary>
        /// ステートマシーン
        /// </summary>
        protected class MyFSM : FSMBase
        {
        }
    }
}
