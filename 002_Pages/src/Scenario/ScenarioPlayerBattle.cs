/*
 * Adds battle-specific behaviour to the scenario player. It plays message text in step with a
 * voice and with timed icon-noise animations on a battle message window. It exposes script
 * functions that load, play, stop and free battle voice assets, wait, override click handling, set
 * the wave's script enemy group and report the execute mode. Loaded voices are tracked per
 * resolved id in btlVoiceLoadHandle_, and the load and remove functions share that map. Closing
 * restores BGM, frames and the fade.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using UniRx;

using FunctionUtil;
using Sound;
using Common;
using Pages;

namespace Scenario {

public class ScenarioPlayerBattle : ScenarioPlayer {
	protected class BattleMsgSetting : MessageSetting {}
	/// <summary>
	/// Maps each resolved voice id to its load handle. A key stays in the map after loading
	/// finishes, which marks the voice as loaded until removeBattleVoice or removeAllBattleVoice
	/// drops it.
	/// </summary>
	private Dictionary<uint,SerialDisposable> btlVoiceLoadHandle_ = new Dictionary<uint,SerialDisposable>();

	protected override AliceVoicePlayer.AssetType VoiceAssetType { get { return AliceVoicePlayer.AssetType.Battle; } }
	protected override bool? AegisHeaderVisOverride { get { return null; } }

	protected override void Start() {
		base.Start();
		messageSetting_ = new BattleMsgSetting();
	}

	protected override LoadingEffect.Handle onLoadEffect() {
		return null;
	}

	protected override IEnumerator renderMessageWindow(EffectiveText et, string msg, MessageSetting ms, EffectiveText body = null) {
		if(ms.voice.Enabled) {
			for(int i = 0; i < voiceHashList_.Count; ++i) {
				AliceVoicePlayer.Instance.stopVoice(voiceHashList_[i]);
			}
			voiceHashList_.Clear();
			// Each message stops every voice started by the previous one, so only the newest voice
			// is heard.
			voiceHashList_.Add(AliceVoicePlayer.Instance.playVoice(ms.voice.ActressId, AliceVoicePlayer.AssetType.Scenario, ms.voice.VoiceId));
		}

		// アイコンノイズ管理用
		ms.iconNoize.Sort(delegate(MessageSetting.IconNoize l, MessageSetting.IconNoize r) {
			if      (l.StartSec > r.StartSec) return 1;
			else if (l.StartSec < r.StartSec) return -1;
			else return 0;
		});
		var iconNoize = ms.iconNoize.FirstOrDefault();
		var enIt = et.playCoroutine(msg);
		float counter = 0.0f;

		// Ends when the text coroutine finishes or the text is flushed, checking body when it is
		// given and et otherwise.
		while(enIt.MoveNext() && !(body?? et).IsFlushed) {
			// メッセージウィンドウへの参照をキャスト
			var msgWnd = curMsgWindow_ as BattleMsgWindow;

			// ノイズ開始時間に達したら
			if(null != msgWnd && iconNoize != null && iconNoize.StartSec <= counter) {
				msgWnd.noizeAnim(iconNoize.Enabled);
				ms.iconNoize.RemoveAt(0);
				iconNoize = ms.iconNoize.FirstOrDefault();
			}
			counter += Timer.Statics.fixedDeltaT();

			yield return null;
		}
	}

	protected override void bind(ref FunctionBinder binder) {
		base.bind(ref binder);
		binder.bindSAE("loadBattleVoice", loadBattleVoice);
		binder.bindSA ("loadBattleVoiceAsync", loadBattleVoiceAsync);
		binder.bindSA ("removeBattleVoice", removeBattleVoice);
		binder.bind("removeAllBattleVoice", removeAllBattleVoice);
		binder.bindSA("playBattleVoice", playBattleVoice);
		binder.bindSA("stopBattleVoice", stopBattleVoice);
		binder.bind("stopAllBattleVoice", stopAllBattleVoice);

		binder.bindSAE("waitForSeconds", waitForSeconds);
		binder.bindSA("setClickOverride", setClickOverride);		// クリック判定の上書き
		binder.bindSA("setClickIgnoreTime", setClickIgnoreTime);	// 入力を無視する時間を指定()上の関数と併用しないとだめ

		binder.bindSA("setScriptEnemyGroup", setScriptEnemyGroup);
		binder.bindSA("getExecuteMode", getExecuteMode);
		binder.bindSA("isModeTORVATRAExe", isModeTORVATRAExe);
	}

	// 戦闘シナリオ用追加ファンクション
	private IEnumerator loadBattleVoice(ScrArg argId) {
		// ハッシュ取得
		var hash = Util.convArgtoHash(argId);

		// 各テーブル取得
		var cbTbl    = Chara_BaseTableAccessor.Instance;
		var actTbl   = ActressTableAccessor.Instance;
		var voiceTbl = Actress_VoiceTableAccessor.Instance;

		// 指定された女優IDが女優ボイステーブルにない場合の処理
		if(! voiceTbl.containsKeyHash(hash)) {
			if (cbTbl.containsKeyHash(hash) ) {
				hash = cbTbl.getExActressId(hash);
			} else {
				hash = actTbl.getDefaultExId(hash);
			}
		}

		// 指定した女優の音声ファイルをまだロードしていない場合ロードする
		if(! btlVoiceLoadHandle_.ContainsKey(hash)) {

			bool wait = true;
			var dispose = new SingleAssignmentDisposable();
			btlVoiceLoadHandle_.Add(hash, new SerialDisposable());
			btlVoiceLoadHandle_[hash].Disposable = dispose;

			// When the load completes, dispose is disposed. That disposes this composite, whose
			// last entry empties the handle and clears wait, ending the loop below.
			dispose.Disposable = new CompositeDisposable(
				AliceVoicePlayer.Instance.loadVoiceAsset(hash, AliceVoicePlayer.AssetType.Battle)
				.Subscribe( _ => {} , () => dispose.Dispose()),
				dispose,
				Disposable.Create(() => {
					btlVoiceLoadHandle_[hash].Disposable = null;
					wait = false;
				})
			);
			while(wait) yield return null;
		}
	}

	private void loadBattleVoiceAsync(ScrArg argId) {
		loadBattleVoiceAsync(Util.convArgtoHash(argId));
	}

	/// <summary>
	/// Does the same as loadBattleVoice but does not wait for the load, so the script continues at
	/// once.
	/// </summary>
	protected void loadBattleVoiceAsync(uint hash) {
		// 各テーブル取得
		var cbTbl    = Chara_BaseTableAccessor.Instance;
		var actTbl   = ActressTableAccessor.Instance;
		var voiceTbl = Actress_VoiceTableAccessor.Instance;

		// 指定された女優IDが女優ボイステーブルにない場合の処理
		if(! voiceTbl.containsKeyHash(hash)) {
			if(cbTbl.containsKeyHash(hash)) {
				hash = cbTbl.getExActressId(hash);
			} else {
				hash = actTbl.getDefaultExId(hash);
			}
		}

		// 指定した女優の音声ファイルをまだロードしていない場合ロードする
		if(! btlVoiceLoadHandle_.ContainsKey(hash)) {
			var dispose = new SingleAssignmentDisposable();
			btlVoiceLoadHandle_.Add(hash, new SerialDisposable());
			btlVoiceLoadHandle_[hash].Disposable = dispose;

			dispose.Disposable = new CompositeDisposable(
				AliceVoicePlayer.Instance.loadVoiceAsset(hash, AliceVoicePlayer.AssetType.Battle)
				.Subscribe( _ => {}, () => dispose.Dispose()),
				dispose,
				Disposable.Create(() => {
					btlVoiceLoadHandle_[hash].Disposable = null;
				})
			);
		}
	}

	private void removeBattleVoice(ScrArg argId) { removeBattleVoice(Util.convArgtoHash(argId)); }

	protected void removeBattleVoice(uint hash) {
		// 各テーブル取得
		var cbTbl    = Chara_BaseTableAccessor.Instance;
		var voiceTbl = Actress_VoiceTableAccessor.Instance;

		// 指定された女優IDが女優ボイステーブルにない場合の処理
		if(! voiceTbl.containsKeyHash(hash)) {
			if(cbTbl.containsKeyHash(hash)) {
				hash = cbTbl.getExActressId(hash);
			} else {
				var actTbl   = ActressTableAccessor.Instance;
				hash = actTbl.getDefaultExId(hash);
			}
		}

		Sound.AliceVoicePlayer.Instance?.removeVoiceAsset(hash, AliceVoicePlayer.AssetType.Battle);

		// ハンドル削除
		SerialDisposable handle;
		// The handle is emptied before removal because disposing it runs the load's cleanup
		// action, which looks the key up in the map.
		if(btlVoiceLoadHandle_.TryGetValue(hash, out handle)) {
			handle.Disposable = null;
			btlVoiceLoadHandle_.Remove(hash);
		}
	}

	private void removeAllBattleVoice() {
		foreach(var pair in btlVoiceLoadHandle_) {
			pair.Value?.Dispose();
		}
		btlVoiceLoadHandle_.Clear();

		Sound.AliceVoicePlayer.Instance?.removeVoiceAssetAll();
	}

	private ScrArg playBattleVoice(ScrArg argId, ScrArg argVoiceId) {
		var id = argId.Str;

		// ハッシュ取得
		uint hash = PMath.CRC32.compute(id, uint.MaxValue);

		// 各テーブル取得
		var cbTbl    = Chara_BaseTableAccessor.Instance;
		var actTbl   = ActressTableAccessor.Instance;
		var voiceTbl = Actress_VoiceTableAccessor.Instance;

		// 指定された女優IDが女優ボイステーブルにない場合の処理
		if(! voiceTbl.containsKeyHash(hash)) {
			if (cbTbl.containsKeyHash(hash) ) {
				hash = cbTbl.getExActressId(hash);
			} else {
				hash = actTbl.getDefaultExId(hash);
			}
		}

		// The hash here is a CRC32 of the id string, not Util.convArgtoHash, and the returned
		// voice handle is the value stopBattleVoice later reads as I32.
		return ScrArg.ret((long)AliceVoicePlayer.Instance.playVoice(hash, AliceVoicePlayer.AssetType.Battle, argVoiceId.Str, 10));
	}

	private void stopBattleVoice(ScrArg argHandleId) {
		AliceVoicePlayer.Instance.stopVoice(argHandleId.I32);
	}

	private void stopAllBattleVoice() {
		AliceVoicePlayer.Instance.stopVoiceAll();
	}

	private IEnumerator waitForSeconds(ScrArg second) {
		var arg	= second.F;

		yield return new WaitForSeconds(arg);
	}

	private bool isClickOverride_;
	private float clickIgnoreTime_;
	private float ignoreTimeCounter_;

	private void setClickOverride(ScrArg isEnable) {
		isClickOverride_ = isEnable.Bool;
	}

	/// <summary>
	/// Any earlier ignore time is reset first. A new time is kept only when setClickOverride(true)
	/// ran before this call.
	/// </summary>
	private void setClickIgnoreTime(ScrArg it) {
		clickIgnoreTime_ = 0.0f;

		float arg = it.F;

		if (!isClickOverride_) return;

		clickIgnoreTime_ = arg;
	}

	public void setScriptEnemyGroup(ScrArg arg) {
		var name = arg.Str;

		Battle.Instance.WaveMan.ScriptEnemyGroup = name;
	}

	public ScrArg getExecuteMode() {
		return ScrArg.ret((long)Game.executeMode_g);
	}
	public ScrArg isModeTORVATRAExe() {
		return ScrArg.ret(Game.IsModeTORVATRAExe);
	}

	/// <summary>
	/// With the override on, the stored ignore time counts down by AppTime.DeltaTime each call
	/// while base click handling applies. For example, 0.5s lasts about 30 frames at 60fps, after
	/// which a raw left-button press is the click.
	/// </summary>
	protected override bool isClick() {
		if(isClickOverride_ && clickIgnoreTime_ <= 0f) {
			return Input.GetMouseButtonDown(0);
		} else {
			if(clickIgnoreTime_ != 0f) {
				clickIgnoreTime_ -= AppTime.DeltaTime;
				if(0f > clickIgnoreTime_) {
					clickIgnoreTime_ = 0f;
				}
			}
			return base.isClick();
		}
	}

	/// <summary>
	/// Does nothing for requests that do not return. Otherwise it either restores the saved BGM or
	/// stops BGM when the request faded and sound is available.
	/// </summary>
	protected override IEnumerator closeComeback(bool forceClose) {
		if(request_.isComeback) {
			if(request_.isFade && Sound.Player.IsValid) {
				if(string.IsNullOrEmpty(returnBgm_)) {
					Sound.Player.stopBGM(0.0f);
				} else {
					Sound.Player.playBGM(returnBgm_);
				}
			}
			returnBgm_ = string.Empty;

			if(null != Common.AegisHeader.Root.Instance) {
				// This class's override is null, so the header's visibility stays unchanged unless
				// a subclass supplies a value.
				if(AegisHeaderVisOverride != null) {
					Common.AegisHeader.Root.Instance.IsVisible = returnAHVis_;
				}
			}
			if(!request_.isFrameVisible) {
				FramePageController.visibleAll();
			}
			if(request_.isFade && !request_.noFadeOut) {
				Foreground.Instance.UniversalFader.play(0.0f, 0.25f);

				// Under forceClose the wait is skipped, because forceClose drains this coroutine
				// synchronously and would otherwise spin while the fader runs.
				while (!forceClose && Foreground.Instance.UniversalFader.IsRunning) {
					yield return null;
				}
			}
		}
	}
}

} // namespace Scenario {
