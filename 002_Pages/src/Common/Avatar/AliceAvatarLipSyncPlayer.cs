/*
 * Animates a character's mouth by driving two blend shapes on a SkinnedMeshRenderer in step with
 * voice playback, a fixed duration or the progress of a text. setup must run first to resolve the
 * two driven shape indices and the list of other mouth shapes to hold at zero. Each play overload
 * stops any previous run and, when subscribed, starts a micro coroutine that walks a cyclic table
 * of mouth types 0 to 2, writing the current type and a target weight into shared fields. update
 * copies those fields onto the mesh, so it has to be called regularly while playing. Disposing the
 * subscription, through stop or clear, cancels the coroutine and zeroes the driven shapes; the
 * voice variant also lowers the BGM while the voice plays and fades it back afterwards.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using PMath;

namespace Common.Avatar {
	/// <summary>
	/// アリスアバターのリップシンク再生クラス
	/// </summary>
	public class AliceAvatarLipSyncPlayer {
		/// <summary>リップシンクしているときのったBGM音量比率</summary>
		private const float BGM_FADE_SCALE = 0.5f;

	#region private static fields

		/// <summary>口唇シェイプの操作先ポイント</summary>
		private static string LIP_BLEND_SHAPE_DATA_NAME1 {
			// Matched exactly against the mesh's blend shape names in setup; when found it is
			// added first, so with both names present it is the shape type 1 opens.
			get { return "mouth_paku1"; }
		}
		/// <summary>口唇シェイプの操作先ポイント</summary>
		private static string LIP_BLEND_SHAPE_DATA_NAME2 {
			get { return "mouth_paku2"; }
		}
		/// <summary>リップシェイプのパターンシーケンス(0:閉じる, 1:半開き, 2:開く)</summary>
		private static int[,] lipPaturn_g = new int[6, 3] {
			{0, 1, 2}, {0, 2, 1}, {1, 0, 2},
			{1, 2, 0}, {2, 0, 1}, {2, 1, 0},
		};
		/// <summary>リップシェイプのパターンシーケンスベース隣接パターン</summary>
		private static int[,] lipNextPaturnIdx_g = new int[6, 3] {
			{1, 2, 3}, {0, 4, 5}, {0, 1, 3},
			{2, 4, 5}, {0, 1, 5}, {2, 3, 4},
		};
		/// <summary>リップシェイプのパターンシーケンス(id)</summary>
		private static int[] lipPaturnAry_g = new int[126] {
			2, 1, 2, 1, 0, 1, 2, 1, 2, 1, 0, 2, 1, 2, 1, 2, 0, 1, 
			2, 1, 2, 1, 0, 2, 1, 2, 1, 2, 0, 1, 2, 1, 2, 1, 0, 2,
			1, 2, 1, 2, 0, 1, 2, 1, 2, 0, 2, 1, 2, 1, 2, 0, 2, 1,
			2, 1, 2, 0, 1, 2, 1, 2, 1, 0, 2, 1, 2, 1, 2, 0, 1, 2,
			1, 2, 0, 2, 1, 2, 1, 0, 1, 2, 1, 2, 1, 0, 2, 1, 2, 1,
			2, 0, 1, 2, 1, 2, 1, 0, 2, 1, 2, 1, 0, 1, 2, 1, 2, 0,
			2, 1, 2, 1, 0, 1, 2, 1, 2, 1, 2, 0, 2, 1, 2, 1, 2, 1,
		};
		/// <summary>リップシェイプの重み(100が上限)</summary>
		private static float SHAPE_WEIGHT_MAX { get { return 100f; } }
		/// <summary>リップシェイプの重み</summary>
		private static float[] lipShapeWeight_g = new float[3] { 0f, 30f, 60f, };
		/// <summary>リップシェイプの継続時間</summary>
		private static float[] lipShapeDuration_g = new float[3] {
			1.2f / 10f,
			0.5f / 10f,
			0.5f / 10f,
		};
		/// <summary>リップシェイプの補間時間</summary>
		private static float[,] lipShapeInterpolatedTime_g = new float[3, 3] {
			{ 0f, 0f, 0f },
			{ 0f, 0f, 0.5f / 10f },
			{ 0f, 0.5f / 10f, 0f },
		};
		/// <summary>リップシンク対象外の文字</summary>
		private static char[] silentWords_g = new char[] {
			'、', '。', '…', '―', '!', '！', '?', '？', '\\', '@', '\n',
		};

	#endregion

	#region private static method

		/// <summary> リップうぇいとパターンを得る</summary>
		private static int getLipPaturnIdx(int idx) {
			// Reads the pattern table cyclically, so any position maps to a mouth type 0, 1 or 2;
			// a negative position is folded to its absolute value first, and for example 130 gives
			// 130 % 126 = 4.
			return lipPaturnAry_g[Mathf.Abs(idx) % lipPaturnAry_g.Length];
		}

		/// <summary> リップうぇいと開始パターンを得る</summary>
		/// <param name="now">現在のパターンインデックス</param>
		private static int getStartLipPaturnIdx(int now) {
			// Returns a position, not a type: if the entry at the given position is 0 (closed),
			// the run starts one step later, so position 4, which holds 0, yields 5, while
			// position 0, which holds 2, is returned as is.
			int idx = Mathf.Abs(now);
			if (lipPaturnAry_g[idx % lipPaturnAry_g.Length] == 0) {
				return Mathf.Abs(idx + 1) % lipPaturnAry_g.Length;
			} else {
				return idx;
			}
		}

		/// <summary> リップシンクするパターンの抽選を取得</summary>
		/// <param name="count">必要とするパターン数</param>
		private static int[] getLipPaturnIndexes(int count) {
			// Rounds the requested count up to whole rows of three: count 4 gives 4 % 3 = 1, so
			// shuffleCount is 7 and two rows are walked, of which the break keeps only the first
			// entry of the second; count 0 yields an empty array.
			int ptnIdxLen = lipPaturn_g.GetLength(1);
			int shuffleCount = (count % ptnIdxLen > 0) ? (count + ptnIdxLen) : count;
			int dataPtnLineNum = (shuffleCount / ptnIdxLen);
			int baseDataPtn = UnityEngine.Random.Range(0, lipPaturn_g.GetLength(0));

			int[] idxes = new int[count];
			int idxCount = 0;
			for (int i = 0; i < dataPtnLineNum; i++) {
				for (int ptnIdx = 0; ptnIdx < ptnIdxLen; ptnIdx++) {
					idxes[idxCount++] = lipPaturn_g[baseDataPtn, ptnIdx];
					if (idxCount >= count) { break; }
				}
				// After each row, the next permutation row is chosen at random from the three row
				// indices listed in lipNextPaturnIdx_g for the current row.
				var nextDataPtnLen = lipNextPaturnIdx_g.GetLength(1);
				baseDataPtn = lipNextPaturnIdx_g[baseDataPtn, UnityEngine.Random.Range(0, nextDataPtnLen)];
			}
			return idxes;
		}

		/// <summary> パターンインデックスからリップシンクの重みを取得する</summary>
		private static float getLipShapeWeight(int lipPatIdx) {
			// Without a voice player instance every type maps to weight 0; otherwise the type
			// indexes lipShapeWeight_g (0, 30 or 60).
			var player = Sound.AliceVoicePlayer.Instance;
			if (null == player) {
				return 0f;
			}
			return lipShapeWeight_g[lipPatIdx];
		}
		#endregion

		/// <summary>一番後に操作した口唇パターンのインデックス</summary>
		private int currentLipBlendShapeType_ = 0;
		/// <summary>閉じてる口唇シェイプの重み</summary>
		private float currentLipBlendShapeWeight_ = 0f;
		/// <summary> リップシンクの影響を受ける口唇シェイプキーのイインデックス</summary>
		private int[] operateShapeIndices_;
		/// <summary> リップシンクの影響を受けてはいけない口唇シェイプキーのイインデックス</summary>
		private int[] ignoreShapeIndices_;
		/// <summary> 再生中フラグ</summary>
		private bool isPlaying_ = false;
		/// <summary>アリスの肌</summary>
		private SkinnedMeshRenderer skin_;
		/// <summary> 再生中の連続操作を壊すためのDisposable</summary>
		private SingleAssignmentDisposable disposable_;
		/// <summary>BGMの変化を壊すためのDisposable</summary>
		private SingleAssignmentDisposable bgmLerpDisposable_;
		/// <summary> 操作対象判定用プロパティ</summary>
		private static string LIP_BLEND_SHAPE_DATA_PREFIX {
			// Any blend shape with this prefix, other than the two driven shapes, is collected by
			// setup into ignoreShapeIndices_ and forced to 0 whenever a weight is applied.
			get { return "mouth_"; }
		}
		
		/// <summary> 口唇シェイプの重みを設定する</summary>
		private void setShapeWeight(float weight) {
			// Type 0 (closed), or fewer than two resolved shapes, leaves the mesh untouched, so
			// the shapes keep whatever was last written; operateShapeIndices_ must already have
			// been set by setup or clear.
			if (currentLipBlendShapeType_ <= 0 || operateShapeIndices_.Length < 2) { return; }

			int idxOpen = 0;
			int idxClose = 1;
			// Type 1 opens the first driven shape and type 2 the second, and the other gets the
			// complement so the pair sums to 100; for example, weight 30 with type 2 sets the
			// second shape to 30 and the first to 70.
			switch (currentLipBlendShapeType_) {
				case 2:
					idxClose = 0;
					idxOpen = 1;
					break;
				default:
					break;
			}
			// 口の開きを調整
			skin_.SetBlendShapeWeight(operateShapeIndices_[idxOpen], weight);
			skin_.SetBlendShapeWeight(operateShapeIndices_[idxClose], SHAPE_WEIGHT_MAX - weight);
			// シェイプキーの操作は1つにする
			resetIgnoreShape();
		}
		/// <summary> 口唇シェイプの重みを初期化する</summary>
		private void resetOperateShape() {
			// Weight -1 makes update skip and type 0 makes setShapeWeight skip; only the driven
			// shapes are zeroed here, not the ignored ones.
			isPlaying_ = false;
			currentLipBlendShapeWeight_ = -1f;
			currentLipBlendShapeType_ = 0;
			foreach (var idx in operateShapeIndices_) {
				skin_.SetBlendShapeWeight(idx, 0);
			}
		}
		/// <summary> 口唇シェイプの重み設定小道具</summary>
		private void resetIgnoreShape() {
			foreach (var idx in ignoreShapeIndices_) {
				skin_.SetBlendShapeWeight(idx, 0);
			}
		}

		/// <summary> セットアップ</summary>
		/// <param name="skin">操作対象のスキン</param>
		public void setup(SkinnedMeshRenderer skin) {
			// This must run before update or any play, since setShapeWeight and resetOperateShape
			// read the index arrays built here.
			skin_ = skin;

			List<string> blendShapes = new List<string>();
			// A renderer without a shared mesh leaves both index arrays empty, which turns later
			// weight writes into no-ops.
			if(null != skin.sharedMesh) {
				for (var i = 0; i < skin.sharedMesh.blendShapeCount; ++i) {
					blendShapes.Add(skin.sharedMesh.GetBlendShapeName(i));
				}
			}
			string[] operateableShapeName = new string[2] { LIP_BLEND_SHAPE_DATA_NAME1, LIP_BLEND_SHAPE_DATA_NAME2 };
			List<int> idxes = new List<int>();
			foreach (var name in operateableShapeName) 
			{
				// A name missing from the mesh is skipped, so operateShapeIndices_ may hold 0, 1
				// or 2 entries, and setShapeWeight acts only with two.
				var idx = blendShapes.FindIndex(i=> i == name);
				if (0 > idx)
				{
					continue;
				}
				// 操作対象のブレンドシェイプのindex
				idxes.Add(idx);
			}
			operateShapeIndices_ = idxes.ToArray();
			// シェイプを操作しないように指定する
			ignoreShapeIndices_ = blendShapes
				.Select((v, i) => new { val = v, idx = i })
				.Where(i => i.val.StartsWith(LIP_BLEND_SHAPE_DATA_PREFIX) && i.val != LIP_BLEND_SHAPE_DATA_NAME1 && i.val != LIP_BLEND_SHAPE_DATA_NAME2)
				.Select(i => i.idx)
				.ToArray();
		}
		/// <summary> クリア処理</summary>
		public void clear() {
			// The arrays are emptied before stop, so the resetOperateShape run by the disposal
			// loops over nothing instead of touching skin_, which is null by then.
			operateShapeIndices_ = Enumerable.Empty<int>().ToArray(); ;
			ignoreShapeIndices_ = Enumerable.Empty<int>().ToArray(); ;
			currentLipBlendShapeType_ = 0;
			currentLipBlendShapeWeight_ = 0f;
			// If a restore fade is pending, disposing it runs its onFinish, which sets the BGM
			// back to the option volume.
			if(null != bgmLerpDisposable_) {
				bgmLerpDisposable_.Dispose();
			}
			bgmLerpDisposable_ = null;
			isPlaying_ = false;
			skin_ = null;
			// 再生を停止して顔を戻す
			stop();
		}
		/// <summary> 更新</summary>
		public void update() {
			// Only the coroutines set the weight and this applies it; -1 marks frames where the
			// mouth should hold its current shape, such as silence or a silent character.
			if (false == isPlaying_) { return; }
			if (0 > currentLipBlendShapeWeight_) { return; }
			// 再生中の音量に合わせて口あけ調整
			setShapeWeight(currentLipBlendShapeWeight_);
		}
		/// <summary> 再生中のリップシンクを停止</summary>
		public void stop() {
			// Disposing the running play subscription cancels its coroutine and runs
			// resetOperateShape.
			if(null != disposable_) {
				disposable_.Dispose();
			}
			disposable_ = null;
		}
		/// <summary> 指定時間リップシンクして停止する</summary>
		/// <param name="hash">リップシンクパターンインデックスの初期値 失敗するときenumで初期値を明示する</param>
		public IObservable<Unit> play(int hash = 0) {
			// The previous run is stopped when play is called, but the new coroutine and
			// disposable_ are created only when the returned observable is subscribed, and each
			// subscription overwrites disposable_.
			stop();
			/// 一定アルゴリズムに従ったリップシンク
			return Observable.Create<Unit>(obs => {
				disposable_ = new SingleAssignmentDisposable();
				// Disposing this composite both stops the micro coroutine and resets the driven
				// shapes.
				disposable_.Disposable = new CompositeDisposable(
					Disposable.Create(resetOperateShape),
					Observable.FromMicroCoroutine(cancel => doLipSyncVoice(obs, cancel, hash)).Subscribe()
					);
				return disposable_;
			});
		}
		/// <summary> 指定時間リップシンクして停止する</summary>
		/// <param name="hash">リップシンクパターンインデックスの初期値 失敗するときenumで初期値を明示する</param>
		/// <param name="duration">再生時間</param>
		public IObservable<Unit> play(int hash, float duration) {
			// Same wiring as play(hash), but the coroutine runs for a fixed time whatever the
			// audio does.
			stop();
			/// 一定時間一定のアルゴリズムでリップシンク
			return Observable.Create<Unit>(obs => {
				disposable_ = new SingleAssignmentDisposable();
				disposable_.Disposable = new CompositeDisposable(
					Disposable.Create(resetOperateShape),
					Observable.FromMicroCoroutine(cancel => doLipSyncInterval(obs, cancel, hash, duration)).Subscribe()
				);
				return disposable_;
			});
		}
		/// <summary> 指定文章に合わせてリップシンクして停止する</summary>
		/// <param name="msg">文章</param>
		/// <param name="speed">一文字に必要とする時間</param>
		public IObservable<Unit> play(string msg, float speed) {
			// Same wiring again, with the run length taken from the message length times speed.
			stop();
			/// テキストを判別した時間リップシンク
			return Observable.Create<Unit>(obs => {
				disposable_ = new SingleAssignmentDisposable();
				disposable_.Disposable = new CompositeDisposable(
					Disposable.Create(resetOperateShape),
					Observable.FromMicroCoroutine(cancel => doLipSyncProgress(obs, cancel, msg, speed)).Subscribe()
				);
				return disposable_;
			});
		}

		/// <summary> リップシンクコルーチン</summary>
		/// <param name="hash">リップシンクパターンインデックスの初期値 失敗するときenumで初期値を明示する</param>
		private IEnumerator doLipSyncVoice(IObserver<Unit> obs, CancellationToken cancel, int hash) {
			// Mouth types advance only while the voice player reports playback; if it is not
			// playing on the first frame, the loop is skipped and the run completes at once.
			isPlaying_ = true;

			var player = Sound.AliceVoicePlayer.Instance;
			int curIdx = getStartLipPaturnIdx(hash);
			var option = Config.OptionParameters.Instance;
			// BGM音量調整コルーチンが重複しないようにする
			float newBgmVolume = option.BgmVolume.Value;
			// Both start from the option BGM volume, and newBgmVolume changes only when the
			// fade-down branch below is taken.
			float orgBgmVolume = option.BgmVolume.Value;
			Sound.AliceVoicePlayer.Instance?.setBusAnalyzer(true);

			// onFinish ends every restore path by setting the BGM to the option value read at that
			// moment, so a volume change made during the speech is kept.
			System.Action onFinish = () => {
				Sound.AliceVoicePlayer.Instance?.setBusAnalyzer(true);
				// 終わったらこのタイミングのものに戻す
				Sound.Player.setBGMVolume(option.BgmVolume.Value);
			};

			// Disposes any earlier BGM tween first; if that was a pending restore, its onFinish
			// snaps the BGM back before the new fade starts from orgBgmVolume.
			bgmLerpDisposable_?.Dispose();
			Action bgmFadeRestore = null;
			// BGM音量をしゃべっている間下げる
			var vp = Sound.AliceVoicePlayer.Instance;
			// BGM is lowered only when the voice is enabled and the option BGM volume does not
			// exceed the voice player's volume.
			if (vp.IsEnable && (option.BgmVolume.Value <= vp.Volume))
			{
				// The target is half the voice option volume, capped at the current BGM: BGM 0.8
				// with voice 0.6 gives min(0.8, 0.3) = 0.3.
				newBgmVolume = option.VoiceVolume.Value * BGM_FADE_SCALE;
				newBgmVolume = Mathf.Min(orgBgmVolume, newBgmVolume);

				// 指定秒数を掛けて音量下げる→上げる
				bgmLerpDisposable_ = new SingleAssignmentDisposable();
				// Fades linearly to the target over 0.125 s, and completion writes the exact
				// target.
				bgmLerpDisposable_.Disposable = PMath.NTween.tweenAsObservable(0.125f, orgBgmVolume, newBgmVolume, NTweener.linear)
				.Subscribe(i =>
				{
					Sound.Player.setBGMVolume(i);
				}
				, () =>
				{
					Sound.Player.setBGMVolume(newBgmVolume);
				});

				// The restore fades from the live BGM volume back to the option value over 0.5 s;
				// onFinish runs on completion and also through Disposable.Create when the tween is
				// disposed, so a stop mid-fade still sets the volume back.
				bgmFadeRestore = () => {
					bgmLerpDisposable_?.Dispose();
					bgmLerpDisposable_ = new SingleAssignmentDisposable();
					bgmLerpDisposable_.Disposable = new CompositeDisposable(
						PMath.NTween.tweenAsObservable(0.5f, Sound.Player.BGMVolume, option.BgmVolume.Value, NTweener.linear).Subscribe(i =>
						{
							Sound.Player.setBGMVolume(i);
						}, onFinish),
						Disposable.Create(onFinish)
					);
				};
			}

			// 音量に合わせてlerpする
			while (player.IsPlaying) {
				// 今と次のパターンを抽選
				int nowId = getLipPaturnIdx(curIdx);
				// Each step goes from the current type to the next: position 0 holds 2 and
				// position 1 holds 1, so that step opens over lipShapeInterpolatedTime_g[2,1] =
				// 0.05 s and then holds for lipShapeDuration_g[1] = 0.05 s.
				int nextId = getLipPaturnIdx(++curIdx);
				// ブレンドシェイプ時間
				currentLipBlendShapeType_ = nextId;
				float nextDuration = lipShapeDuration_g[nextId];
				// 補間時間
				float inter = lipShapeInterpolatedTime_g[nowId, nextId];
				// Only the 1-to-2 and 2-to-1 transitions have a nonzero interpolation time; other
				// steps skip the opening lerp and go straight to the hold.
				if (0 < inter) {
					// 指定秒数を掛けて口を開く
					var wait1 = lerpWeight(inter, 0, 100f, true).ToYieldInstruction(cancel);
					while (wait1.IsDone == false) { yield return null; }
					if (cancel.IsCancellationRequested) { break; }
				}
				// The hold is itself a lerp from 100 to 100 with the level check on, so during the
				// hold the mouth is fully open while RMSLevel exceeds 0.01 and frozen otherwise.
				var wait2 = lerpWeight(nextDuration, 100f, 100f, true).ToYieldInstruction(cancel);
				while (wait2.IsDone == false) { yield return null; }

				// Using break rather than yield break lets a cancelled run still reach the BGM
				// restore below; observers are notified only when the run was not cancelled.
				if (cancel.IsCancellationRequested) { break; }
				if (cancel.IsCancellationRequested) { break; }
			}

			// BGM音量復旧期など
			bgmFadeRestore?.Invoke();

			// しゃべり終わったらリップシンク完了
			if (false == cancel.IsCancellationRequested) {
				obs.OnNext(Unit.Default);
				obs.OnCompleted();
			}
		}
		/// <summary> リップシンクコルーチン</summary>
		/// <param name="hash">リップシンクパターンインデックスの初期値 失敗するときenumで初期値を明示する</param>
		private IEnumerator doLipSyncInterval(IObserver<Unit> obs, CancellationToken cancel, int hash, float duration) {
			isPlaying_ = true;

			var player = Sound.AliceVoicePlayer.Instance;
			int curIdx = getStartLipPaturnIdx(hash);
			// The loop condition is checked only between steps, so a run can overrun duration by
			// up to one step (about 0.12 s) plus a frame; duration 0 still runs one step, and a
			// negative duration runs none.
			float startTime = Time.time;
			while ((Time.time - startTime) <= duration) {
				// 今と次のパターンを抽選
				int nowId = getLipPaturnIdx(curIdx);
				int nextId = getLipPaturnIdx(++curIdx);
				// ブレンドシェイプ時間
				currentLipBlendShapeType_ = nextId;
				float nextDuration = lipShapeDuration_g[nextId];
				// 補間時間
				float inter = lipShapeInterpolatedTime_g[nowId, nextId];
				if (0 < inter) {
					// 指定秒数を掛けて口を開く
					var wait1 = lerpWeight(inter, 0, 100f, false).ToYieldInstruction(cancel);
					while (wait1.IsDone == false) { yield return null; }
					if (cancel.IsCancellationRequested) { yield break; }
				}
				// The hold is a plain timer, so the weight stays where the opening lerp left it.
				var wait2 = Observable.Timer(TimeSpan.FromSeconds(nextDuration)).ToYieldInstruction(cancel);
				while (wait2.IsDone == false) { yield return null; }

				// Cancelled runs leave through yield break without notifying the observer.
				if (cancel.IsCancellationRequested) { yield break; }
				if (cancel.IsCancellationRequested) { yield break; }
			}

			// しゃべり終わったらリップシンク完了
			obs.OnNext(Unit.Default);
			obs.OnCompleted();
		}
		/// <summary> リップシンクコルーチン</summary>
		/// <param name="msg">文章</param>
		/// <param name="speed">リップ時間の倍率</param>
		private IEnumerator doLipSyncProgress(IObserver<Unit> obs, CancellationToken cancel, string msg, float speed) {
			isPlaying_ = true;

			var player = Sound.AliceVoicePlayer.Instance;
			// Seeds the start position from the message hash; each silent character resets to this
			// same seed.
			int cacheIdx = getStartLipPaturnIdx(msg.GetHashCode());
			float start = Time.time;
			// 文章見て経過時間で位置合わせ
			float length = msg.Count() * speed;
			var chars = msg.ToCharArray();
			// The run lasts characters × speed seconds, so 10 characters at 0.05 gives 0.5 s; the
			// character under the current time is elapsed / speed clamped to the last index, so
			// 0.23 s selects index 4, and an empty message completes immediately.
			while (chars.Length > 0 && (Time.time - start) <= length) {
				if (cancel.IsCancellationRequested) { yield break; }
				// テキスト判別で現在時刻に必要なインデックスを割り出す
				int posIdx = Mathf.Min((int)((Time.time - start) / speed), chars.Length - 1);
				// しゃべり音飛ばすとき
				if (System.Array.IndexOf(silentWords_g, chars[posIdx]) != -1) {
					// A silent character sets weight -1 so update leaves the shapes alone, resets
					// the pattern seed, and checks again one frame later.
					currentLipBlendShapeWeight_ = -1;
					cacheIdx = getStartLipPaturnIdx(msg.GetHashCode());
					yield return null; continue;
				}
				int nowId = getLipPaturnIdx(cacheIdx);
				int nextId = getLipPaturnIdx(++cacheIdx);
				// ブレンドシェイプ時間(1文字あたり0.05が適正な画)
				currentLipBlendShapeType_ = nextId;
				float nextDuration = lipShapeDuration_g[nextId];
				// 補間時間
				float inter = lipShapeInterpolatedTime_g[nowId, nextId];
				// 指定秒数を掛けて口を開く
				if (0 < inter) {
					var wait1 = Observable.ToYieldInstruction(lerpWeight(inter, 0, 100f, false), cancel);
					while (wait1.IsDone == false) { yield return null; }
					if (cancel.IsCancellationRequested) { yield break; }
				}
				var wait2 = Observable.Timer(TimeSpan.FromSeconds(nextDuration)).ToYieldInstruction(cancel);
				while (wait2.IsDone == false) { yield return null; }

				if (cancel.IsCancellationRequested) { yield break; }
			}

			// しゃべり終わったらリップシンク完了
			obs.OnNext(Unit.Default);
			obs.OnCompleted();
		}
		/// <summary> リップシンクコルーチン</summary>
		/// <param name="hash">リップシンクパターンインデックスの初期値 失敗するときenumで初期値を明示する</param>
		IEnumerator doLipSyncVoiceLevel(IObserver<Unit> obs, CancellationToken cancel, int hash) {
			// Each step captures peak levels every frame and zips them with a 0-to-100 checked
			// lerp of the same duration; Zip waits for one value from each, so the step ends when
			// both have finished.
			isPlaying_ = true;

			var player = Sound.AliceVoicePlayer.Instance;
			int curIdx = getStartLipPaturnIdx(hash);
			// 口あけ判別オブジェクト
			LipSyncCore lipSync = new LipSyncCore();

			// 音量に合わせてlerpする
			while (player.IsPlaying) {
				// 次のパターンを抽選
				int nextId;
				nextId = getLipPaturnIdx(++curIdx);
				// ブレンドシェイプ時間
				float nextDuration = lipShapeDuration_g[nextId];
				var strm = captureVoiceLevel(nextDuration).
				Do(i => {})
				.Select(i => lipSync.GetVowel(i))
				.Do(i => {})
				.Select(i => Unit.Default);
				var wait1 = Observable.Zip(
					strm,
					lerpWeight(nextDuration, 0, 100f, true)
				).ToYieldInstruction(cancel);
				while (wait1.IsDone == false) { yield return null; }
				if (cancel.IsCancellationRequested) { yield break; }
			}

			// しゃべり終わったらリップシンク完了
			obs.OnNext(Unit.Default);
			obs.OnCompleted();
		}

		/// <summary> 口唇シェイプの重みをlerpする</summary>
		private IObservable<Unit> lerpWeight(float duration, float from, float to, bool isCheckPeakLv) {
			return Observable.Create<Unit>(obs => {
				// Measures the time elapsed since subscription on every LateUpdate and stops at
				// the first frame past duration; that frame is not applied, so the last written
				// weight may stop short of to.
				return Observable.Return(Time.time)
					.SelectMany(start => Observable.EveryLateUpdate().Select(_ => Time.time - start))
					.TakeWhile(time => time <= duration)
					.Select(time => {
						// The weight is linear in elapsed time: a 0.05 s lerp from 0 to 100 at
						// 0.02 s gives 40.
						float weight = Mathf.Clamp(Mathf.Lerp(from, to, time / duration), 0f, 100f);
						if (isCheckPeakLv) {
							var player = Sound.AliceVoicePlayer.Instance;
							// With the level check, frames where RMSLevel is 0.01 or below write
							// -1, so update holds the current shape.
							currentLipBlendShapeWeight_ = player.RMSLevel > 0.01f ? weight : -1;
						} else {
							currentLipBlendShapeWeight_ = weight;
						}
						return Unit.Default;
					})
					.Subscribe(_ => { }, () => {
						// A single Unit is emitted only on completion, which is what marks the
						// yield instruction done; disposing the returned subscription stops the
						// per-frame updates.
						obs.OnNext(Unit.Default);
						obs.OnCompleted();
					});
			});
		}

		/// <summary> 現在の口を開く</summary>
		private IObservable<float[]> captureVoiceLevel(float duration) {
			return Observable.Create<float[]>(obs => {
				// The sample list belongs to one subscription, so separate captures never share
				// samples.
				var list = new List<float>();
				return Observable.Return(Time.time)
					.SelectMany(start => Observable.EveryLateUpdate().Select(_ => Time.time - start))
					.TakeWhile(time => time <= duration)
					.Select(time => {
						var player = Sound.AliceVoicePlayer.Instance;
						list.Add(player.PeakLevel);
						return Unit.Default;
					})
					.Subscribe(_ => { }, () => {
						// All PeakLevel samples, one per LateUpdate, are emitted together as one
						// array once the duration has passed.
						obs.OnNext(list.ToArray());
						obs.OnCompleted();
					});
			});
		}

	}
}
