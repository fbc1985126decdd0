/*
 * Home-screen avatar controller: setMotion fills a table from scenario motion keys to animation
 * state names, and trans or the states themselves move the machine between idle, low-camera,
 * costume-change, frame-in and frame-out. Idle checks on each update whether the camera has
 * dropped below the avatar's "center" node and then enters low-camera, which plays its pose and
 * fades the gaze out, returning to idle with the idle animation and full gaze once the camera is
 * no longer below. Frame-in plays at once, turns the spring manager off for a frame, and returns
 * to idle when the avatar's motion ends. Nothing is controlled while no avatar is focused or while
 * the home stage's scenario player is playing.
 */
using UnityEngine;

using System.Collections.Generic;

using UniRx;

using Scenario.Home;

namespace Scenario.AvatarAnimCtrl
{
    public class HomeCtrl : Base
    {
        /// <summary>
        /// アニメーションコマンド
        /// </summary>
        public enum Motion
        {
            /// <summary>
            /// Values arrive in trans as ints; None and the walk and vod values have no case there,
            /// so trans ignores them.
            /// </summary>
            None = 0,   // なし
            Idle,
            LowCamera,
            ChangeCostume,
            FrameIn,
            FrameOut,
            WalkBack2,
            WalkIn,
            VodBack2,
            VodIn,
        }

        // シーンプレイヤー
        private ScenarioPlayerHome homePlayer_;

        // アニメーションリスト
        private Dictionary<Motion, string> motionList_;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="player"></param>
        public HomeCtrl(ScenarioPlayerHome player)
            : base(player)
        {
            homePlayer_ = player;

            // Only five motions get entries, each null until setMotion stores a name; playAnim
            // skips null or empty names, so an unset motion plays nothing.
            motionList_ = new Dictionary<Motion, string>()
            {
                {Motion.Idle, null},                    // 待機
                {Motion.LowCamera, null},               // カメラより低い
                {Motion.ChangeCostume, null},           // 着替え中
                {Motion.FrameIn, null},                 // 登場
                {Motion.FrameOut, null},                // 退場
            };

            // Replaces the machine the base constructor built, so this controller starts on a
            // fresh FSM that the following reset puts into this class's idle state.
            state_ = new MyFSM();

            reset();
        }

        /// <summary>
        /// モーションの設定
        /// </summary>
        /// <param name="motion"></param>
        /// <param name="state"></param>
        public override void setMotion(string motion, string state)
        {
            // Unknown keys are ignored, and a repeated key overwrites the state name stored
            // earlier.
            switch (motion)
            {
                   // 通常待機
                case "idle":
                    motionList_[Motion.Idle] = state;
                    break;
                // カメラより下
                case "low_camera":
                    motionList_[Motion.LowCamera] = state;
                    break;
                // 着替え待機
                case "change_costume":
                    motionList_[Motion.ChangeCostume] = state;
                    break;
                // 登場
                case "frame_in":
                    motionList_[Motion.FrameIn] = state;
                    break;
                // 退場
                case "frame_out":
                    motionList_[Motion.FrameOut] = state;
                    break;
               
            }
 
        }

        /// <summary>
        /// 遷移
        /// </summary>
        /// <param name="motion"></param>
        public override void trans(int motion)
        {
            // An int that matches none of these cases, such as 0 or 6, leaves the current state
            // unchanged.
            switch ((Motion)motion)
            {
                // 待機
                case Motion.Idle:
                    state_.transition(stateIdle);
                    break;
                // カメラより下の座標
                case Motion.LowCamera:
                    state_.transition(stateLowCamera);
                    break;
                // 着替え
                case Motion.ChangeCostume:
                    state_.transition(stateChangeCostume);
                    break;
                // 登場
                case Motion.FrameIn:
                    state_.transition(stateFrameIn);
                    break;
                // 退場
                case Motion.FrameOut:
                    state_.transition(stateFrameOut);
                    break;
            }
        }

        /// <summary>
        /// リセット
        /// </summary>
        public override void reset()
        {
            // Runs twice during construction: once from the base constructor and once from this
            // class's constructor.
            state_.transition(stateIdle);
    }

        /// <summary>
        /// モーション中か
        /// </summary>
        /// <returns></returns>
        public bool isInMotion()
        {
            // Comparing with true turns a null anywhere in the chain into false, so an unbound
            // avatar never counts as being in motion.
            return avatar_?.AvatarBuilder?.AvatarProvider?.Avatar?.IsInMotion == true;
        }

        /// <summary>
        /// CTRL中か
        /// </summary>
        /// <returns></returns>
        protected override bool isCtrl()
        {
            // 操作対象がない場合は制御しない
            if (homePlayer_.FocusAvatarCtrl == null) return false;

            // アクション再生中はそっちを優先させる
            if (HomeStageManager.InstanceOrNull?.ScenarioPlayer?.IsPlaying == true) return false;

            return IsValid;
        }

