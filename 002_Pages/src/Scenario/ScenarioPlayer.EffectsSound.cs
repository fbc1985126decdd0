/*
 * Implements the scenario script commands for screen effects, character request data, BGM, sound
 * effects and voice loading. Effect commands act on theater_.stage and mostly return early when it
 * is null. The blur commands share playBlurBase, playBlurTransWithWaitBase and stopBlurBase
 * between the effect camera and the background camera, and timed transitions run as coroutines
 * that step once per frame. The character request commands write to and read from
 * getLinkedTmpInfo(), so a request call must come before the matching getRequest call. Post
 * effect, BGM and voice loads subscribe to UniRx streams whose disposables clear their tracking
 * field or handle when the load ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Core;
using Common.GPUP;
using PMath;
using Scenario.Character;
using Sound;
using UI;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

namespace Scenario
{
	public partial class ScenarioPlayer : ScenarioPlayerBase
	{
		/// <summary>
		/// Stops everything registered for a node by hashing the node id and comparing it against
		/// the id of each action, so every entry with that hash is stopped, not just the first.
		/// </summary>
		private void stopNodeAction(ScrArg nodeId) {

			// 設定されているノードに関連する命令を抽出
			var hash = Util.convArgtoHash(nodeId);
			var actionTarget = ntFuncList_.FindAll(f => { return (f.id == hash); });

			// ノードに関連するアクションリストを停止
			for (int i = 0; i < actionTarget.Count; i++) {
				actionTarget[i].status = NTFunc.Status.Stop;
			}

			// 機能に指示を送る処理部分を停止
			foreach (var nodeNTF in nodeNTFuncList_) {
				// Every pair is checked rather than looked up once, so all entries whose key
				// equals the hash are stopped.
				if (nodeNTF.Key == hash) {
					nodeNTF.Value.setStatus(NTFunc.Status.Stop);
				}
			}
		}
		private void set16x9Mode(ScrArg argEnabled)
		{
			var enabled = argEnabled.Bool;
			// The flag is passed through unchanged; a true value forces the safe-area layout mode
			// and false releases it.
			Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16(enabled);
		}

		private void setupGPUP(
			ScrArg argHandle,
			ScrArg argCameraType
		)
		{
			if (null == theater_.stage) {
				return;
			}

			// The handle is hashed and resolved to a linked model; the null-conditional chain
			// yields null when either the model or its GPUParticle component is missing.
			var obj = getLinkedOtherModels(Util.convArgtoHash(argHandle));
			var gpup = obj?.Obj?.GetComponent<GPUParticle>();
			if (null == gpup) {
				Diagnostics.Error.stop(MethodInfo.GetCurrentMethod().Name + " " + "GPUParticleの取得に失敗");
			}

			gpup.setup(false);
		}

		private void activateGPUP(
			ScrArg argHandle,
			ScrArg argIndexBit
		)
		{
			var obj = getLinkedOtherModels(Util.convArgtoHash(argHandle));
			var gpup = obj?.Obj?.GetComponent<GPUParticle>();
			if (null == gpup) {
				Diagnostics.Error.stop(MethodInfo.GetCurrentMethod().Name + " " + "GPUParticleの取得に失敗");
			}

			// The integer argument is handed to activate as-is, as a bit mask selecting which
			// particle indices to activate.
			gpup.activate(argIndexBit.I32);
		}

		private void setPostEffect(ScrArg argId)
		{
			if (null == theater_.stage) {
				return;
			}

			// Any earlier post-effect subscription is disposed first, so only the newest request
			// can still be running.
			if (postEffectDisp_ != null) {
				postEffectDisp_.Dispose();
				postEffectDisp_ = null;
			}

			var disp = new SingleAssignmentDisposable();
			postEffectDisp_ = disp;

			// The composite holds the stream subscription, disp itself and a callback that clears
			// postEffectDisp_. Completion disposes disp, which disposes the composite and so
			// clears the field. If the stream completes synchronously inside Subscribe, disp is
			// already disposed when this assignment runs, and UniRx then disposes the composite at
			// once, so the field is still cleared.
			disp.Disposable = new CompositeDisposable {
				theater_.stage.setPostEffect(Util.convArgtoHash(argId))
					.Subscribe(
						_ => { },
						a => {
							Diagnostics.Error.stop("ポストエフェクトの設定に失敗" + '\n' + a.Message);
						},
						() => {
							disp.Dispose();
						}
					),

				disp,

				Disposable.Create(() => postEffectDisp_ = null),
			};
		}

		private void setImageEffect(ScrArg id, ScrArg argActive)
		{
			if (null == theater_.stage) {
				return;
			}

			// Only the keys "SepiaTone" and "NoiseAndScratches" are handled. A null key, any other
			// key, a missing effect camera or a missing component is ignored without a warning.
			var key = id.Str;
			if (key != null) {
				switch (key) {
				case "SepiaTone": {
					var effect = theater_.stage.EffectCamera?.GetComponent<SepiaTone>();
					// The Unity object-to-bool test is false both for a null component and for a
					// destroyed one.
					if (effect) {
						effect.enabled = argActive.Bool;
					}
				}
					break;
				case "NoiseAndScratches": {
					var effect = theater_.stage.EffectCamera?.GetComponent<NoiseAndScratches>();
					if (effect) {
						effect.enabled = argActive.Bool;
					}
				}
					break;
				}
			}
		}

		private void playBlurBase(BlurOptimized blur, ScrArg downsample, ScrArg blurSize, ScrArg blurIterations)
		{
			if (null != blur) {
				// Values are clamped before use: downsample to 0..2, blur size to 0..BLURSIZE_MAX
				// and iterations to 1..4. For example, inputs of 5, -1 and 0 become 2, 0 and 1.
				blur.downsample = Mathf.Clamp(downsample.I32, 0, 2);
				blur.blurSize = Mathf.Clamp(blurSize.F, 0f, BLURSIZE_MAX);
				blur.blurIterations = Mathf.Clamp(blurIterations.I32, 1, 4);
				blur.enabled = true;
			}
		}

		private IEnumerator playBlurTransWithWaitBase(
			BlurOptimized blur,
			ScrArg argDownsampleStart, ScrArg argDownsampleEnd,
			ScrArg argBlurSizeStart, ScrArg argBlurSizeEnd,
			ScrArg argBlurIterationsStart, ScrArg argBlurIterationsEnd,
			ScrArg argSec
		)
		{
			if (null != blur) {
				var downsampleStart = argDownsampleStart.I32;
				var downsampleEnd = argDownsampleEnd.I32;
				var blurSizeStart = argBlurSizeStart.F;
				var blurSizeEnd = argBlurSizeEnd.F;
				var blurIterationsStart = argBlurIterationsStart.I32;
				var blurIterationsEnd = argBlurIterationsEnd.I32;
				var sec = argSec.F;

				// The start values are written unclamped and the effect is enabled before any
				// frame passes.
				blur.downsample = downsampleStart;
				blur.blurSize = blurSizeStart;
				blur.blurIterations = blurIterationsStart;
				blur.enabled = true;

				// When sec is zero or negative the loop is skipped, and the end values below are
				// applied at once.
				if (0.0f < sec) {
					var fps = Configs.TargetFrameRate;
					// The step per frame is 1 / (fps * sec), so the transition is counted in
					// frames rather than measured in real time. At 30 fps and sec 0.5 the step is
					// about 0.0667, and rate reaches 1 after about 15 frames.
					var blurLevel = 1f / fps;
					blurLevel /= sec;
					var rate = 0.0f;
					var fn_ = Time.realtimeSinceStartup;
					var ft = 0.0f;
					while (true) {
						// Unity's overloaded null check also catches a BlurOptimized that was
						// destroyed while the coroutine was waiting.
						if (null == blur) {
							yield break;
						}

						rate += blurLevel;
						// Integer fields are interpolated and then rounded up. With downsample
						// running from 0 to 2 and rate 0.25, Lerp gives 0.5, CeilToInt gives 1 and
						// the clamp keeps 1.
						blur.downsample = Mathf.Clamp(Mathf.CeilToInt(Mathf.Lerp(downsampleStart, downsampleEnd, Mathf.Clamp01(rate))), 0, 2);
						blur.blurSize = Mathf.Clamp(Mathf.Lerp(blurSizeStart, blurSizeEnd, Mathf.Clamp01(rate)), 0.0f, BLURSIZE_MAX);
						blur.blurIterations = Mathf.Clamp(Mathf.CeilToInt(Mathf.Lerp(blurIterationsStart, blurIterationsEnd, Mathf.Clamp01(rate))), 1, 4);

						yield return null;
						// The check comes after the yield, so the frame at rate 1 or above is
						// rendered before the loop exits.
						if (1.0f <= rate) {
							break;
						}
					}
				}

				// The end values are assigned directly after the loop, without the clamping
				// applied inside it.
				blur.downsample = downsampleEnd;
				blur.blurSize = blurSizeEnd;
				blur.blurIterations = blurIterationsEnd;
				blur.enabled = true;
			}
		}

		private void stopBlurBase(BlurOptimized blur)
		{
			if (null != blur) {
				// The blur is reset to the lowest clamp values (0, 0 and 1) as well as disabled,
				// so a later enable does not start from stale settings.
				blur.downsample = 0;
				blur.blurSize = 0.0f;
				blur.blurIterations = 1;
				blur.enabled = false;
			}
		}

		private void playCameraBlur(
			ScrArg downsample,
			ScrArg blurSize,
			ScrArg blurIterations
		)
		{
			if (null == theater_.stage) {
				return;
			}

			if (null != theater_.stage.EffectCamera) {
				var blur = theater_.stage.EffectCamera.GetComponent<BlurOptimized>();
				playBlurBase(blur, downsample, blurSize, blurIterations);
			}
		}

		private void playCameraBlurTrans(
			ScrArg argDownsampleStart, ScrArg argDownsampleEnd,
			ScrArg argBlurSizeStart, ScrArg argBlurSizeEnd,
			ScrArg argBlurIterationsStart, ScrArg argBlurIterationsEnd,
			ScrArg argSec
		)
		{
			// The transition runs as a coroutine on this MonoBehaviour, so the script command
			// returns at once and does not wait for the blur to finish.
			StartCoroutine(
				playCameraBlurTransWithWait(
					argDownsampleStart, argDownsampleEnd,
					argBlurSizeStart, argBlurSizeEnd,
					argBlurIterationsStart, argBlurIterationsEnd,
					argSec
				)
			);
		}

		private IEnumerator playCameraBlurTransWithWait(
			ScrArg argDownsampleStart, ScrArg argDownsampleEnd,
			ScrArg argBlurSizeStart, ScrArg argBlurSizeEnd,
			ScrArg argBlurIterationsStart, ScrArg argBlurIterationsEnd,
			ScrArg argSec
		)
		{
			if (null == theater_.stage) {
				yield break;
			}

			if (null != theater_.stage.EffectCamera) {
				var blur = theater_.stage.EffectCamera.GetComponent<BlurOptimized>();
				var blurTransWait = playBlurTransWithWaitBase(
					blur,
					argDownsampleStart, argDownsampleEnd,
					argBlurSizeStart, argBlurSizeEnd,
					argBlurIterationsStart, argBlurIterationsEnd,
					argSec
				);
				// The inner enumerator is stepped by hand, and this coroutine yields one frame for
				// each of its steps. When the inner one finishes, this one ends too.
				while (blurTransWait.MoveNext()) {
					yield return null;
				}
			}
		}

		private void stopCameraBlur()
		{
			if (null == theater_.stage) {
				return;
			}

			if (null != theater_.stage.EffectCamera) {
				var blur = theater_.stage.EffectCamera.GetComponent<BlurOptimized>();
				stopBlurBase(blur);
			}
		}

		private void playBgCameraBlur(
			ScrArg downsample,
			ScrArg blurSize,
			ScrArg blurIterations
		)
		{
			if (null == theater_.stage) {
				return;
			}

			if (null != theater_.stage.BgCamera) {
				var blur = theater_.stage.BgCamera.GetComponent<BlurOptimized>();
				playBlurBase(blur, downsample, blurSize, blurIterations);
			}
		}

		private void playBgCameraBlurTrans(
			ScrArg argDownsampleStart, ScrArg argDownsampleEnd,
			ScrArg argBlurSizeStart, ScrArg argBlurSizeEnd,
			ScrArg argBlurIterationsStart, ScrArg argBlurIterationsEnd,
			ScrArg argSec
		)
		{
			// Same as playCameraBlurTrans, but it targets the background camera's BlurOptimized.
			StartCoroutine(
				playBgCameraBlurTransWithWait(
					argDownsampleStart, argDownsampleEnd,
					argBlurSizeStart, argBlurSizeEnd,
					argBlurIterationsStart, argBlurIterationsEnd,
					argSec
				)
			);
		}

		private IEnumerator playBgCameraBlurTransWithWait(
			ScrArg argDownsampleStart, ScrArg argDownsampleEnd,
			ScrArg argBlurSizeStart, ScrArg argBlurSizeEnd,
			ScrArg argBlurIterationsStart, ScrArg argBlurIterationsEnd,
			ScrArg argSec
		)
		{
			if (null == theater_.stage) {
				yield break;
			}

			if (null != theater_.stage.BgCamera) {
				var blur = theater_.stage.BgCamera.GetComponent<BlurOptimized>();
				var blurTransWait = playBlurTransWithWaitBase(
					blur,
					argDownsampleStart, argDownsampleEnd,
					argBlurSizeStart, argBlurSizeEnd,
					argBlurIterationsStart, argBlurIterationsEnd,
					argSec
				);
				// Steps the shared blur transition one frame at a time, as the effect-camera
				// version does.
				while (blurTransWait.MoveNext()) {
					yield return null;
				}
			}
		}

		private void stopBgCameraBlur()
		{
			if (null == theater_.stage) {
				return;
			}

			if (null != theater_.stage.BgCamera) {
				var blur = theater_.stage.BgCamera.GetComponent<BlurOptimized>();
				stopBlurBase(blur);
			}
		}

		private void setVideoNoiseVisibled(ScrArg argHandleId, ScrArg argVis)
		{
			var hash = Util.convArgtoHash(argHandleId);
			var obj = getLinkedOtherModels(hash);
			// A missing model and a model without a VideoNoise.Handler both give null here, which
			// leads to a warning and no change.
			var vn = obj?.Obj?.GetComponent<VideoNoise.Handler>();
			if (null == vn) {
				Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + argHandleId.Str + "はVideoNoiseではありません。");
				return;
			}

			vn.visible = argVis.Bool;
		}

		// src target scripting api

		private void requestReset()
		{
			// Resets only this player's own tmpInfo_, while requestResetAllLink resets the TmpInfo
			// returned by getLinkedTmpInfo().
			tmpInfo_.reset();
		}

		// リンクで同じスクリプトのTmpInfoをリセットする。
		private void requestResetAllLink()
		{
			getLinkedTmpInfo().reset();
		}

		private void requestFocusHandle(ScrArg argHandleId)
		{
			var info = getLinkedTmpInfo();
			// Stores the raw handle string, which requestCharaDataFromFocus later hashes with
			// CRC32 to find the avatar model.
			info.focusHandleId = argHandleId.Str;
		}

		private ScrArg getRequestFocusHandle()
		{
			var info = getLinkedTmpInfo();
			return ScrArg.ret(info.focusHandleId);
		}

		// モデルからキャラクターを抽出
		private void requestCharaDataFromFocus()
		{
			// The focus handle string is hashed with CRC32 to look up the linked avatar. When no
			// avatar matches, the method returns and TmpInfo is left as it was.
			var avatar = getLinkedAvatarModels(CRC32.compute(getLinkedTmpInfo().focusHandleId));
			if (avatar == null) {
				return;
			}
			UserData.Chara chara = null;
			// The character is taken from the user's own character list by the avatar's
			// CharaBaseId, so a character the user does not own is not found.
			if (UserStatus.Instance.characterList.TryGetValue(avatar.CharaBaseId, out chara)) {
				getLinkedTmpInfo().character = chara;
			}
			if (getLinkedTmpInfo().character == null) {
				Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + "指定されたCharaBaseIdはUserStatusに存在しません。");
			}
		}

		private void requestCharaDataFromParty(
			ScrArg argPartyMode,
			ScrArg argPartyIdx,
			ScrArg argSlotIdx
		)
		{
			// The nullable mode stays null for an unknown string. That skips the party lookup and
			// ends in the warning below.
			UserData.PlayerParty.Mode? mode = null;
			switch (argPartyMode.Str) {
			case "normal":
				mode = UserData.PlayerParty.Mode.Normal;
				break;
			case "multi":
				mode = UserData.PlayerParty.Mode.Multi;
				break;
			case "favorite":
				mode = UserData.PlayerParty.Mode.Favorite;
				break;
			case "rental":
				mode = UserData.PlayerParty.Mode.Rental;
				break;
			default:
				Diagnostics.Error.warn("invalid party mode:" + argPartyMode.Str);
				break;
			}

			if (mode.HasValue) {
				// The party index and the slot index come straight from the script. A null party
				// or slot leaves TmpInfo.character unchanged.
				var party = UserStatus.Instance.partySetting.getParty(mode.Value, argPartyIdx.I32);
				if (party != null) {
					var unit = party.getPlayerSetting(argSlotIdx.I32);
					if (unit != null) {
						getLinkedTmpInfo().character = unit.Character;
					}
				}
			}

			if (getLinkedTmpInfo().character == null) {
				Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + "引数を元にパーティの検索に失敗しました。");
			}
		}

		private void requestCharaData(ScrArg argCharaBaseId)
		{
			UserData.Chara chara = null;
			// The id string is converted with StrId.cnv to the key type used by characterList
			// before the lookup.
			if (UserStatus.Instance.characterList.TryGetValue(StrId.cnv(argCharaBaseId.Str), out chara)) {
				getLinkedTmpInfo().character = chara;
			}
			if (getLinkedTmpInfo().character == null) {
				Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + "指定されたCharaBaseIdはUserStatusに存在しません。");
			}
		}

		private ScrArg getRequestCharaId()
		{
			var c = getLinkedTmpInfo().character;
			if (c != null) {
				// The stored hash is converted back to its catalog key string for the script. When
				// no character has been requested, a warning is logged and null is returned.
				return ScrArg.ret(CatalogTableAccessor.Instance.getKeyFromHash(c.Id));
			}

			Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + "リクエストデータが不足しています。");
			return null;
		}

		private ScrArg getRequestCharaCostumeId()
		{
			var c = getLinkedTmpInfo().character;
			if (c != null) {
				return ScrArg.ret(CatalogTableAccessor.Instance.getKeyFromHash(c.CostumeId));
			}

			Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + "リクエストデータが不足しています。");
			return null;
		}

		private ScrArg getRequestCharaAccessoryId(ScrArg argAccessory)
		{
			var c = getLinkedTmpInfo().character;
			if (c != null) {
				// A slot index outside 0..Count-1 gives 0, as does an empty slot, and both become
				// an empty string. For example, with 3 slots an index of 5 returns "".
				var id = (0 <= argAccessory.I32 && c.AcsSlots.Count > argAccessory.I32) ? c.AcsSlots[argAccessory.I32] : 0;
				return ScrArg.ret(0u != id ? Accessory_BaseTableAccessor.Instance.getKeyFromHash(id) : string.Empty);
			}

			Diagnostics.Error.warn(MethodInfo.GetCurrentMethod().Name + " " + "リクエストデータが不足しています。");
			return null;
		}

		protected virtual void addIgnoreRandomCharaData(ScrArg argId)
		{
			// The id may be an actress id or a character id. A key found in the character base
			// table is turned into its actress id, and any other hash is stored as given.
			var hash = Util.convArgtoHash(argId);
			// 女優IDを想定していたが、必要に応じてキャラIDも取れるようにする。
			var tbl = Chara_BaseTableAccessor.Instance;
			if (tbl.containsKeyHash(hash)) {
				hash = tbl.getActressId(hash);
			}
			getLinkedTmpInfo().ignoreActIdList.Add(hash);
		}

		private void resetIgnoreRandomCharaData()
		{
			getLinkedTmpInfo().ignoreActIdList.Clear();
		}

		private ScrArg requestRandomCharaData()
		{
			// The candidates are a copy of all owned characters, minus every character whose
			// ActressId is on the ignore list, so several costumes of one actress are excluded
			// together.
			var candidate = UserStatus.Instance.characterList.Values.ToList();
			candidate.RemoveAll(c => { return getLinkedTmpInfo().ignoreActIdList.Contains(c.ActressId); });
			if (0 < candidate.Count) {
				// Random.Range with int bounds excludes the upper bound, so the index stays in
				// 0..Count-1. When no candidates remain, false is returned and the previous
				// character is kept.
				getLinkedTmpInfo().character = candidate[UnityEngine.Random.Range(0, candidate.Count)];
				return ScrArg.ret(true);
			}
			return ScrArg.ret(false);
		}

		private ScrArg getHandleName(ScrArg argId)
		{
			// The literal "user" returns the player's own name. Any other id is treated as a
			// character id.
			if ("user" == argId.Str) {
				return ScrArg.ret(UserStatus.Instance.userData.Name);
			}

			var hash = Util.convArgtoHash(argId);
			var charaTbl = Chara_BaseTableAccessor.Instance;
			var exTbl = Ex_ActressTableAccessor.Instance;

			// A hash that is not in the character base table leaves exId at 0, and that value is
			// passed to the handle-name lookup.
			var exId = 0u;
			if (charaTbl.containsKeyHash(hash)) {
				exId = charaTbl.getExActressId(hash);
			}
			return ScrArg.ret(Configs.getMessageStr(exTbl.getHandleName(exId)));
		}

		private void requestBGM(ScrArg argId)
		{
			// Only queues the id. Nothing is loaded until loadBGM runs.
			loadBGMList_.Add(argId.Str);
		}

		private void loadBGM()
		{
			var dispoise = new SingleAssignmentDisposable();
			// The new load is stored in loadBGMDisp_ in place of any earlier one, and the Create
			// callback empties it again once the load completes and its composite is disposed.
			loadBGMDisp_.Disposable = dispoise;

			dispoise.Disposable = new CompositeDisposable {
				Player.loadBGM(loadBGMList_)
					.Subscribe(
						a => { },
						a => {
							Diagnostics.Error.stop("BGMの読み込みに失敗" + '\n' + a.Message);
						},
						() => {
							dispoise.Dispose();
						}
					),

				dispoise,

				Disposable.Create(() => {
					loadBGMDisp_.Disposable = null;
				}),
			};

			// The queue is cleared right after the load starts, so each requestBGM batch is passed
			// to Player.loadBGM only once.
			loadBGMList_.Clear();
		}

		private void unloadBGM()
		{
			// An empty queue passes null instead of an empty list, and the queue is cleared
			// afterwards either way.
			Player.unloadBGM((0 >= loadBGMList_.Count) ? null : loadBGMList_);
			loadBGMList_.Clear();
		}

		private void playBGM(ScrArg argId)
		{
			Player.playBGM(argId.Str);
		}

		private void stopBGM(ScrArg argSec)
		{
			Player.stopBGM(argSec.F);
		}

		private ScrArg playSE(ScrArg argId)
		{
			var hashId = Player.playSE(argId.Str);
			// Every started SE handle is tracked in seHashList_, and the returned handle is what
			// stopSE expects.
			seHashList_.Add(hashId);
			return ScrArg.ret(hashId);
		}

		private ScrArg playSE(ScrArg argId, ScrArg argIgnoreMode)
		{
			var hashId = Player.playSE(argId.Str);
			seHashList_.Add(hashId);
			// When the flag is true, the handle is also added to seIgnoreHashList_, on top of the
			// normal tracking list.
			if (argIgnoreMode.Bool) {
				seIgnoreHashList_.Add(hashId);
			}
			return ScrArg.ret(hashId);
		}

		private void stopSE(ScrArg argHandleId)
		{
			// The handle is removed from both tracking lists before the sound is stopped. Removing
			// a handle that is not in a list does nothing.
			seHashList_.Remove(argHandleId.I32);
			seIgnoreHashList_.Remove(argHandleId.I32);
			Player.stopSE(argHandleId.I32);
		}

		private void stopAllSE()
		{
			// Clears seHashList_ only; seIgnoreHashList_ is left as it is.
			seHashList_.Clear();
			Player.stopAllSE();
		}

		public uint calcExId(string actressId)
		{
			const string Prefix = "actress";
			// Only ids starting with "actress" get a generated key, and any other string returns
			// 0. For example, "actressX" is hashed as "exactressX".
			if (!actressId.StartsWith(Prefix)) {
				return 0u;
			}

			// scnrデータに記載されているキャラがACTRESSTable、Chara_BaseTableに無い場合を考え、女優のキャラ名を使用し、固有名を仮で作成する。
			var key = $"ex{actressId}";
			return CRC32.compute(key);
		}

		// 指定したハッシュと紐づくパスにある音声読み込み　再生はしない
		// ボイス以外で使用予定がないので　その時の処理はまた作成する必要がある
		private IEnumerator loadVoice(ScrArg argId)
		{
			// The hash is resolved in order: an NPC entry loads from its own voice bundle;
			// otherwise a hash that is not a voice key is mapped from a character to its ex
			// actress id, from an actress to its default ex id, or, if it is not a situation key
			// either, through calcExId.
			var hash = Util.convArgtoHash(argId);
			var cbTbl = Chara_BaseTableAccessor.Instance;
			var npcTbl = NpcTableAccessor.Instance;
			var actTbl = ActressTableAccessor.Instance;
			var sitTbl = Actress_Voice_SituationTableAccessor.Instance;
			var voiceTbl = Actress_VoiceTableAccessor.Instance;

			{
				IObservable<Unit> strm;
				// 長谷川たまきのみ他のアクトレスと違う場所に保管されている
				if (npcTbl.containsKeyHash(hash)) {
					var voiceAB = npcTbl.getVoiceAB(hash);
					var id = npcTbl.getVoiceId(hash);
					strm = AliceVoicePlayer.Instance.loadVoiceAsset(voiceAB, id, id);
				} else {
					// 個別演出リストとしてScnrを使っている所でキャラクターだけが設定されている可能性がある。
					// その場合はテーブルよりデフォルト会話を引っ張ってくる。
					if (voiceTbl.containsKeyHash(hash) == false) {
						if (cbTbl.containsKeyHash(hash)) {
							hash = cbTbl.getExActressId(hash);
						}
						else if (actTbl.containsKeyHash(hash)) {
							hash = actTbl.getDefaultExId(hash);
						}
						else if (sitTbl.containsKeyHash(hash) == false) {
							hash = calcExId(argId.Str);
						}
					}

					strm = AliceVoicePlayer.Instance.loadVoiceAsset(hash, VoiceAssetType);
				}

				// Loads are deduplicated by the resolved hash. If an entry already exists, the
				// coroutine ends at once without waiting, and the entry stays after completion, so
				// the same hash is not loaded again.
				if (voiceLoadHandle_.ContainsKey(hash) == false) {
					var wait = true;
					var dispose = new SingleAssignmentDisposable();
					voiceLoadHandle_.Add(hash, new SerialDisposable());
					voiceLoadHandle_[hash].Disposable = dispose;

					dispose.Disposable = new CompositeDisposable {
						strm
							.Subscribe(
								_ => { },
								a => {
									Diagnostics.Error.stop("VOICEの読み込みに失敗" + '\n' + a.Message);
								},
								() => {
									dispose.Dispose();
								}
							),

						dispose,

						Disposable.Create(() => {
							voiceLoadHandle_[hash].Disposable = null;
							// Clearing wait in the dispose callback lets the loop below end once
							// completion has disposed the composite.
							wait = false;
						}),
					};
					// Polls once per frame, so a caller that yields on this coroutine resumes only
					// after the voice asset has loaded.
					while (wait) {
						yield return null;
					}
				}
			}
		}

		private void loadVoiceAsync(ScrArg argId)
		{
			// Uses the same resolution and deduplication as loadVoice, but does not wait, so the
			// script continues while the voice loads.
			var hash = Util.convArgtoHash(argId);
			var cbTbl = Chara_BaseTableAccessor.Instance;
			var npcTbl = NpcTableAccessor.Instance;
			var actTbl = ActressTableAccessor.Instance;
			var sitTbl = Actress_Voice_SituationTableAccessor.Instance;
			var voiceTbl = Actress_VoiceTableAccessor.Instance;

			IObservable<Unit> strm;
			// 長谷川たまきのみ他のアクトレスと違う場所に保管されている
			if (npcTbl.containsKeyHash(hash)) {
				var voiceAB = npcTbl.getVoiceAB(hash);
				var id = npcTbl.getVoiceId(hash);
				strm = AliceVoicePlayer.Instance.loadVoiceAsset(voiceAB, id, id);
			} else {
				// 個別演出リストとしてScnrを使っている所でキャラクターだけが設定されている可能性がある。
				// その場合はテーブルよりデフォルト会話を引っ張ってくる。
				if (voiceTbl.containsKeyHash(hash) == false) {
					if (cbTbl.containsKeyHash(hash)) {
						hash = cbTbl.getExActressId(hash);
					}
					else if (actTbl.containsKeyHash(hash)) {
						hash = actTbl.getDefaultExId(hash);
					}
					else if (sitTbl.containsKeyHash(hash) == false) {
						hash = calcExId(argId.Str);
					}
				}

				strm = AliceVoicePlayer.Instance.loadVoiceAsset(hash, VoiceAssetType);
			}

			if (voiceLoadHandle_.ContainsKey(hash) == false) {
				var dispose = new SingleAssignmentDisposable();
				voiceLoadHandle_.Add(hash, new SerialDisposable());
				voiceLoadHandle_[hash].Disposable = dispose;

				dispose.Disposable = new CompositeDisposable {
					strm
						.Subscribe(
							_ => { },
							(a) => {
								Diagnostics.Error.stop("VOICEの読み込みに失敗" + '\n' + a.Message);
							},
							() => {
								dispose.Dispose();
							}
						),

					dispose,

					Disposable.Create(() => {
						// The SerialDisposable stays in voiceLoadHandle_ with its inner disposable
						// cleared, which keeps later calls for this hash from loading again.
						voiceLoadHandle_[hash].Disposable = null;
					}),
				};
			}
		}

		// public関数は別途作成
		private void removeVoice(ScrArg argId)
		{
			removeVoice(Util.convArgtoHash(argId));
		}

		public virtual void loadVoiceAsync(uint hash)
		{
			// Unlike the script overloads, this one has no situation-table check and no calcExId
			// fallback. A hash that matches none of the tables is passed to the loader unchanged.
			var cbTbl = Chara_BaseTableAccessor.Instance;
			var npcTbl = NpcTableAccessor.Instance;
			var actTbl = ActressTableAccessor.Instance;
			var voiceTbl = Actress_VoiceTableAccessor.Instance;

			IObservable<Unit> strm;
			// 長谷川たまきのみ他のアクトレスと違う場所に保管されている
			if (npcTbl.containsKeyHash(hash)) {
				var voiceAB = npcTbl.getVoiceAB(hash);
				var id = npcTbl.getVoiceId(hash);
				strm = AliceVoicePlayer.Instance.loadVoiceAsset(voiceAB, id, id);
			} else {
				// 個別演出リストとしてScnrを使っている所でキャラクターだけが設定されている可能性がある。
				// その場合はテーブルよりデフォルト会話を引っ張ってくる。
				if (voiceTbl.containsKeyHash(hash) == false) {
					if (cbTbl.containsKeyHash(hash)) {
						hash = cbTbl.getExActressId(hash);
					}
					else if (actTbl.containsKeyHash(hash)) {
						hash = actTbl.getDefaultExId(hash);
					}
				}

				strm = AliceVoicePlayer.Instance.loadVoiceAsset(hash, VoiceAssetType);
			}

			// Deduplicates on the resolved hash, which can differ from the hash that was passed
			// in.
			if (voiceLoadHandle_.ContainsKey(hash) == false) {
				var dispose = new SingleAssignmentDisposable();
				voiceLoadHandle_.Add(hash, new SerialDisposable());
				voiceLoadHandle_[hash].Disposable = dispose;

				dispose.Disposable = new CompositeDisposable {
					strm
						.Subscribe(
							_ => { },
							(a) => {
								Diagnostics.Error.stop("VOICEの読み込みに失敗" + '\n' + a.Message);
							},
							() => {
								dispose.Dispose();
							}
						),

					dispose,

					Disposable.Create(() => {
						voiceLoadHandle_[hash].Disposable = null;
					}),
				};
			}
		}
	}

}
