/*
 * Script-callable handlers for a scenario player. Most message functions write one field or append
 * one entry to the shared messageSetting_, which later message display reads. Stage and layouter
 * creation load a prefab asynchronously through SceneResources and UniRx, and the coroutine polls
 * a local flag that a dispose action clears when the load finishes or is replaced. Fader and
 * footer functions look up parts of layout_.cmpt, so createLayouter has to run first. Flash tweens
 * are queued into ntFuncList_ as per-frame closures that sFadeStop can end. Avatar calls collect
 * per-handle state in avatarModels_.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using PMath;
using IO;


// --------------------------------
// Scenarioシナリオ再生クラス
// --------------------------------
namespace Scenario 
{
    public partial class ScenarioPlayer : ScenarioPlayerBase
    {
        // --コールバック系-----------------------------------

        //---------------------------------------------------
        // ロード関連エフェクトの設定
        //---------------------------------------------------
        protected virtual void setLoadEffectEnabled( ScrArg enabled )
        {
            // Loading priority follows the flag: true sets IO.Loader to High and false sets it to
            // Low. The priority changes before the visual effect is started or torn down.
            IO.Loader.LoadingPriority = enabled.Bool ? IO.Loader.LoadingPriorityType.High : IO.Loader.LoadingPriorityType.Low;
            // Any earlier loading effect is disposed first, so repeated calls with true don't
            // stack effects, and a call with false only tears the current one down.
            if( loadHdl_ != null ) { loadHdl_.Dispose(); loadHdl_ = null; }
            if( enabled.Bool )
            {
                // The returned handle is kept in loadHdl_ so that the next call, with either
                // value, can dispose it.
                loadHdl_ = Common.LoadingEffect.play(Common.LoadingEffect.Type.SetupBattle);
            }
        }

        //---------------------------------------------------
        // Tips表示の有効無効
        //---------------------------------------------------
        private IEnumerator setTipsEnabled(ScrArg enabled)
        {
            // A missing request or a tipsId of 0 ends the coroutine at once, so tips appear only
            // when the request carries a nonzero id.
            uint tipsId = request_?.tipsId ?? 0;
            if(tipsId == 0) yield break;

            // wait is cleared by the open or close completion callback, and the loop below yields
            // every frame until then. The script step therefore blocks until the tips animation
            // has finished.
            bool wait = true;
            if(enabled.Bool)
            {
                Common.UniversalFader.Tips.Instance.open(tipsId, ()=>{ wait = false; });
            }
            else
            {
                Common.UniversalFader.Tips.Instance.close(() => { wait = false; });
            }

            while(wait) yield return null;
        }

        //---------------------------------------------------
        // 開始Labelを取得
        //---------------------------------------------------
        private ScrArg getStartLabel()
        {
            // request_ is dereferenced without a null check here, so a request must be set before
            // the script asks for its start label.
            return ScrArg.ret(request_.labelId);
        }

        //---------------------------------------------------
        // メッセージ - ハンドルIDを設定
        //---------------------------------------------------
        private void msgSetMessageAssign(ScrArg arg)
        {
            // The argument is reduced to a uint with Util.convArgtoHash, so msgAssignId holds the
            // hash, not the handle text.
            messageSetting_.msgAssignId = Util.convArgtoHash(arg);
        }

        //---------------------------------------------------
        // メッセージ - 追加ハンドルを設定
        //---------------------------------------------------
        private void msgAddMessageAssign(ScrArg argHandle, ScrArg argMsg)
        {
            MessageSetting.Additional add;
            uint handle = Util.convArgtoHash(argHandle);
            // On the first use of a handle an empty Additional entry is created. That way the
            // indexer on the next line always finds a key.
            if(false == messageSetting_.addMsgList.TryGetValue(handle, out add))
            {
                messageSetting_.addMsgList.Add(handle, new MessageSetting.Additional());
            }
            // setup runs on both new and existing entries, so reusing a handle replaces its
            // message. It receives a new MessageSetting built from the current settings.
            messageSetting_.addMsgList[handle].setup(argMsg.Str, new MessageSetting(messageSetting_));
        }

        //---------------------------------------------------
        // メッセージ - 速度を設定
        //---------------------------------------------------
        private void msgSetMessageSpeed(ScrArg arg)
        {
            messageSetting_.msgSetting.messageSpeed = arg.F;
        }

        //---------------------------------------------------
        // メッセージ - フォントサイズを設定
        //---------------------------------------------------
        private void msgSetFontSize(ScrArg arg)
        {
            messageSetting_.msgSetting.fontSize = arg.F;
        }
        
        //---------------------------------------------------
        // メッセージ - ストレイメッセージの有効化
        //---------------------------------------------------
        private void msgSetStray(ScrArg arg)
        {
            messageSetting_.msgSetting.isStray = arg.Bool;
        }
        
        //---------------------------------------------------
        // メッセージ - オートでのメッセージ送り時間を設定
        //---------------------------------------------------
        private void msgAutoStream(ScrArg arg)
        {
            messageSetting_.autoNextSec = arg.F;
        }

        //---------------------------------------------------
        // メッセージ - 送りアイコンの有効化
        //---------------------------------------------------
        private void msgSetNextIconEnabled(ScrArg arg)
        {
            messageSetting_.showNextIcon = arg.Bool;
        }

        //---------------------------------------------------
        // メッセージ - メッセージ送りのタップ判定を有効化
        //---------------------------------------------------
        private void msgSetClickActive(ScrArg arg)
        {
            messageSetting_.isClick2Next = arg.Bool;
            // Besides the flag, the tap collider's GameObject is switched to match, so it stops
            // receiving taps when click-to-advance is off. The collider step is skipped when the
            // layout has none, but layout_.cmpt itself must exist.
            if(null != layout_.cmpt.Collider)
                layout_.cmpt.Collider.gameObject.SetActive(messageSetting_.isClick2Next);
        }

        //---------------------------------------------------
        // メッセージ - 可変タグを追加
        //---------------------------------------------------
        private void msgAddVariable(ScrArg key, ScrArg value)
        {
            // Insert-or-overwrite: a key set twice keeps the last value. Select titles and
            // commands substitute these values through Util.convVarTag.
            if(messageSetting_.variable.ContainsKey(key.Str))
            {
                messageSetting_.variable[key.Str] = value.Str;
            }
            else
            {
                messageSetting_.variable.Add(key.Str, value.Str);
            }
        }

        //---------------------------------------------------
        // メッセージ - 可変タグをリセット
        //---------------------------------------------------
        private void msgResetVariable()
        {
            messageSetting_.variable.Clear();
        }

        //---------------------------------------------------
        // メッセージ - ボイスを設定
        //---------------------------------------------------
        private void msgSetVoice(ScrArg argId, ScrArg argVoiceId)
        {
            var tblC = Singleton<Chara_BaseTableAccessor>.Instance;
            var tblA = Singleton<ActressTableAccessor>.Instance;
            var tblV = Singleton<Actress_VoiceTableAccessor>.Instance;
            
            uint id = Util.convArgtoHash(argId);
            // The id is resolved in three steps. A hash that is already a voice-table key is used
            // as is. Otherwise a Chara_Base key is mapped through getExActressId, and any other id
            // is treated as an actress id and mapped through getDefaultExId.
            if( !tblV.containsKeyHash(id) )
            {
                if( tblC.containsKeyHash(id) ) id = tblC.getExActressId(id);
                else id = tblA.getDefaultExId(id);
            }
            // The voice entry gets the resolved id together with the raw voice id string.
            messageSetting_.voice.setup(id, argVoiceId.Str);
        }

        //---------------------------------
        // メッセージ - 全キャラのボイスアトリビュート上書き設定
        //---------------------------------
        private void msgFullVoice( ScrArg argFullVoice )
        {
            messageSetting_.isFullVoice = argFullVoice.Bool;
        }


        //---------------------------------------------------
        // メッセージ - ボイスをリセット
        //---------------------------------------------------
        private void msgResetVoice()
        {
            messageSetting_.voice.reset();
        }

        //---------------------------------------------------
        // メッセージ - lipSyncを設定
        //---------------------------------------------------
        private void msgSetLipSync(ScrArg argHandle)
        {
            // The lip-sync target is the hash of the handle argument.
            messageSetting_.lipSync.setup(Util.convArgtoHash(argHandle));
        }

        //---------------------------------------------------
        // メッセージ - lipSyncをリセット
        //---------------------------------------------------
        private void msgResetLipSync()
        {
            messageSetting_.lipSync.reset(false);
        }

        //---------------------------------------------------
        // メッセージ - lipSyncのスピードを設定
        //---------------------------------------------------
        private void msgSetLipSpeed(ScrArg arg )
        {
            messageSetting_.lipSync.setSpeed(arg.F);
        }

        //---------------------------------------------------
        // アバターアニメーションを登録
        //---------------------------------------------------
        private void msgAddAvatarAnim(ScrArg argHandle, ScrArg argState, ScrArg argSec)
        {
            // All four animation overloads append one entry. Omitted values are filled in: -1.0f
            // for the transition duration when there is no cross-fade, and float.NegativeInfinity
            // for the normalized time when none is given.
            messageSetting_.animationList.Add(
                new MessageSetting.Animation(
                    Util.convArgtoHash(argHandle), Util.convArgtoHash(argState), argSec.F, -1.0f, float.NegativeInfinity));
        }
        /// <summary>
        /// Plain play that also carries an explicit normalized start time; the transition duration
        /// stays -1.0f.
        /// </summary>
        private void msgAddAvatarAnim(ScrArg argHandle, ScrArg argState, ScrArg argSec, ScrArg argNormalizedTime)
        {
            messageSetting_.animationList.Add(
                new MessageSetting.Animation(
                    Util.convArgtoHash(argHandle), Util.convArgtoHash(argState), argSec.F, -1.0f, argNormalizedTime.F));
        }
        /// <summary>
        /// Cross-fade variant: the fourth argument becomes the transition duration, and the
        /// normalized time stays float.NegativeInfinity.
        /// </summary>
        private void msgAddAvatarAnimCrossFade(ScrArg argHandle, ScrArg argState, ScrArg argSec, ScrArg argTransDuration)
        {
            messageSetting_.animationList.Add(
                new MessageSetting.Animation(
                    Util.convArgtoHash(argHandle), Util.convArgtoHash(argState), argSec.F, argTransDuration.F, float.NegativeInfinity));
        }
        /// <summary>
        /// Cross-fade with both a transition duration and a normalized start time given by the
        /// script.
        /// </summary>
        private void msgAddAvatarAnimCrossFade(ScrArg argHandle, ScrArg argState, ScrArg argSec, ScrArg argTransDuration, ScrArg argNormalizedTime)
        {
            messageSetting_.animationList.Add(
                new MessageSetting.Animation(
                    Util.convArgtoHash(argHandle), Util.convArgtoHash(argState), argSec.F, argTransDuration.F, argNormalizedTime.F));
        }

        //---------------------------------------------------
        // アバターアニメーションをリセット
        //---------------------------------------------------
        private void msgResetAvatarAnim()
        {
            // Clears every animation entry queued by the msgAddAvatarAnim overloads.
            messageSetting_.animationList.Clear();
        }

        //---------------------------------------------------
        // アバター感情を登録
        //---------------------------------------------------
        private void msgAddAvatarEmotion(ScrArg argHandle, ScrArg argEmotion, ScrArg argSec)
        {
            // Each call appends an entry, so several emotions for the same handle pile up until
            // msgResetAvatarEmotion clears the list.
            messageSetting_.emotionList.Add(
                new MessageSetting.Emotion(
                    Util.convArgtoHash(argHandle), Util.convArgtoHash(argEmotion), argSec.F));
        }

        //---------------------------------------------------
        // アバター感情をリセット
        //---------------------------------------------------
        private void msgResetAvatarEmotion()
        {
            messageSetting_.emotionList.Clear();
        }

        //---------------------------------------------------
        // アバターの頬の色リクエスト
        //---------------------------------------------------
        private void msgAddAvatarCheek(ScrArg argHandle, ScrArg argRate, ScrArg argSec)
        {
            // Cheek requests take a float rate and a duration in seconds and accumulate in
            // avatarCheek.
            messageSetting_.avatarCheek.Add(
                new MessageSetting.AvatarCheek(
                    Util.convArgtoHash(argHandle), argRate.F, argSec.F));
        }

        //---------------------------------------------------
        // アバターの表情リクエスト
        //---------------------------------------------------
        private void msgAddAvatarFace(ScrArg argHandle, ScrArg argFaceId, ScrArg argSec)
        {
            // The AvatarFace constructor takes handle, face id, transition duration, start
            // normalized time and seconds, in that order. The script puts seconds third, so it is
            // moved last. This overload passes 0 for both transition and start time.
            messageSetting_.avatarFace.Add(new MessageSetting.AvatarFace(Util.convArgtoHash(argHandle), argFaceId.Str, 0.0f, 0.0f, argSec.F));
        }
        private void msgAddAvatarFace(ScrArg argHandle, ScrArg argFaceId, ScrArg argSec, ScrArg argStartNormalizeT)
        {
            // Only the start normalized time comes from the script; the transition stays 0.
            messageSetting_.avatarFace.Add(new MessageSetting.AvatarFace(Util.convArgtoHash(argHandle), argFaceId.Str, 0.0f, argStartNormalizeT.F, argSec.F));
        }
        private void msgAddAvatarFaceCrossFade(ScrArg argHandle, ScrArg argFaceId, ScrArg argSec, ScrArg argTransDuration)
        {
            // Cross-fade form: the script's fourth argument becomes the transition duration, and
            // the start time stays 0.
            messageSetting_.avatarFace.Add(new MessageSetting.AvatarFace(Util.convArgtoHash(argHandle), argFaceId.Str, argTransDuration.F, 0.0f, argSec.F));
        }
        private void msgAddAvatarFaceCrossFade(ScrArg argHandle, ScrArg argFaceId, ScrArg argSec, ScrArg argTransDuration, ScrArg argStartNormalizeT)
        {
            // Both the transition duration and the start time come from the script.
            messageSetting_.avatarFace.Add(new MessageSetting.AvatarFace(Util.convArgtoHash(argHandle), argFaceId.Str, argTransDuration.F, argStartNormalizeT.F, argSec.F));
        }

        //---------------------------------------------------
        // メッセージ - ストーリーテラーを変更
        //---------------------------------------------------
        private void msgSetStoryteller(ScrArg argId)
        {
            uint id = Util.convArgtoHash(argId);
            // The literal "user" overrides the hash and sets teller id 0. Every other name stores
            // its hash.
            if( "user" == argId.Str ) id = 0;
            messageSetting_.msgSetting.tellerId = id;
        }

        //---------------------------------------------------
        // メッセージ - ストーリーテラーの表示非表示
        //---------------------------------------------------
        private void msgSetVisibleStoryteller(ScrArg arg)
        {
            messageSetting_.msgSetting.isTellerVisible = arg.Bool;
        }

        //---------------------------------------------------
        // メッセージ - メッセージの吹き出しスタイルを変更
        //---------------------------------------------------
        private void msgSetBalloonStyle(ScrArg argStyle)
        {
            // The balloon style is kept as the hash of the style name.
            messageSetting_.msgSetting.balloonStyle = Util.convArgtoHash(argStyle);
        }

        //---------------------------------------------------
        // メッセージ - メッセージの吹き出しのしっぽ位置アンカー
        //---------------------------------------------------
        private void msgSetBalloonTail(ScrArg argAnchor)
        {
            // The tail anchor is stored as a 32-bit integer taken from the argument.
            messageSetting_.msgSetting.balloonTaill = argAnchor.I32;
        }

        //---------------------------------------------------
        // メッセージ - メッセージウインドウの表示有効化
        //---------------------------------------------------
        private void msgSetVisibleMessage(ScrArg arg)
        {
            messageSetting_.msgSetting.isMessageVisible = arg.Bool;
        }

        //---------------------------------------------------
        // メッセージアイコンのカメラノイズ
        //---------------------------------------------------
        private void msgSetIconNoize(ScrArg argEnabled, ScrArg argSec)
        {
            // Each call queues a new noise entry (an enabled flag and seconds) rather than
            // replacing an earlier one.
            messageSetting_.iconNoize.Add( new MessageSetting.IconNoize(argEnabled.Bool, argSec.F) );
        }

        //---------------------------------------------------
        // アプリ非アクティプ→アクティプにより、メッセージの位置調整
        //---------------------------------------------------
        private void msgSetAutoPosition(ScrArg srcPosX, ScrArg srcPosY, ScrArg dstPosX, ScrArg dstPosY, ScrArg easeType, ScrArg sec)
        {
            // The script passes the source position before the destination, but the AutoPosition
            // constructor takes the destination first. Hence dst is given first here. Both are
            // built as Vector3 with z of 0.
            messageSetting_.msgSetting.autoPosition = new MessageWindow.Setting.AutoPosition(new Vector3(dstPosX.F, dstPosY.F), new Vector3(srcPosX.F, srcPosY.F), easeType.Str, sec.F);
        }

        //---------------------------------
        // ログ - ログの登録 / 登録解除
        //---------------------------------
        private void msgSetRecordLog(ScrArg argEnabled)
        {
            messageSetting_.isRecordLog = argEnabled.Bool;
        }

        //---------------------------------
        // -- メッセージ - 設定を初期化
        //---------------------------------
        private void msgResetSetting()
        {
            // Resets the whole message setting in one call, in contrast to the per-list resets
            // above.
            messageSetting_.reset();
        }

        //---------------------------------------------------
        // コマンド - 選択肢のタイトル
        //---------------------------------------------------
        private void setSelectTitle(ScrArg argMsgId)
        {
            // Without a command selector the call is a no-op. The text is resolved as a message id
            // and then has its variable tags replaced from messageSetting_.variable, so
            // msgAddVariable must run beforehand.
            if(null == commandSelector_) return;
            commandSelector_.setTitle( Util.convVarTag( Util.convMessage(argMsgId.Str), messageSetting_.variable ) );
        }

        //---------------------------------------------------
        // コマンド - 選択肢のコマンドを登録
        //---------------------------------------------------
        private void addSelectCommand(ScrArg argMsgId)
        {
            if(null == commandSelector_) return;
            // Commands are added in call order, and that order decides the button indices that
            // showSelectCommand returns.
            commandSelector_.addCommand( Util.convVarTag( Util.convMessage(argMsgId.Str), messageSetting_.variable ) );
        }

        //---------------------------------------------------
        // コマンド - 選択肢表示
        //---------------------------------------------------
        protected virtual IEnumerator showSelectCommand()
        {
            // The coroutine shows the selector, captures the button labels, polls IsSelected every
            // frame, logs the chosen text, and finally yields the selected index. The caller reads
            // that index as the result.
            if(null == commandSelector_) yield break;
            
            commandSelector_.show();
            // Labels are read right after show and before any selection. A button without a Text
            // child leaves a null entry in the array.
            string[] btnText = new string[commandSelector_.SelectCount];
            for(int i = 0; i < btnText.Length; ++i)
            {
                UI.UIButtonEx btn = commandSelector_.getButton(i);
                if(null != btn)
                {
                    Text text = btn.GetComponentInChildren<Text>();
                    if(null != text)
                        btnText[i] = text.text;
                }
            }

            while(commandSelector_.IsSelected == false) yield return 0;
            
            //ログ登録
            if(null != curMsgWindow_)
            {
                // The choice is logged only while a message window is current. SelectedId indexes
                // the label array captured above.
                logList_.Add(new LogData(btnText[commandSelector_.SelectedId], messageSetting_.msgSetting, false));
            }

            yield return commandSelector_.SelectedId;
        }

        //---------------------------------------------------
        // ステージを生成
        //---------------------------------------------------
        protected virtual IEnumerator createStage(ScrArg arg)
            { return createStage(arg.Str); }
        /// <summary>
        /// The stage name hash is recorded first. Then the prefab loads, and the coroutine waits
        /// until the dispose action clears loading.
        /// </summary>
        protected IEnumerator createStage(string prefabName)
        {
            bool loading = true;
            
            // A stage load that is still in flight is disposed. Its Disposable.Create action runs,
            // which also releases any coroutine still waiting on it.
            if(theater_.disp != null) { theater_.disp.Dispose(); theater_.disp = null; }
            // stageName is set from the prefab name before the load begins, so it reflects the
            // request even while the load is pending.
            theater_.stageName = CRC32.compute(prefabName, uint.MaxValue);

            // The composite holds the subscription, this disposable and a final action. Completion
            // disposes dispoise, which disposes the composite, which runs the action that clears
            // theater_.disp and the loading flag.
            var dispoise = new SingleAssignmentDisposable();
            theater_.disp = dispoise;
            dispoise.Disposable = new CompositeDisposable(
                SceneResources.loadAsync<GameObject>(prefabName).Subscribe(
                    (GameObject prefab)=>
                    {
                        // A null prefab leaves the current stage in place. The load still
                        // completes and the wait ends.
                        if(null != prefab)
                        {
                            GameObject obj = GameObject.Instantiate(prefab);
                            // The old stage is destroyed only after the new one is instantiated,
                            // so the switch happens within one callback.
                            if(null != theater_.stage && null != theater_.stage.gameObject)
                                GameObject.Destroy(theater_.stage.gameObject);
                            theater_.stage = obj.GetComponent<PageCommon.TheaterStage>();
                            // setupStage runs after theater_.stage points at the new component.
                            setupStage();
                        }
                    },
                    (Exception a) =>
                    {
                        Diagnostics.Error.stop("ステージの生成に失敗\n" + a.Message);
                    },
                    () =>
                    {
                        dispoise.Dispose();
                    }),
                dispoise,
                Disposable.Create(() =>
                    {
                        theater_.disp = null;
                        loading = false;
                    }));

            while(loading) yield return null;
        }


        //---------------------------------------------------
        // レイアウターを生成
        //---------------------------------------------------
        protected virtual IEnumerator createLayouter(ScrArg arg)
        {
            bool loading = true;

            // As with stages, a pending layout load is disposed before a new one starts.
            if(layout_.disp != null) { layout_.disp.Dispose(); layout_.disp = null; }

            string layouotName = arg.Str;
            Scenario_PartsTableAccessor tbl = Singleton<Scenario_PartsTableAccessor>.Instance;
            // A name found in the scenario parts table is swapped for its prefab path. Any other
            // name is used directly as the resource name.
            if( tbl.containsKey(layouotName) )
            {
                layouotName = tbl.getPrefab(layouotName);
            }
          
            var dispoise = new SingleAssignmentDisposable();
            layout_.disp = dispoise;
            dispoise.Disposable = new CompositeDisposable(
                SceneResources.loadAsync<GameObject>(layouotName).Subscribe(
                    (GameObject prefab)=>
                    {
                        if(null != prefab)
                        {
                            GameObject obj = GameObject.Instantiate(prefab);
                            // The new layout goes under request_.layouterParent when one is set,
                            // otherwise under RootTransform. It keeps local coordinates, and the
                            // lines below then reset position to zero and scale to one.
                            obj.transform.SetParent(null != request_.layouterParent ? request_.layouterParent.transform : RootTransform, false);
                            obj.transform.localPosition = Vector3.zero;
                            obj.transform.localScale    = Vector3.one;

                            // The previous layout object is destroyed only after its replacement
                            // exists. setupLayoutComponent then runs against the new component.
                            if(null != layout_.cmpt && null != layout_.cmpt.gameObject)
                                GameObject.Destroy(layout_.cmpt.gameObject);
                            layout_.cmpt = obj.GetComponent<AliceLayoutComponents>();
                            setupLayoutComponent();
                        }
                    },
                    (Exception a) =>
                    {
                        Diagnostics.Error.stop("レイアウトの生成に失敗\n" + a.Message);
                    },
                    () =>
                    {
                        dispoise.Dispose();
                    }),
                dispoise,
                Disposable.Create(() =>
                    {
                        layout_.disp = null;
                        loading = false;
                    }));

            while(loading) yield return null;
        }
        
        //---------------------------------------------------
        // MessageWindowの複製を生成
        //---------------------------------------------------
        private void addMessageWindow(ScrArg argCount)
        {
            // The one-argument form passes string.Empty as the target name. The count is read as a
            // 32-bit integer.
            layout_.setMWClone(string.Empty, argCount.I32);
        }
        private void addMessageWindow(ScrArg argTarget, ScrArg argCount)
        {
            layout_.setMWClone(argTarget.Str, argCount.I32);
        }

        //---------------------------------------------------
        // MessageWindowを非表示
        //---------------------------------------------------
        private void closeMessageWindow()
        {
            closeMsgWin();
        }
        private void closeTargetMessageWindow(ScrArg arg)
        {
            // The target message window is chosen by the hash of the argument.
            closeMsgWin(Util.convArgtoHash(arg));
        }
        private void closeStayMessageWindow()
        {
            closeStrayMsgWin();
        }

        //---------------------------------------------------
        // 指定した秒と、Tapで終了
        //---------------------------------------------------
        private IEnumerator waitSecOrTap(ScrArg argSec)
        {
            // Time is added each frame from Timer.Statics.fixedDeltaT(). A sec of 0 or less skips
            // the loop and yields false.
            float sec = argSec.F;
            float t = 0.0f;
            bool isSkip = false;
            while(0.0f < sec)
            {
                t += Timer.Statics.fixedDeltaT();
                // A tap counts only while the log is not visible; a null log_ counts as not
                // visible.
                bool taped = isClick() && log_?.IsVisibled != true;
                // Example: with sec 1.0, no tap, and a step of 0.02, t reaches 1.0 after about 50
                // frames and the coroutine yields false. A tap before that yields true at once,
                // because the check runs before the first yield.
                bool isComplete = (sec <= t) || taped;
                if(isComplete == true)
                {
                    isSkip = taped; break;
                }
                yield return null;
            }
            // The last yielded value is a bool telling whether the wait was ended by a tap rather
            // than by time.
            yield return isSkip;
        }

        //---------------------------------------------------
        // Tap待機
        //---------------------------------------------------
        private IEnumerator waitTap()
        {
            while(!isClick()) yield return null;
        }

        //---------------------------------------------------
        // スクリプトのスキップ可呑処理
        //---------------------------------------------------
        private void setTapSkipEnabled(ScrArg argEnabled)
        {
            tapSkipEnabled_ = argEnabled.Bool;
        }

        //---------------------------------------------------
        // schedular_layout
        // ログの可視状態を取得
        //---------------------------------------------------
        private ScrArg getLogEnabled()
        {
            // Any missing link from component to toggle makes the result false.
            return ScrArg.ret(layout_.cmpt?.Footer?.LogToggle?.IsOn == true);
        }

        //---------------------------------------------------
        // schedular_layout
        // ログの可視
        //---------------------------------------------------
        private void setLogEnabled(ScrArg argShow)
        {
            // The toggle is set only when the whole chain exists; otherwise the request is
            // dropped.
            if(null != layout_.cmpt?.Footer?.LogToggle)
                layout_.cmpt.Footer.LogToggle.IsOn = argShow.Bool;
        }

        //---------------------------------------------------
        // schedular_layout
        // SKIP終了
        //---------------------------------------------------
        private void skipExit()
        {
            // Delegates to skip(), so the script can trigger the same exit as a skip.
            skip();
        }
    
    
        //---------------------------------------------------
        // schedular_layout
        // レイアウトの足元の表示し、位置は個別に設定する
        //---------------------------------------------------
        private void setLayoutFooterVisible(ScrArg argVisible, ScrArg argImmediate)
        {
            // Uses setVisible, unlike setLayoutFooterState, which goes through setOpState.
            if(null == layout_.cmpt?.Footer) return;
            layout_.cmpt.Footer.setVisible(argVisible.Bool, argImmediate.Bool);
        }

        //---------------------------------------------------
        // schedular_layout
        // レイアウトの足元を表示し、表示状態を保存し、位置は保存情報から取得する
        //---------------------------------------------------
        private void setLayoutFooterState(ScrArg argVisible, ScrArg argImmediate)
        {
            if(null == layout_.cmpt?.Footer) return;
            layout_.cmpt.Footer.setOpState(argVisible.Bool, argImmediate.Bool);
        }

        //---------------------------------------------------
        // schedular_layout
        // レイアウトの足元の表示することを取得
        //---------------------------------------------------
        private ScrArg getLayoutFooterState()
        {
            if(null == layout_.cmpt?.Footer) return ScrArg.ret(0L);
            // With a footer present, the flag comes from the static LayoutFooter.getShowFlag(),
            // not from this instance, and is returned as 1L or 0L. Without a footer the result is
            // 0.
            return ScrArg.ret(LayoutFooter.getShowFlag() ? 1L : 0L);
        }

        //---------------------------------------------------
        // schedular_layout
        // アイテムの有効無効
        //---------------------------------------------------
        private void setLayoutFooterEnabled(ScrArg argTarget, ScrArg argEnabled)
        {
            if(null == layout_.cmpt?.Footer) return;
            // The target is lowercased, so "SkipButton", "skipbutton" and "skip" all match.
            // Unknown names fall through without effect.
            string name = argTarget.Str.ToLower();
            bool enabled = argEnabled.Bool;
            switch(name)
            {
            // The skip button is switched through its component enabled flag, the toggles through
            // their Enabled property. The objects stay active either way.
            case "skip":	case "skipbutton":		layout_.cmpt.Footer.SkipButton.enabled				= enabled;	break;
            case "log":     case "logtoggle":		layout_.cmpt.Footer.LogToggle.Enabled				= enabled;	break;
            case "autofeed":case "autofeedtoggle":	layout_.cmpt.Footer.AutoFeedToggle.Enabled			= enabled;	break;
            case "fastforward":case "fastforwardtoggle":	layout_.cmpt.Footer.FastForwardToggle.Enabled			= enabled;	break;
            }
        }

        //---------------------------------------------------
        // schedular_layout
        // アイテムの有効無効
        //---------------------------------------------------
        private void setLayoutFooterActive(ScrArg argTarget, ScrArg argEnabled)
        {
            if(null == layout_.cmpt?.Footer) return;
            string name = argTarget.Str.ToLower();
            bool enabled = argEnabled.Bool;
            switch(name)
            {
            // Unlike setLayoutFooterEnabled, this activates or deactivates each item's whole
            // GameObject.
            case "skip":	case "skipbutton":		layout_.cmpt.Footer.SkipButton.gameObject.SetActive(enabled);		break;
            case "log":     case "logtoggle":		layout_.cmpt.Footer.LogToggle.gameObject.SetActive(enabled);		break;
            case "autofeed":case "autofeedtoggle":	layout_.cmpt.Footer.AutoFeedToggle.gameObject.SetActive(enabled);	break;
            case "fastforward":case "fastforwardtoggle":	layout_.cmpt.Footer.FastForwardToggle.gameObject.SetActive(enabled);	break;
            }
        }

        //---------------------------------------------------
        // Fader - 設定
        //---------------------------------------------------
        private void sFadeSetting( ScrArg faderName, ScrArg id )
        {
            // With no layout component the call does nothing. With one, an unknown fader name
            // stops with an error.
            if(null != layout_.cmpt)
            {
                Common.UniversalFader.UniversalFader fader;
                if(layout_.cmpt.FadeMap.TryGetValue(Util.convArgtoHash(faderName), out fader))
                {
                    // The key for the load handle is the CRC32 of the raw fader name.
                    uint handle = CRC32.compute(faderName.Str, uint.MaxValue);
                    // There is one SerialDisposable per fader. Assigning a new Disposable to it
                    // disposes the previous one, so a second setup on the same fader cancels a
                    // pending one.
                    if( !texLoadHandle_.ContainsKey( handle ) ) texLoadHandle_.Add( handle, new SerialDisposable() );

                    var dispoise = new SingleAssignmentDisposable();
                    texLoadHandle_[handle].Disposable = dispoise;
                    // The same self-disposing pattern as createStage. On completion the final
                    // action passes the handle and this load's disposable to clearTexLoadHandle.
                    dispoise.Disposable = new CompositeDisposable(
                        fader.UniversalFadeCtrl.setup(Util.convArgtoHash(id))
                        .Subscribe(
                            (Unit a) =>{},
                            (Exception a) =>
                            {
                                Diagnostics.Error.stop("フェードの設定に失敗\n" + a.Message);
                            },
                            () =>
                            {
                                dispoise.Dispose();
                            }),
                        dispoise,
                        Disposable.Create(() =>
                            {
                                clearTexLoadHandle(handle, dispoise);
                            }));
                }
                else
                {
                    Diagnostics.Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したFaderは存在しません。 : " + faderName.Str);
                }
            }
        }

        //---------------------------------------------------
        // Fader - 指定したレベルで継続
        //---------------------------------------------------
        private void fadeBase(uint fadeName, float level, float sec, System.Action action = null)
        {
            // fadeBase is shared by all level-based fades. It does nothing without a layout, and
            // stops with an error when the hash has no fader.
            if(null != layout_.cmpt)
            {
                Common.UniversalFader.UniversalFader fader;
                if(layout_.cmpt.FadeMap.TryGetValue(fadeName, out fader))
                {
                    // The fader is re-enabled before play, because sFlashBase disables it while a
                    // tween drives the cutoff directly.
                    fader.enabled = true;
                    fader.play( level, sec, action, false, false );
                }
                else
                {
                    Diagnostics.Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したFaderは存在しません。");
                }
            }
        }
        /// <summary>
        /// Waiting variant: the completion callback clears wait, and the coroutine yields until
        /// then. The Async variants pass no callback and return at once.
        /// </summary>
        private IEnumerator sFadeWithLevel(ScrArg faderName, ScrArg level, ScrArg sec )
        {
            bool wait = true;

            fadeBase( Util.convArgtoHash(faderName), level.F, sec.F, () =>{ wait = false; } );
            while(wait) yield return null;
        }

        //---------------------------------------------------
        // Fader - 完了後に実行
        //---------------------------------------------------
        private void sFadeWithLevelAsync( ScrArg faderName, ScrArg level, ScrArg sec )
        {
            fadeBase( Util.convArgtoHash(faderName), level.F, sec.F );
        }

        //---------------------------------------------------
        // Fader - フェードインが完了するまで待つ
        //---------------------------------------------------
        private IEnumerator sFadeIn( ScrArg faderName, ScrArg sec )
        {
            bool wait = true;

            // A fade in targets level 0.0; sFadeOut targets 1.0.
            fadeBase( Util.convArgtoHash(faderName), 0.0f, sec.F, () =>{ wait = false; } );
            while(wait) yield return null;
        }

        //---------------------------------------------------
        // Fader - 完了後に実行
        //---------------------------------------------------
        private void sFadeInAsync( ScrArg faderName, ScrArg sec )
        {
            fadeBase( Util.convArgtoHash(faderName), 0.0f, sec.F );
        }

        //---------------------------------------------------
        // Fader - フェードアウトが完了するまで待つ
        //---------------------------------------------------
        private IEnumerator sFadeOut( ScrArg faderName, ScrArg sec )
        {
            bool wait = true;

            fadeBase( Util.convArgtoHash(faderName), 1.0f, sec.F, () =>{ wait = false; } );
            while(wait) yield return null;
        }

        //---------------------------------------------------
        // Fader - 完了後に実行
        //---------------------------------------------------
        private void sFadeOutAsync( ScrArg faderName, ScrArg sec )
        {
            fadeBase( Util.convArgtoHash(faderName), 1.0f, sec.F );
        }

        //---------------------------------------------------
        // フェード(基底)
        //---------------------------------------------------
        private void sFlashBase(string faderNanme, float sec, float src, float des, string easeType, bool isPingPong, bool isLoop, Color color)
        {
            // In ping-pong mode each leg gets half the time, so one forward-and-back cycle lasts
            // sec. Example: sec 2.0 gives 1.0 per leg.
            sec = !isPingPong ? sec : sec/2.0f;
            
            uint faderHash = CRC32.compute(faderNanme, uint.MaxValue);
            bool forward = true;

            Common.UniversalFader.UniversalFader fader;
            // A missing fader or ease type warns and returns without starting the tween.
            if( !layout_.cmpt.FadeMap.TryGetValue(faderHash, out fader))
            {
                Diagnostics.Error.warn(MethodBase.GetCurrentMethod().Name + " 指定したfaderNanmeが見つかりません。 :" + faderNanme );
                return;
            }

            NTweener.TweenerFunc func;
            // Ease functions are looked up by the CRC32 of the ease type name in nTweenerList_.
            if( !nTweenerList_.TryGetValue(CRC32.compute(easeType, uint.MaxValue), out func))
            {
                Diagnostics.Error.warn(MethodBase.GetCurrentMethod().Name + " 指定したeaseTypeは対応していません。 :" + easeType );
                return;
            }

            // The fader component is disabled, and the closure writes ctrl.Cutoff directly. The
            // colour is applied once, up front.
            fader.enabled = false;
            Common.UniversalFader.UniversalFadeCtrl ctrl = fader.UniversalFadeCtrl;
            ctrl.setColor( color );

            float t = 0.0f;
            bool finish = false;
            
            // The closure is tagged with the fader hash so sFadeStop can find it. Each call
            // advances t and returns true once the tween is finished.
            ntFuncList_.Add( new NTFunc( faderHash, (status)=>
                {
                    t += Timer.Statics.fixedDeltaT();

                    // Forward legs count rate up from 0 to 1 and finish at 1. Backward legs use 1
                    // - t/sec and finish at 0. Example: sec 1.0, t 0.25 gives rate 0.25 forward
                    // and 0.75 backward.
                    float start = forward ? 1 : 0;
                    float rate  = 0.0f < sec ? t / sec : start;
                    rate = Mathf.Clamp01( forward ? rate : 1.0f - rate );

                    bool complete = forward ? start <= rate : rate <= start;
                    if(complete)
                    {
                        // Without looping, a plain tween finishes after one leg and a ping-pong
                        // after its backward leg. With isLoop, finish stays false until a stop. t
                        // restarts at 0 for each leg.
                        if( !isLoop ) finish = !isPingPong || !forward;
                        if(isPingPong) forward = !forward;
                        t = 0.0f;
                    }

                    // A stop request from sFadeStop forces finish on the next call.
                    if(NTFunc.isStop(status)) finish = true;
                    // Cutoff is one minus the eased value. Example: src 0, des 1, an ease
                    // returning 0.25 gives cutoff 0.75. On finish it settles at src for ping-pong,
                    // where the tween returned, or at des otherwise.
                    ctrl.Cutoff = Mathf.Clamp01( 1.0f - (!finish ? func(src, des, rate) : (isPingPong ? src : des)) );
                    
                    return finish;
                }));
        }

        //---------------------------------------------------
        // フェード再生
        //---------------------------------------------------
        private void sFadePlay(ScrArg faderNanme, ScrArg sec, ScrArg src, ScrArg des, ScrArg easeType, ScrArg isPingPong, ScrArg isLoop, ScrArg r, ScrArg g, ScrArg b)
        {
            // The three-component Color constructor leaves alpha at 1.
            sFlashBase(faderNanme.Str, sec.F, src.F, des.F, easeType.Str, isPingPong.Bool, isLoop.Bool, new Color(r.F,g.F,b.F));
        }

        //---------------------------------------------------
        // フェードの完了
        //---------------------------------------------------
        private void sFadeStop(ScrArg faderNanme)
        {
            uint hash = Util.convArgtoHash(faderNanme);
            // Every queued tween with this hash is marked, so overlapping tweens on one fader all
            // stop together.
            List<NTFunc> list = ntFuncList_.FindAll( (f) => {return f.id == hash;});

            for(int i = 0; i < list.Count; ++i)
            {
                list[i].status = NTFunc.Status.Stop;
            }
        }

        //---------------------------------------------------
        // Avatarの情報を記憶する
        //---------------------------------------------------
        private void addAvatarAnimState(ScrArg argHandleId, ScrArg argAnimState)
        {
            addAvatarAnimState(Util.convArgtoHash(argHandleId), argAnimState.Str);
        }
        protected void addAvatarAnimState(uint handleId, string state )
        {
            // The first record for a handle creates an Avatar and stores it in avatarModels_.
            // Later calls add states to the same object.
            Scenario.Character.Avatar avatar = getLinkedAvatarModels(handleId);

            if( null == avatar )
            {
                avatar = new Scenario.Character.Avatar();
                avatar.addAnimState( state );
                avatarModels_.Add( handleId, avatar );
            }
            else
            {
                avatar.addAnimState( state );
            }
        }

        //---------------------------------------------------
        // Avatarの情報を記憶する
        //---------------------------------------------------
        private void addAvatarAttachment(ScrArg argHandleId, ScrArg argAttachment)
        {
            addAvatarAttachment(Util.convArgtoHash(argHandleId), Util.convArgtoHash(argAttachment));
        }
        protected void addAvatarAttachment(uint handleId, uint attachment)
        {
            // Same create-or-extend pattern as addAvatarAnimState, but for attachment hashes.
            Scenario.Character.Avatar avatar = getLinkedAvatarModels(handleId);

            if( null == avatar )
            {
                avatar = new Scenario.Character.Avatar();
                avatar.addAttachmentList( attachment );
                avatarModels_.Add( handleId, avatar );
            }
            else
            {
                avatar.addAttachmentList( attachment );
            }
        }
        
        //---------------------------------------------------
        // Avatarの衣装を変更。
        //---------------------------------------------------
        private void setAvatarEquipment(ScrArg argHandleId, ScrArg argTopsId, ScrArg argBtmsId)
        {
            setAvatarEquipment(Util.convArgtoHash(argHandleId), argTopsId.Str, argBtmsId.Str);
        }
        private void setAvatarEquipment(uint handleId, string topsId, string btmsId)
        {
            Scenario.Character.Avatar avatar = getLinkedAvatarModels(handleId);

            // Changing equipment needs an avatar already linked to the handle, for example one
            // recorded through addAvatarAnimState or addAvatarAttachment.
            if( null == avatar ) Diagnostics.Error.stop(MethodBase.GetCurrentMethod().Name + " Avatarが見つかりません。" );

            // Tops and bottoms are set together, and both come from the script as strings.
            avatar.setEquipmentTops( topsId );
            avatar.setEquipmentBtms( btmsId );
        }
    };
}