        /// <summary>
        /// カメラより低い処理を行うかどうか
        /// </summary>
        /// <returns></returns>
        private bool isUnderCameraPos()
        {
            // Every missing piece returns false, which keeps idle out of low-camera and makes
            // low-camera and costume-change fall back to idle.
            if ( null == homePlayer_ ) return false;

            var camera = player_.TheaterStage?.cameraCtrl();
            if (null == camera) return false;
            if (null == avatarCenter_) return false;

            // FPSモード中は通常モードに戻さない
            if (homePlayer_.IsOtherCamMode) return false;

            Vector3 camPos = camera.transform.position;
            // Only heights are compared: a camera at y 0.8 and a center node at y 1.0 give true,
            // whatever the horizontal distance.
            return camPos.y < avatarCenter_.transform.position.y;
        }

        /// <summary>
        /// 待機
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        protected override int stateIdle(int state)
        {
            switch (state)
            {
                case StateMachine.State.Enter:
                    break;
                case StateMachine.State.Update:
                    // カメラの位置が自キャラより上にある場合
                    if (isUnderCameraPos() &&
                        !isInMotion() && isCtrl())
                    {
                        // The motion check delays the low-camera pose until any running motion has
                        // finished.
                        state_.transition(stateLowCamera);
                    }
                    break;
                case StateMachine.State.Exit:
                    break;
            }
            return StateMachine.State.End;
        }

        /// <summary>
        /// カメラより低い場合
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private int stateLowCamera(int state)
        {
            switch (state)
            {
                case StateMachine.State.Enter:
                    // The low pose cross-fades over 1.6, and the gaze weight drops to 0 over 5.0.
                    playAnim(motionList_[Motion.LowCamera], 1.6f);
                    setLookAtWeight(0.0f, 5.0f);
                    break;
                case StateMachine.State.Update:
                    // カメラの位置が自キャラより上にある場合は解除
                    if (!isUnderCameraPos())
                    {
                        state_.transition(stateIdle);
                    }
                    break;
                case StateMachine.State.Exit:
                    // 待機モーションに戻す
                    string idle = motionList_[Motion.Idle];
                    // Idle is replayed only if not already playing, so a running idle is not
                    // restarted; this dereferences the builder and provider without null checks.
                    if (false == avatar_.AvatarBuilder.AvatarProvider.IsAnimationPlaying(idle))
                    {
                        playAnim(idle);
                    }

                    // Restores full gaze weight over 3.0, undoing the fade to 0 made on entry.
                    setLookAtWeight(1.0f, 3.0f);
                    break;
            }
            return StateMachine.State.End;
        }

        /// <summary>
        /// 着替え中
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private int stateChangeCostume(int state)
        {
            switch (state)
            {
                case StateMachine.State.Enter:
                    // Uses playAnim's default 1.0 cross-fade.
                    playAnim(motionList_[Motion.ChangeCostume]);
                    break;
                case StateMachine.State.Update:
                    // カメラの位置が自キャラより上にある場合は解除
                    if (!isUnderCameraPos())
                    {
                        // Also taken when a different camera mode is active or no camera is found,
                        // since isUnderCameraPos returns false in those cases.
                        state_.transition(stateIdle);
                    }
                    break;
                case StateMachine.State.Exit:
                    break;
            }
            return StateMachine.State.End;
        }

        /// <summary>
        /// 登場
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private int stateFrameIn(int state)
        {
            switch (state)
            {
                case StateMachine.State.Enter:
                    // A duration of 0 takes playAnim's immediate path, with no cross-fade.
                    playAnim(motionList_[Motion.FrameIn], 0.0f);

                    // 生成直後にSpringManagerが原点からの距離で急に動かないよう
                    // 一旦Disableにして1F後にEnableにする

                    // 強制的にオフにする
                    avatar_.AvatarBuilder.setSpringManagerActive(false);

                    // 1F後にオンにする
                    Observable.NextFrame().Subscribe(_ => {
                        // オンにする
                        avatar_.AvatarBuilder.setSpringManagerActive(true);
                    }).AddTo(avatar_.AvatarBuilder.AvatarProvider.gameObject);
                    // AddTo ties the one-frame subscription to the provider's GameObject, so
                    // destroying that object before the next frame disposes it and the spring
                    // manager is not switched back on.
                    break;
                case StateMachine.State.Update:

                    // モーション中じゃなくなったら待機へ
                    if (!isInMotion())
                    {
                        // Leaves for idle as soon as the provider stops reporting motion.
                        state_.transition(stateIdle);
                    }
                    break;
                case StateMachine.State.Exit:
                    break;
            }
            return StateMachine.State.End;
        }

        /// <summary>
        /// 退場
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private int stateFrameOut(int state)
        {
            switch (state)
            {
                case StateMachine.State.Enter:
                    // Frame-out never leaves by itself; only trans or reset move the machine out
                    // of this state.
                    playAnim(motionList_[Motion.FrameOut], 0.25f);
                    break;
                case StateMachine.State.Update:
                    break;
                case StateMachine.State.Exit:
                    break;
            }
            return StateMachine.State.End;
        }
    }
}
