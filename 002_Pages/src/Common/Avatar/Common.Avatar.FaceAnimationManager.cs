/*
 * Coordinates an avatar's facial animation: a base-layer expression, an override expression on the
 * face layer, automatic blinking and lip sync. playBase and playFaceOverride reset blinking and
 * hand the state name to an InMotionObserver for their layer. The observer tracks whether a
 * non-looping expression is still playing and, once it ends (or a looping state finishes a cycle),
 * calls requestApplyAutoWink to restart blinking. While an override is active, completions on the
 * base layer do not restart blinking. The owner must call update every frame to drive blinking and
 * lip sync.
 */
using System.Collections.Generic;  
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Common.Avatar
{
    /// <summary>
    /// AliceAvatarの表情管理コンポーネント.
    /// 表情アニメのオーバーライドと通常のアイドル時モーションを管理します.
    /// </summary>
    internal sealed class FaceAnimationManager
    {
        /// <summary>
        /// Animator layer indices watched by the base and override observers.
        /// </summary>
        public const int BASE_LAYER_INDEX = 0;
        public const int FACE_LAYER_INDEX = 3;

        /// <summary>
        /// Face blend shapes whose names start with this prefix are collected into
        /// mouthShapeIndexMap_.
        /// </summary>
        private const string MOUTH_PREFIX = "mouth_";

        /// <summary>
        /// 表情アニメが再生中か監視するクラス.
        /// 監視先のレイヤーを起点に判定します.
        /// 現在ベースレイヤーを参照しているインスタンスはオーバーライドの表情アニメと競合している場合はまばたきをオフにします.
        /// </summary>
        private class InMotionObserver
        {
            private FaceAnimationManager parent_;
            private int observeLayerIndex_;

            /// <summary>
            /// Holds the subscription from the latest observe call; assigning a new one or null
            /// disposes the previous one, so only the latest request can restart blinking.
            /// </summary>
            private SerialDisposable transitionDisposable_ = new SerialDisposable();
            private bool isInMotion_;

            /// <summary>
            /// Rebuilt on each observeIn call, with one entry per state machine trigger.
            /// </summary>
            private List<IObservable<ObservableStateMachineTrigger.OnStateInfo>> enterObservableList_ = new List<IObservable<ObservableStateMachineTrigger.OnStateInfo>>();
            private List<IObservable<ObservableStateMachineTrigger.OnStateInfo>> exitObservableList_ = new List<IObservable<ObservableStateMachineTrigger.OnStateInfo>>();

            /// <summary>
            /// インスタンスを初期化.
            /// </summary>
            /// <param name="targetLayer">観測対象となるアニメーターコントローラのレイヤー番号</param>
            public InMotionObserver(FaceAnimationManager parent, int targetLayer)
            {
                parent_ = parent;
                observeLayerIndex_ = targetLayer;
            }

            /// <summary>
            /// 表情アニメーション再生状態かを取得
            /// </summary>
            public bool IsInMotion { get { return isInMotion_; } }

            /// <summary>
            /// 監視対象レイヤー取得
            /// </summary>
            public int TargetLayer { get { return observeLayerIndex_; } }

            /// <summary>
            /// Drops the flag and any pending watch without restarting blinking.
            /// </summary>
            public void clear()
            {
                isInMotion_ = false;
                transitionDisposable_.Disposable = null;
            }

            /// <summary>
            /// 表情アニメーションの監視を開始
            /// </summary>
            /// <param name="state">再生されるステート名</param>
            /// <param name="delay">状態開始からまばたきを再開するまでの秒数</param>
            public void observe(string state, float delay = 0.0f)
            {
                // Cancels the earlier watch before the flag is recomputed.
                transitionDisposable_.Disposable = null;

                //表情アニメ再生中ならフラグを立てる.
                isInMotion_ = !isLoopState(state);

                // With no state machine triggers nothing is watched, so a non-loop state keeps
                // IsInMotion true until clear or another observe.
                if (null == parent_.avatar_.StateMachineTrigger) { return; }

                //ステートの種類に応じて監視方法を選択
                IObservable<Unit> observable = isInMotion_ ? observeIn(state) : observeLoop();

                //遅延が0以上ならタイマを合成
                IObservable<Unit> delayedObservable = observable;
                // With a delay, completion waits for both the state condition and the timer: a 0.5
                // s delay with an expression that ends after 0.2 s restarts blinking at 0.5 s.
                // Without a delay, completion is pushed one frame later.
                if (delay > 0.0f)
                {
                    delayedObservable = Observable.WhenAll
                    (
                        observable,
                        Observable.Return<Unit>(Unit.Default).Delay(TimeSpan.FromSeconds(delay))
                    );
                }
                else
                {
                    delayedObservable = observable.DelayFrame(1);
                }

                //フラグをおろし, ループ再生時はまばたきをオンにする
                transitionDisposable_.Disposable = delayedObservable.Subscribe(_ =>
                {
                    isInMotion_ = false;
                    parent_.requestApplyAutoWink(this);
                }).AddTo(parent_.avatar_.gameObject);
            }

            /// <summary>
            /// Completes once, on the watched layer, the named state has been exited and a
            /// different state entered; each event is taken from whichever trigger reports it
            /// first, and CombineLatest emits once both have arrived.
            /// </summary>
            IObservable<Unit> observeIn(string state)
            {
                int stateHash = Animator.StringToHash(state);

                enterObservableList_.Clear();
                exitObservableList_.Clear();

                foreach (var trigger in parent_.avatar_.StateMachineTrigger)
                {
                    enterObservableList_.Add(trigger.OnStateEnterAsObservable().First(i => (i.LayerIndex == observeLayerIndex_ && i.StateInfo.shortNameHash != stateHash)));
                    exitObservableList_.Add(trigger.OnStateExitAsObservable().First(i => (i.LayerIndex == observeLayerIndex_ && i.StateInfo.shortNameHash == stateHash)));
                }

                return Observable
                    .CombineLatest<ObservableStateMachineTrigger.OnStateInfo>
                    (
                        Observable.Amb(exitObservableList_),
                        Observable.Amb(enterObservableList_)
                    )
                    .Select(_ => Unit.Default);
            }

            IObservable<Unit> observeLoop()
            {
                // Wraps the frame-stepping coroutine below, so the observable completes when the
                // coroutine ends.
                return Observable.FromMicroCoroutine(observeLoopProcess);
            }

            /// <summary>
            /// Waits a frame, records the whole-number part of the layer's normalized time, then
            /// ends on the first later frame where it has grown. Starting at 1.4 records 1, and the
            /// loop ends once the time reaches 2.0.
            /// </summary>
            System.Collections.IEnumerator observeLoopProcess()
            {
                yield return null;

                var info = parent_.avatar_.Anim.GetCurrentAnimatorStateInfo(observeLayerIndex_);
                var startloopCnt = (int)info.normalizedTime;

                while (true)
                {
                    yield return null;

                    var currentInfo = parent_.avatar_.Anim.GetCurrentAnimatorStateInfo(observeLayerIndex_);
                    var currentLoopCnt = (int)currentInfo.normalizedTime;

                    if (currentLoopCnt > startloopCnt)
                    {
                        break;
                    }
                }
            }

            /// <summary>
            /// A null or empty name counts as looping, which lets observe(null) wait for a cycle of
            /// the idle state. A listed state uses the table's loop flag, and any other name is
            /// looping only if it contains "_loop".
            /// </summary>
            private static bool isLoopState(string state)
            {
                if (string.IsNullOrEmpty(state))
                {
                    return true;
                }
                Alice_State_ListTableAccessor alice_State_List = Singleton<Alice_State_ListTableAccessor>.Instance;
                if (alice_State_List.containsKey(state))
                {
                    return alice_State_List.getLoopFlag(state);
                }
                return state.Contains("_loop");
            }
        }
        private AliceAvatar avatar_;
        private SkinnedMeshRenderer face_;
        private AutoWinkProcessor wink_;

        /// <summary>
        /// Set by playFaceOverride and cleared by disableFaceOverride, clearWink and clearAll;
        /// while set, base-layer completions cannot restart blinking.
        /// </summary>
        private bool isOverrideFaceAnimation_;
        private InMotionObserver baseParam_;
        private InMotionObserver overrideParam_;

        private AliceAvatarLipSyncPlayer lipSyncPlayer_;

        /// <summary>
        /// Blend shape name to index, filled only in the constructor.
        /// </summary>
        private Dictionary<string, int> mouthShapeIndexMap_ = new Dictionary<string, int>();

        public FaceAnimationManager(AliceAvatar avatar, SkinnedMeshRenderer face)
        {
            avatar_ = avatar;
            face_ = face;

            var facialsettingTableAccessor = Singleton<FacialsettingTableAccessor>.Instance;
            // With no face or mesh the map stays empty, but blinking and lip sync are still
            // created with the given face.
            if (null != face_ && null != face.sharedMesh)
            {
                for (int i = 0; i < face.sharedMesh.blendShapeCount; ++i)
                {
                    var blendshapeName = face.sharedMesh.GetBlendShapeName(i);
                    if (blendshapeName.StartsWith(MOUTH_PREFIX))
                    {
                        mouthShapeIndexMap_.Add(blendshapeName, i);
                    }
                }
            }
            wink_ = new AutoWinkProcessor(face);
            baseParam_ = new InMotionObserver(this, BASE_LAYER_INDEX);
            overrideParam_ = new InMotionObserver(this, FACE_LAYER_INDEX);

            lipSyncPlayer_ = new AliceAvatarLipSyncPlayer();
            lipSyncPlayer_.setup(face);
        }

        /// <summary>
        /// 表情アニメが再生中か取得
        /// </summary>
        public bool IsInMotion { get { return baseParam_.IsInMotion || overrideParam_.IsInMotion; } }

        /// <summary>
        /// まばたきの有効無効を取得/設定
        /// </summary>
        public bool EnableWink { get { return wink_.Enable; } set { wink_.Enable = value; } }

        /// <summary>
        /// まばたきの速度倍率を取得/設定
        /// デフォルトは1.0f
        /// </summary>
        public float WinkSpeed { get { return wink_.Speed; } set { wink_.Speed = value; } }

        /// <summary>
        /// 口パク制御クラス取得
        /// </summary>
        public AliceAvatarLipSyncPlayer LipSyncPlayer { get { return lipSyncPlayer_; } }

        public void clearAll()
        {
            isOverrideFaceAnimation_ = false;
            wink_.reset();
            baseParam_.clear();
            overrideParam_.clear();
            lipSyncPlayer_.clear();
        }

        /// <summary>
        /// Advances blinking and lip sync; it must be called every frame to drive them.
        /// </summary>
        public void update()
        {
            wink_.update();
            lipSyncPlayer_.update();
        }

        /// <summary>
        /// 基底レイヤーの表情を再生
        /// </summary>
        /// <param name="state">再生するステート名. nullの場合はアニメーションは再生されずアイドルアニメが再開</param>
        /// <param name="delay">まばたきアニメ再開制御秒数</param>
        public void playBase(string state, float delay = 0.0f)
        {
            //オーバーライドアニメ中ならまばたきのリセットはしないようにする
            if (!isOverrideFaceAnimation_)
            {
                wink_.reset();
            }

            // Clearing before observe drops the flag and any pending watch on the base layer.
            baseParam_.clear();
            baseParam_.observe(state, delay);
        }

        /// <summary>
        /// 表情オーバーライドアニメを再生
        /// </summary>
        /// <param name="state">再生するステート名</param>
        /// <param name="delay">まばたきアニメが上書きされているかを確認するタイマの起動秒数.</param>
        public void playFaceOverride(string state, float delay = 0.0f)
        {
            // Set first so that base-layer completions from now on are ignored.
            isOverrideFaceAnimation_ = true;

            wink_.reset();
            overrideParam_.clear();
            overrideParam_.observe(state, delay);
        }

        /// <summary>
        /// 表情オーバーライド表示を解除
        /// </summary>
        /// <param name="delay">基底レイヤのまばたきアニメーションが再開するまでの秒数.</param>
        public void disableFaceOverride(float delay = 0.0f)
        {
            // Without an active override this is a no-op, so base blinking is not reset
            // needlessly.
            if (!isOverrideFaceAnimation_)
            {
                return;
            }

            isOverrideFaceAnimation_ = false;
            overrideParam_.clear();

            wink_.reset();
            // A null state counts as looping, so blinking resumes after the base layer's current
            // cycle ends and the delay has passed; any earlier base watch is replaced.
            baseParam_.observe(null, delay);
        }

        /// <summary>
        /// Does the same as clearAll but leaves lip sync running.
        /// </summary>
        public void clearWink()
        {
            isOverrideFaceAnimation_ = false;
            wink_.reset();
            baseParam_.clear();
            overrideParam_.clear();
        }

        /// <summary>
        /// 表情再生状態のオブザーバの終了により, まばたきの適用判定を行う.
        /// まばたき適用状態なら, まばたきアニメをスタートさせる.
        /// </summary>
        /// <param name="param">監視クラスを渡すこと</param>
        private void requestApplyAutoWink(InMotionObserver param)
        {
            //オーバーライド再生状態かつ基本レイヤ参照状態では何もしない.
            if (isOverrideFaceAnimation_ && param.TargetLayer == FaceAnimationManager.BASE_LAYER_INDEX)
            {
                return;
            }

            // Reached for override-layer completions, and for base-layer ones only when no
            // override is active.
            wink_.play();
        }

    }
}
