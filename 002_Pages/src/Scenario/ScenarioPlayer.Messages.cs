/*
 * Drives how scenario messages are shown and advanced. renderMessage opens the current message
 * window and any extra windows. It steps their text coroutines together, firing timed avatar
 * animation, emotion, cheek, face and icon-noise events, and mwReset then applies each list's
 * final state and clears the setting. processNextWait then loops once per frame until a short tap,
 * a fast-forward tick or auto-advance lets the scenario move on, ignoring input while the log is
 * visible. The methods share curMsgWindow_, log_, logList_, lipsyncDisp_, voiceHashList_ and
 * fastPlayFrameCount_. Fast-forward only produces clicks if updateCalcFastPlay runs every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;
using Common.Avatar;
using Common;
using Scenario.Character;
using Sound;

namespace Scenario
{
	public partial class ScenarioPlayer : ScenarioPlayerBase {

		//----------------------------------------------------------------------------
		//! ログ表示非表示切替.
		//----------------------------------------------------------------------------
		private void openLog() {
			// Without a log parent or prefab nothing happens and log_ stays null, which also makes
			// closeLog do nothing.
			if (null == layout_.cmpt.LogBaseObj || null == layout_.cmpt.LogPrefab)
				return;
			// The log view is created on the first open only; later opens reuse it and just show
			// it and refresh its list.
			if (null == log_) {
				var obj = GameObject.Instantiate(layout_.cmpt.LogPrefab) as GameObject;
				// Passing false keeps the prefab's local layout under the log base instead of
				// preserving its world position.
				obj.transform.SetParent(layout_.cmpt.LogBaseObj.transform, false);
				log_ = obj.GetComponent<ScenarioLog>();
				log_.initialize(request_.texManager);
			}
			if (null != log_) {
				log_.setVisibled(true);
				// The list is rebuilt from logList_ on every open, so entries added while the log
				// was hidden appear.
				log_.resetupList(logList_, 1.0f, false);
			}
		}
		private void closeLog() {
			if (null != log_) {
				log_.setVisibled(false);
			}
		}

		//----------------------------------------------------------------------------
		//! ウィンドウクリックで即時送りを有効にするUIがオンか.
		//----------------------------------------------------------------------------
		private bool isFastPlayMode() {
			// A missing layout, footer or toggle anywhere in the chain gives a null result, which
			// counts as off.
			var frgTog = layout_.cmpt?.Footer?.FastForwardToggle?.IsOn;
			return (frgTog.HasValue && frgTog.Value);
		}

		//----------------------------------------------------------------------------
		//! 即時送り時のフレーム経過更新.
		//----------------------------------------------------------------------------
		private void updateCalcFastPlay() {
			if (isFastPlayMode() == true) {
				++fastPlayFrameCount_;
				// If FastPlayWaitFrame is 3, the counter cycles 1, 2, 3, 0 across calls, so
				// isClick sees a synthetic click on one frame in four.
				if (FastPlayWaitFrame < fastPlayFrameCount_) {
					fastPlayFrameCount_ = 0;
				}
			} else {
				// Turning the toggle off resets the count, so turning it on again starts a full
				// wait.
				fastPlayFrameCount_ = 0;
			}
		}

		//----------------------------------------------------------------------------
		//! クリック操作があったか.
		//----------------------------------------------------------------------------
		protected virtual bool isClick() {
			var result = false;
			if (fingerInput_.IsLastTapped == true) {
				// Only a short tap counts as a click; a press that leaves the short-tap range is
				// reported by isHold instead.
				result = fingerInput_.LastTappedParam.isShortTap;
			}
			if (isFastPlayMode() == true) {
				// ORed in, so either a real tap or a fast-forward tick counts as a click.
				result |= FastPlayWaitFrame <= fastPlayFrameCount_;
			}
			return result;
		}

		//----------------------------------------------------------------------------
		//! 長押し操作があったか.
		//----------------------------------------------------------------------------
		protected virtual bool isHold() {
			var result = false;
			if (fingerInput_.IsLastDragged == true) {
				// True only while the last drag has gone beyond the short-tap range, which lets
				// holding act like auto-feed in isAutoPlayNext.
				result = fingerInput_.LastDraggedParam.isOutOfShortTap;
			}
			return result;
		}

		//----------------------------------------------------------------------------
		//! 通常タップ.
		//----------------------------------------------------------------------------
		protected virtual void onTaped() {
			// When tap skipping is disabled, a tap only advances text and skips no effects.
			if (tapSkipEnabled_ == true) {
				// 演出スキップ
				skipNodeActionAll();
				allSkipAvatarAnim();
				stopAllVoice();
				// Setting Disposable to null disposes the running lip-sync subscription but keeps
				// the SerialDisposable stored for reuse by playAvatarLipSync.
				foreach (var lipsync in lipsyncDisp_) {
					lipsync.Value.Disposable = null;
				}
			}
		}

		//----------------------------------------------------------------------------
		//! 長押し操作(ドラッグ中)処理.
		//!	@note	タイトル画面のように、放置演出を行うのがメインのものはここで切り分ける.
		//!			updateProc から updateCalcFastPlay の呼び出しを抑制すれば、即時送りが機能しなくなる.
		//----------------------------------------------------------------------------
		protected virtual void onHold() {

		}

		//----------------------------------------------------------------------------
		//! 次の行へ(自動).
		//----------------------------------------------------------------------------
		protected virtual bool isAutoPlayNext(IEnumerator wait, bool isAutoNext) {
			// Since && binds tighter than ||, this reads as: the auto-feed toggle is on, or the
			// user is holding.
			if (null != layout_.cmpt?.Footer?.AutoFeedToggle?.IsOn && true == layout_.cmpt?.Footer?.AutoFeedToggle?.IsOn || isHold()) {
				// A message with its own autoNextSec advances through the countdown in
				// processNextWait, so auto-feed never fires for it.
				if (true == isAutoNext) {
					return false;
				}
				// The timer advances only on frames that reach this line, so it pauses while
				// auto-feed is off. It still advances on frames where the checks below block
				// advancing.
				var isTimeAuto = wait.MoveNext() == false;
				// Any running function lacking the NoSkip attribute blocks auto-advance; an empty
				// list blocks nothing.
				for (int i = 0; i < ntFuncList_.Count; ++i) {
					if (ntFuncList_[i].isAttribute(NTFunc.Attribute.NoSkip) == false) {
						return false;
					}
				}
				foreach (var node in nodeNTFuncList_) {
					if (node.Value.anyAttribute(NTFunc.Attribute.NoSkip) == false) {
						return false;
					}
				}

				// Hidden avatars are ignored; any visible avatar still in motion holds the line
				// until it stops.
				foreach (var avatar in avatarModels_) {
					if (avatar.Value?.AvatarBuilder?.IsVisible != true) {
						continue;
					}
					if (avatar.Value?.AvatarBuilder?.AvatarProvider?.Avatar?.IsInMotion == true) {
						return false;
					}
				}

				return isTimeAuto;
			}
			return false;
		}

		//----------------------------------------------------------------------------
		//! @brief 自動送り待ち時間を取得.
		//!
		//! @param[in] wordCount	文字数.
		//----------------------------------------------------------------------------
		protected float getAutoFeedInterval(int wordCount) {
			// Only settings 0, 1 and 2 set a step; any other value leaves 0, so the result falls
			// to AUTO_PLAY_MIN_SEC.
			var config = Config.OptionParameters.Instance.ScenarioAutoFeedSpeed.Value;
			float step = 0f;
			switch (config) {
				case 0:
					step = 0.15f;
					break;
				case 1:
					step = 0.25f;
					break;
				case 2:
					step = 0.35f;
					break;
			}
			// Example: 20 characters at setting 1 gives 20 * 0.25 = 5 seconds, while an empty
			// message gets AUTO_PLAY_MIN_SEC.
			return Mathf.Max(wordCount * step, AUTO_PLAY_MIN_SEC);//AUTO_PLAY_MIN_SEC以下になると挙動がずれる場合がある
		}

		//----------------------------------------------------------------------------
		//! メッセージ送り時の待機.
		//!
		//! @param[in] msg	表示するメッセージ.
		//----------------------------------------------------------------------------
		protected virtual IEnumerator processNextWait(string msg) {
			// Without a layout there is nothing to wait on, so the message advances at once.
			if (null == layout_.cmpt)
				yield break;
			float autoPlaySec = getAutoFeedInterval(Util.getWordLength(msg));
			var showNextIcon = messageSetting_.showNextIcon;
			// A negative autoNextSec turns off the per-message countdown; zero or more turns it
			// on.
			var isAutoNext = (0.0f <= messageSetting_.autoNextSec);
			// Feeds progress to the auto icon. With autoNextSec 0 the routine ends on its first
			// step, so the message advances as soon as the window pauses.
			var autoIconRoutine = waitSec(messageSetting_.autoNextSec, moveAutoIcon);
			// The auto-feed timer is stepped only inside isAutoPlayNext, once per frame that
			// reaches it.
			var waitRoutine = waitSec(autoPlaySec);

			//----------------------------------------------------------------------
			while (true) {
				//------------------------------------------------------------------
				if (true == curMsgWindow_.IsPaused && true != log_?.IsVisibled) {
					// Icons and the countdown only run once the window has paused at the end of
					// its text and the log is hidden.
					setupNextIcon(showNextIcon && !isAutoNext);
					setupAutoIcon(showNextIcon && isAutoNext);
					if (true == isAutoNext) {
						// When the countdown routine finishes, the loop exits and the next message
						// starts.
						var flg = autoIconRoutine.MoveNext();
						if (false == flg)
							break;
					}
				}

				//------------------------------------------------------------------
				if (true == isClick() || true == isAutoPlayNext(waitRoutine, isAutoNext)) {
					// Input and auto-advance are ignored while the log covers the window. Because
					// || short-circuits, the auto timer does not step on frames with a click.
					if (true != log_?.IsVisibled)
						break;
				}
				//------------------------------------------------------------------

				yield return null;
			}

			//----------------------------------------------------------------------
			setupNextIcon(false);
			// Both icons are cleared on every exit path, so neither stays visible while the next
			// message renders.
			setupAutoIcon(false);
		}

		//----------------------------------------------------------------------------
		//! メッセージウィンドウを開く.
		//!
		//! @param[in]	ms				{ メッセージ設定.			}.
		//! @param[in]	updateCurrent	{ カレント更新を行う確認.	}.
		//! @param[in]	assineId		{ メッセージウィンドウ識別子. }.
		//----------------------------------------------------------------------------
		private EffectiveText openMessageWindow(MessageSetting ms, bool updateCurrent, uint assineId = 0) {
			if (null == layout_.cmpt) {
				return null;
			}
			if (null == layout_.cmpt.MessageWindows) {
				return null;
			}
			// An id of 0 means the caller gave none, so the setting's own window id is used.
			if (0 == assineId) {
				assineId = ms.msgAssignId;
			}
			MessageWindow mw = null;
			// A nonzero id selects a named window from MessageWindows; zero uses the default
			// MessageWindow.
			if (0 != assineId) {
				if (false == layout_.cmpt.MessageWindows.TryGetValue(assineId, out mw)) {
					Diagnostics.Error.stop(((System.Reflection.MemberInfo)System.Reflection.MethodBase.GetCurrentMethod()).Name + " 指定されたメッセージウィンドウは存在しません。 : " + assineId, null);
				}
			} else {
				mw = layout_.cmpt.MessageWindow;
			}
			mw.setWindowActive(true, "0");
			// The callback first snaps the window node, keyed by the CRC32 of the window name, to
			// autoPosition.srcPos with zero duration. It then tweens the node to pos over
			// autoPosition.sec with the same easing.
			mw.setting(ms.msgSetting, true, (Vector2 pos) => {
				var nodeName = PMath.CRC32.compute(mw.name);
				setLinkedVariationList(nodeName, ms.msgSetting.autoPosition.srcPos, true);
				playNodeTransform(nodeName, ms.msgSetting.autoPosition.easeType, 0);
				setLinkedVariationList(nodeName, pos, true);
				playNodeTransform(nodeName, ms.msgSetting.autoPosition.easeType, ms.msgSetting.autoPosition.sec);
			});
			// Extra windows pass false so curMsgWindow_ stays on the main window, which the icons,
			// closeMsgWin and the battle noise checks all use.
			if (true == updateCurrent) {
				curMsgWindow_ = mw;
			}
			return mw.EffectiveText;
		}

		//----------------------------------------------------------------------------
		//! カレントのメッセージウィンドウを閉じる.
		//----------------------------------------------------------------------------
		protected void closeMsgWin() {
			if (null == curMsgWindow_) {
				return;
			}
			// Stray windows are left open here; closeStrayMsgWin is the path that closes them.
			if (curMsgWindow_.IsStray == true) {
				return;
			}
			curMsgWindow_.setWindowActive(false, null);
		}

		//----------------------------------------------------------------------------
		//! メッセージウィンドウを閉じる.
		//----------------------------------------------------------------------------
		protected void closeMsgWin(uint msgId) {
			if (null == layout_.cmpt) {
				return;
			}
			if (null == layout_.cmpt.MessageWindows) {
				return;
			}
			MessageWindow mw;
			if (false == layout_.cmpt.MessageWindows.TryGetValue(msgId, out mw)) {
				Diagnostics.Error.stop(((System.Reflection.MemberInfo)System.Reflection.MethodBase.GetCurrentMethod()).Name + " 指定されたメッセージウィンドウは存在しません。 : " + msgId, null);
			}
			mw.setWindowActive(false, null);
		}
		protected void closeStrayMsgWin() {
			if (null == layout_.cmpt) {
				return;
			}
			if (null == layout_.cmpt.MessageWindows) {
				return;
			}
			// Closes every stray window, whether or not it is the current one.
			foreach (var mw in layout_.cmpt.MessageWindows) {
				if (mw.Value.IsStray == true) {
					mw.Value.setWindowActive(false, null);
				}
			}
		}

		//----------------------------------------------------------------------------
		//! 次アイコンの表示設定.
		//----------------------------------------------------------------------------
		protected void setupNextIcon(bool active) {
			if (null == curMsgWindow_) {
				return;
			}
			curMsgWindow_.setNextIconActive(active);
		}
		//----------------------------------------------------------------------------
		//! 自動送りアイコンの表示設定.
		//----------------------------------------------------------------------------
		protected void setupAutoIcon(bool active) {
			if (null == curMsgWindow_) {
				return;
			}
			curMsgWindow_.setAutoIconActive(active);
		}

		//----------------------------------------------------------------------------
		//! 自動送りアイコンの進捗更新.
		//----------------------------------------------------------------------------
		protected void moveAutoIcon(float rate) {
			if (null == curMsgWindow_) {
				return;
			}
			curMsgWindow_.setAutoIconProgress(rate);
		}

		//----------------------------------------------------------------------------
		//! 待機.
		//----------------------------------------------------------------------------
		protected IEnumerator waitSec(float sec, Action<float> onNext = null) {
			var waitS = 0.0f;
			var r = 0.0f;
			// A sec of zero or less ends at once without calling onNext.
			while (0.0f < sec) {
				waitS += Timer.Statics.fixedDeltaT();
				// With sec 1 and a step of 0.4, onNext receives 0.4, 0.8, then 1.2, and the
				// routine ends after the call that reaches 1 or more.
				r = waitS / sec;
				if (null != onNext) {
					onNext(r);
				}
				if (1.0f <= r) {
					break;
				}
				yield return null;
			}
		}

		//----------------------------------------------------------------------------
		//! メッセージ描画.
		//----------------------------------------------------------------------------
		private IEnumerator renderMessage(string msg) {
			// With ReopenMessage set, the current window is closed first, so the open below starts
			// it fresh.
			if (true == ReopenMessage) {
				closeMsgWin();
			}
			EffectiveText mainEt = openMessageWindow(messageSetting_, true);
			if (null == mainEt) {
				yield break;
			}

			// The raw text is converted and its variable tags are filled from the setting before
			// it is handed to the window.
			var main = renderMessageWindow(mainEt, Util.convVarTag(Util.convMessage(msg), messageSetting_.variable), messageSetting_);
			List<IEnumerator> sub = new List<IEnumerator>();
			foreach (var item in messageSetting_.addMsgList) {
				// Each extra window gets mainEt as its body, so it stops as soon as the main
				// window is flushed.
				EffectiveText et = openMessageWindow(item.Value.Setting, false, item.Key);
				sub.Add(renderMessageWindow(et, Util.convVarTag(Util.convMessage(item.Value.Msg), item.Value.Setting.variable), item.Value.Setting, mainEt));
			}

			//----------------------------------------------------------------------
			while (true == main.MoveNext()) {
				for (var i = 0; i < sub.Count; ++i) {
					sub[i].MoveNext();
				}
				yield return main.Current;
			}
			//----------------------------------------------------------------------
			mwReset(messageSetting_);
			foreach (var item in messageSetting_.addMsgList) {
				mwReset(item.Value.Setting);
				closeMsgWin(item.Key);
			}
			messageSetting_.addMsgList.Clear();
		}

		protected virtual IEnumerator renderMessageWindow(EffectiveText et, string msg, MessageSetting ms, EffectiveText body = null) {
			// 音声再生
			if (ms.voice.Enabled) {
				// Earlier voices are stopped before the new one plays, so at most one voice is
				// tracked at a time.
				for (int i = 0; i < voiceHashList_.Count; i++) {
					var voice = voiceHashList_[i];
					AliceVoicePlayer.Instance.stopVoice(voice);
				}
				voiceHashList_.Clear();
				voiceHashList_.Add(AliceVoicePlayer.Instance.playVoice(ms.voice.ActressId, VoiceAssetType, ms.voice.VoiceId));
			}
			// リップシンク再生
			if (ms.lipSync.Enabled) {
				// Voice-driven lip sync is only requested when the message is full voice and voice
				// playback is enabled.
				playAvatarLipSync(ms.lipSync.Handle, msg, ms.isFullVoice && ms.voice.Enabled, ms.lipSync.Speed);
			}
			// Each logged line is also pushed to an already created log view, so the view stays
			// current.
			if(ms.isRecordLog) {
				logList_.Add(new LogData(msg, ms.msgSetting, true));
				log_?.resetupList(logList_, 1.0f, false);
			}

			// Each event list is sorted with StrmBase.sort and then consumed from the front as
			// playback time passes.
			ms.animationList.Sort(Scenario.MessageSetting.StrmBase.sort);
			var anim = ms.animationList.FirstOrDefault();
			ms.emotionList.Sort(Scenario.MessageSetting.StrmBase.sort);
			var emo = ms.emotionList.FirstOrDefault();
			ms.iconNoize.Sort(Scenario.MessageSetting.StrmBase.sort);
			var noize = ms.iconNoize.FirstOrDefault();
			ms.avatarCheek.Sort(Scenario.MessageSetting.StrmBase.sort);
			var aCheek = ms.avatarCheek.FirstOrDefault();
			ms.avatarFace.Sort(Scenario.MessageSetting.StrmBase.sort);
			var aFace = ms.avatarFace.FirstOrDefault();

			var main = et.playCoroutine(msg);
			float sec = (float)0;
			// The loop stops when the text finishes or when the body is flushed, meaning the main
			// window for extra windows and this window otherwise.
			while (true == main.MoveNext() && false == (body ?? et).IsFlushed)
			{
				// グラフィック描画と同期したい単純なコマンドは自前でシーケンスを流す
				if (null != anim && anim.Handle != 0 && anim.StartSec <= sec) {
					playAvatarAnim(anim.Handle, anim.State, anim.TransDuration, anim.NormalizedTime);
					ms.animationList.RemoveAt(0);
					anim = ms.animationList.FirstOrDefault();
				}
				if (null != emo && emo.Handle != 0 && emo.StartSec <= sec) {
					playAvatarEmotion(emo.Handle, emo.Emote);
					ms.emotionList.RemoveAt(0);
					emo = ms.emotionList.FirstOrDefault();
				}
				// Noise events apply only when the current window, not necessarily et, is a
				// BattleMsgWindow.
				var bmw = curMsgWindow_ as BattleMsgWindow;
				if (null != bmw && null != noize && noize.StartSec <= sec) {
					bmw.noizeAnim(noize.Enabled);
					ms.iconNoize.RemoveAt(0);
					noize = ms.iconNoize.FirstOrDefault();
				}
				if (null != aCheek && aCheek.Handle != 0 && aCheek.StartSec <= sec) {
					setAvatarCheek(aCheek.Handle, aCheek.Rate);
					ms.avatarCheek.RemoveAt(0);
					aCheek = ms.avatarCheek.FirstOrDefault();
				}
				if (null != aFace && aFace.Handle != 0 && aFace.StartSec <= sec) {
					if (string.IsNullOrEmpty(aFace.FaceId) == true) {
						stopAvatarFace(aFace.Handle, aFace.TransDuration);
					} else {
						setAvatarFace(aFace.Handle, aFace.FaceId, aFace.TransDuration, aFace.StartNormalizeT);
					}
					ms.avatarFace.RemoveAt(0);
					aFace = ms.avatarFace.FirstOrDefault();
				}
				// sec is the fixed-delta time since rendering began, matched against each entry's
				// StartSec.
				sec += Timer.Statics.fixedDeltaT();
				yield return null;
			}
		}

		/// <summary>
		/// Entries that did not fire during rendering, such as after a skip, are jumped to the last
		/// entry of each list. All lists are then cleared so the setting can be reused.
		/// </summary>
		protected virtual void mwReset(MessageSetting ms) {
			if (0 < ms.animationList.Count){
				var anim = ms.animationList.Last();
				playAvatarAnim(anim.Handle, anim.State, anim.TransDuration, anim.NormalizedTime);
			}
			if (0 < ms.emotionList.Count) {
				var emo = ms.emotionList.Last();
				playAvatarEmotion(emo.Handle, emo.Emote);
			}
			var bmw = curMsgWindow_ as BattleMsgWindow;
			if (null != bmw && 0 < ms.iconNoize.Count) {
				var noize = ms.iconNoize.Last();
				bmw.noizeAnim(noize.Enabled);
			}
			if (0 < ms.avatarCheek.Count) {
				var aCheek = ms.avatarCheek.Last();
				setAvatarCheek(aCheek.Handle, aCheek.Rate);
			}
			if (0 < ms.avatarFace.Count) {
				var aFace = ms.avatarFace.Last();
				if (string.IsNullOrEmpty(aFace.FaceId) == true) {
					stopAvatarFace(aFace.Handle, aFace.TransDuration);
				} else {
					setAvatarFace(aFace.Handle, aFace.FaceId, aFace.TransDuration, aFace.StartNormalizeT);
				}
			}
			SerialDisposable disp;
			// Disposes this handle's lip sync so the mouth does not keep moving after the message.
			if (lipsyncDisp_.TryGetValue(ms.lipSync.Handle, out disp)) {
				disp.Disposable = null;
			}

			ms.voice.reset();
			ms.lipSync.reset();
			ms.animationList.Clear();
			ms.emotionList.Clear();
			ms.iconNoize.Clear();
			ms.avatarCheek.Clear();
			ms.avatarFace.Clear();
			// Clearing autoPosition means a later message does not repeat the slide-in unless it
			// sets it again.
			ms.msgSetting.autoPosition = null;
		}

		/// <summary>
		/// Returns false when the avatar is not linked or not yet loaded, so callers can tell
		/// nothing played.
		/// </summary>
		protected virtual bool playAvatarAnim(uint handle, uint animState, float transDuration, float normalizedTime = float.NegativeInfinity) {
			var obj = getLinkedAvatarModels(handle);
			if (null == obj?.AvatarBuilder?.AvatarProvider?.Avatar) {
				return false;
			}
			// A negative transDuration switches instantly; zero or more cross-fades over that
			// duration.
			if (0 <= transDuration) {
				obj.AvatarBuilder.AvatarProvider.playAnimationCrossFade(animState, transDuration, null, normalizedTime);
			} else {
				obj.AvatarBuilder.AvatarProvider.playAnimation(animState, null, normalizedTime);
			}
			return true;
		}

		protected void skipAvatarAnim(uint handle, uint animState = 0) {
			var obj = getLinkedAvatarModels(handle);
			if (null == obj?.AvatarBuilder?.AvatarProvider?.Avatar) {
				return;
			}
			// Avatars marked NoSkip keep their current animation through skips.
			if (true == obj.isAttribute(Scenario.Character.Avatar.Attribute.NoSkip)) {
				return;
			}
			obj.AvatarBuilder.AvatarProvider.playAnimationEnd(animState, null);
		}
		protected void allSkipAvatarAnim() {
			if (null == request_) {
				return;
			}
			// When the request has a parent, the parent's avatars are skipped and this player's
			// own list is not touched.
			if (null != request_.parent) {
				foreach (var obj in request_.parent.avatarModels_) {
					if (true != obj.Value?.isAttribute(Scenario.Character.Avatar.Attribute.NoSkip)) {
						obj.Value?.AvatarBuilder?.AvatarProvider?.playAnimationEnd(0, null);
					}
				}
				return;
			}
			foreach (var obj in avatarModels_) {
				if (true != obj.Value?.isAttribute(Scenario.Character.Avatar.Attribute.NoSkip)) {
					obj.Value?.AvatarBuilder?.AvatarProvider?.playAnimationEnd(0, null);
				}
			}
		}

		//----------------------------------------------------------------------------
		//! アバターLookAtWeight.
		//----------------------------------------------------------------------------
		public void setAvatarLookAtWeight(uint handle, float ratio, float transDuration) {
			var obj = getLinkedAvatarModels(handle);
			if (null == obj?.AvatarBuilder?.AvatarProvider?.Avatar) {
				return;
			}
			obj.AvatarBuilder.AvatarProvider.setLookAtWeight(ratio, transDuration);
		}

		//----------------------------------------------------------------------------
		//! アバターエモーション再生.
		//----------------------------------------------------------------------------
		protected void playAvatarEmotion(uint handle, uint emotion, int selNum = 0) {
			// The emotion effect attaches to the parent of this node; an avatar without the node
			// shows no emotion.
			var nodeName = "acs_front";
			var obj = getLinkedAvatarModels(handle);
			if (null == obj) {
				return;
			}
			var matchNodeObj = obj.AvatarBuilder.AvatarProvider.getNodeObject(nodeName);
			if (null == matchNodeObj) {
				// パスが存在しない場合は何もしない
				return;
			}
			emotion_.play(handle, emotion, matchNodeObj.transform.parent, theater_.stage, selNum);
		}
		protected void stopAvatarEmotion(uint handle, uint emotion) {
			var nodeName = "acs_front";
			var obj = getLinkedAvatarModels(handle);
			if (null == obj) {
				return;
			}
			var matchNodeObj = obj.AvatarBuilder.AvatarProvider.getNodeObject(nodeName);
			if (null == matchNodeObj) {
				// パスが存在しない場合は何もしない
				return;
			}
			emotion_.stop(handle, emotion, matchNodeObj.transform.parent);
		}

		//----------------------------------------------------------------------------
		//! アバターリップシンク再生.
		//----------------------------------------------------------------------------
		protected void playAvatarLipSync(uint handle, string msg, bool isFullVoice, float speed) {
			var obj = getLinkedAvatarModels(handle);
			if (null != obj) {
				SerialDisposable disp; 
				// One SerialDisposable per handle, made on first use; assigning a new Disposable
				// disposes the lip sync it held before.
				if (false == lipsyncDisp_.TryGetValue(handle, out disp)) {
					disp = new SerialDisposable();
					lipsyncDisp_.Add(handle, disp);
				}
				var player = AliceVoicePlayer.Instance;
				// Voice-driven lip sync needs full voice, an enabled player and a volume above
				// 0.1; otherwise the mouth follows text progress at speed.
				if (true == isFullVoice && player.IsEnable && 0.1f < player.Volume) {
					var targetObj = obj.AvatarBuilder.AvatarProvider.gameObject;
					// AddTo also ends the subscription when the avatar's GameObject is destroyed.
					disp.Disposable = obj.AvatarBuilder.AvatarProvider.playLipSync(MessageWindow.convTag(msg)).Subscribe().AddTo(targetObj);
				} else {
					disp.Disposable = obj.AvatarBuilder.AvatarProvider.playLipSyncProgress(MessageWindow.convTag(msg), speed).Subscribe();
				}
			}
		}

		//----------------------------------------------------------------------------
		//! アバター物理演算再生.
		//----------------------------------------------------------------------------
		protected void setAvatarPhysics(uint handleId, bool enable) {
			var obj = getLinkedAvatarModels(handleId);
			if (null == obj) {
				Diagnostics.Error.stop(((System.Reflection.MemberInfo)System.Reflection.MethodBase.GetCurrentMethod()).Name + " argHandleId.Strが見つかりません。", null);
			}
			// Turns the avatar's spring simulation on or off.
			obj.AvatarBuilder.setSpringManagerActive(enable);
		}
		protected void setAvatarPhysicPause(uint handleId, bool enable) {
			var obj = getLinkedAvatarModels(handleId);
			if (null == obj) {
				Diagnostics.Error.stop(((System.Reflection.MemberInfo)System.Reflection.MethodBase.GetCurrentMethod()).Name + " argHandleId.Strが見つかりません。", null);
			}
			// Pauses or resumes the springs without changing whether they are active.
			obj.AvatarBuilder.setPauseSpringManager(enable);
		}
		protected void setAllAvatarPhysics(bool enable) {
			if (null == request_) {
				return;
			}
			// Same rule as allSkipAvatarAnim: with a parent request, only the parent's avatars are
			// changed.
			if (null != request_.parent) {
				foreach (var obj in request_.parent.avatarModels_) {
					obj.Value.AvatarBuilder.setSpringManagerActive(enable);
				}
				return;
			}
			foreach (var obj in avatarModels_) {
				obj.Value.AvatarBuilder.setSpringManagerActive(enable);
			}
		}
	}
}
