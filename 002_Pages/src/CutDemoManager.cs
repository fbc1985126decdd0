/*
 * Plays the battle's scripted cut-in scenes and the boss camera sequences. The scenes are stage
 * start, stage end, area start, area end and area result; the boss sequences are warning, defeat
 * and escape. setupStageData and setupAreaData load the scene prefabs asynchronously and, unless
 * memory saving is on, keep hidden instances under one shared root. play sends boss types to
 * follow-camera coroutines and every other type to playMain. While a scene runs, PushPauseData
 * hides enemies, gimmicks and defense targets, players are moved onto the scene's position nodes,
 * and stop or inBattleDemoRelease restores them. The isRunning_ flag queues overlapping requests,
 * and static CutDemoEvent hooks route animation events back into this class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UniRx;

using Common;
using Sound;
using BattleUI;
using BattleUI.CutIn;
using BattleUI.Fx;
using BattleNavigator;

using EffectBodyHashSet = System.Collections.Generic.HashSet<Common.EffectBody>;

/// <summary>
/// カットイン演出管理
/// </summary>
public sealed class CutDemoManager : MonoBehaviourEx
{
	/// <summary>
	/// カットイン演出種別
	/// </summary>
	public enum CutType
	{
		None = -1,									// なし
		/// <summary>
		/// StageStart through AreaResult (0 to 4) follow the same order as the five entries
		/// setupAreaData appends to demoPosList_ and demoRotList_. playMain reads each list at the
		/// matching fixed index, so adding or reordering a member means updating both places.
		/// </summary>
		StageStart = 0,								// ステージ開始演出
		StageEnd,									// ステージ終了演出
		AreaStart,									// エリア開始演出
		AreaEnd,									// エリア終了演出
		AreaResult,									// 全エリア終了演出
		BossWarning,								// ボスフォーカス演出(救難)
		BossDefeated,								// ボスフォーカス演出(撃破)
		BossEscaped,								// ボスフォーカス演出(霧散)
	};

	/// <summary>
	/// カットイン演出情報
	/// </summary>
	private class CutWork
	{
		/// <summary>
		/// nowType is None whenever no cut-in scene is current. playMain sets it when a scene is
		/// requested and stop puts it back to None. The static endAnimationCallback reads it to
		/// decide whether to fade before flagging the end of the animation.
		/// </summary>
		public CutType nowType;								// 種類
		/// <summary>
		/// Holds the loaded prefab. In memory-saving mode playMain instantiates nowCut from it only
		/// when the scene is about to play, and stop destroys that instance afterwards.
		/// </summary>
		public GameObject baseCut;							// メモリセーブ時に使う演出の元オブジェクト
		public GameObject nowCut;							// 実際に表示する演出

		public CutWork()
		{
			nowType = CutType.None;
			baseCut = null;
			nowCut = null;
		}
	}

	/// <summary>
	/// ポーズ解除処理で必要な情報
	/// </summary>
	public sealed class PushPauseData
	{
		// 段階1

		// ポーズの把握

		/// <summary>ガジェットの表示状態</summary>
		public bool isVisibleGimmick;
		/// <summary>防衛対象の表示状態</summary>
		public bool isVisibleDefense;

		/// <summary>ポーズ除外の敵</summary>
		public UnitBase excludeEnemy;
		/// <summary>ポーズ除外のエフェクト</summary>
		public EffectBodyHashSet excludePauseBodies = new EffectBodyHashSet();

		/// <summary>ポーズを掛けた敵のリスト</summary>
		public List<UnitBase> pushedEnemyList = new List<UnitBase>();
		/// <summary>ポーズを掛けたガジェット</summary>
		public List<UnitBase> pushedGimmickList = new List<UnitBase>();
		/// <summary>ポーズを掛けた防衛対象</summary>
		public List<UnitBase> pushedDefenseList = new List<UnitBase>();

		// 段階2

		// レンダラー前提

		/// <summary>ポーズを掛けたレンダラー</summary>
		public List<Renderer> pushedPauseRenderers = new List<Renderer>();

		// エフェクト前提

		/// <summary>ポーズを掛けたエフェクトボディ</summary>
		public EffectBodyHashSet pushedPauseBodies = new EffectBodyHashSet();
	}

	/// <summary>ステージクリアロゴ表示までの遅延時間</summary>
	private const double BATTLE_CLEAR_DELAY_TIME = 2.65f;
	/// <summary>パーフェクト表示までの遅延時間</summary>
	private const double BATTLE_PARFECT_DELAY_TIME = 3.6f;
	/// <summary>ステージクリアロゴのSE再生までの遅延時間</summary>
	private const double BATTLE_CLEAR_SE_DELAY_TIME = 0.56f;

	/// <summary>メモリセーブモードかどうか デモ終了時に毎回演出オブジェクトを削除する処理で使います</summary>
	public static bool isSavingMemory_ = false;
	/// <summary>演出になるとfalseになる</summary>
	public static bool enableCutDemoUI = true;
	/// <summary>エリアリザルト 演出ファイルIdをここでDataのIdから変更できる =0 で設定を使う</summary>
	public static int areaResultForceFileId_s = 0;
	/// <summary>エリアリザルト 演出Idもいっしょに変更</summary>
	public static int areaResultForceStateId_s = 0;

	/// <summary>ステージスタート演出の種類数</summary>
	private const int stageStartNum_s = 4;

	/// <summary>ステージスタートカットインのアニメーションの名前リスト</summary>
	private static readonly string[,] stateNameList_ = new string[,]
	{
		{
			"cut_StageStart_001_root",
			"cut_StageStart_001_cam"
		},

		{
			"cut_StageStart_001_root_anim_02",
			"cut_StageStart_001_cam_anim_02"
		},

		{
			"cut_StageStart_001_root_anim_03",
			"cut_StageStart_001_cam_anim_03"
		},

		{
			"cut_StageStart_001_root_anim_04",
			"cut_StageStart_001_cam_anim_04"
		},
	};

	/// <summary>カットインが終了したかどうか</summary>
	public static bool isAnimationEnd_g = false;

	/// <summary>
	/// stageId_, areaNum_ and mapId_ are written by setupStageData and setupAreaData. areaNum_ is
	/// stored zero-based, one less than the area number passed to setupAreaData.
	/// </summary>
	[SerializeField]
	private string stageId_;

	[SerializeField]
	private int areaNum_;

	[SerializeField]
	private string mapId_;

	/// <summary>
	/// Position and Y rotation applied to baseObject_ for the scene about to play. playMain copies
	/// them from demoPosList_ and demoRotList_ according to the cut type.
	/// </summary>
	private Vector3 demoPosition_;
	private float demoRotY_;
	/// <summary>
	/// Filled by setupAreaData with five entries per area, in CutType order. Entry 2 (area start)
	/// and entry 4 (area result) begin at zero. Entry 2 can later be replaced by
	/// setAreaStartDemoFinishPosition.
	/// </summary>
	private List<Vector3> demoPosList_ = new List<Vector3>();
	private List<float> demoRotList_ = new List<float>();

	/// <summary>
	/// Hashes given to setupStageData. exActressHash_ is the one IsSpecialDemo checks, so it
	/// decides whether the start scene, its states, its BGM and its voice file come from the
	/// special start table.
	/// </summary>
	private uint actressHash_;
	private uint exActressHash_;

	/// <summary>
	/// Animator state names for the start scene, resolved once in setupStageData while the stage
	/// data is current. The camera state is handed to the scene's CutDemoEvent when the start scene
	/// begins.
	/// </summary>
	private string stageStartDemoId_;
	private string stageStartCamId_;
	/// <summary>
	/// Each scene keeps a Base prefab reference plus a live instance. In memory-saving mode the
	/// instance stays null until playMain creates it, and stop destroys it again.
	/// </summary>
	private GameObject stageStartCutDemoBase_;
	private GameObject stageStartCutDemo_;

	// ステージ終了演出の女優ハッシュ
	private uint endExActressHash_;
	/// <summary>
	/// Replaced by loadSpecialStageEndDemo when the front player's character has a special end
	/// scene.
	/// </summary>
	private GameObject stageEndCutDemoBase_;
	private GameObject stageEndCutDemo_;

	/// <summary>
	/// Upper bound for the area result number. The area result getters fall back to 1 for anything
	/// outside 1 to 8.
	/// </summary>
	public const int areaResultNum_s = 8;
	private string areaResultDemoId_;
	private string areaResultDemoId2_;
	private GameObject areaResultCutDemoBase_;
	private GameObject areaResultCutDemo_;

	private GameObject areaStartCutDemoBase_;
	private GameObject areaStartCutDemo_;
	private GameObject areaEndCutDemoBase_;
	private GameObject areaEndCutDemo_;

	/// <summary>
	/// Each flag turns true only inside its load subscription, after every asset of that group has
	/// arrived. clearStageData and clearAreaData set them false again, and IsReady needs both.
	/// </summary>
	private bool isSetupStage_;
	private bool isSetupArea_;
	/// <summary>
	/// Root object under this component that parents every scene instance. playMain moves and
	/// rotates it for each scene, so the scene's character nodes land at the spot the map table
	/// gives.
	/// </summary>
	private GameObject baseObject_;

	/// <summary>
	/// Set once playMain moves players onto scene nodes. resetPlayer acts only while it is true and
	/// then clears it, so a later reset does not reparent the players again.
	/// </summary>
	private bool isPlayerUse_;
	private UnitBase targetUnit_;

	/// <summary>複数演出が被ると終了処理が上手く作動しないので制御ON</summary>
	private bool isRunning_;

	/// <summary>
	/// Seconds for the fade that finishLastWaveFadeOut starts just before a stage end scene.
	/// </summary>
	private const float LastWaveFadeOutTime = 1.0f;	//!< 最後の波のフェードアウト時間
	/// <summary>
	/// isRunningDemo_ follows isRunning_ through each scene and boss sequence and is exposed by
	/// IsRunningDemo. isRunningBossWarning_ is true only during requestEmergencyAlert.
	/// </summary>
	private bool isRunningDemo_;
	private bool isRunningBossWarning_;

	/// <summary>ウォーニング後の敵演出再生中かどうか</summary>
	private bool isPlayEnemyDemo_;

	/// <summary>ボス出現演出が終わったかどうか</summary>
	private bool isFinishBossWarning_;

	/// <summary>フォローカメラ再生中かどうか</summary>
	private bool isPlaying_;

	/// <summary>
	/// The single shared record of the scene in progress. playMain writes it, and stop, stopAll,
	/// changeAnimationPlay and the static endAnimationCallback read it.
	/// </summary>
	private CutWork cutWork_ = new CutWork();

	/// <summary>タイムスケールがいじられることがあるので</summary>
	private float lastTimeScale_ = 1.0f;

	/// <summary>ポーズ解除処理で必要な格納庫</summary>
	private PushPauseData pushPauseData_ = new PushPauseData();

	/// <summary>紐が付いてるパーツの点滅制御のディスポーザブル</summary>
	private SerialDisposable bodyBlinkDisposable_ = new SerialDisposable();
	/// <summary>
	/// Serial holders for the arm and leg blink subscriptions. Assigning a new subscription
	/// disposes the previous one, so repeated blink events replace each other instead of stacking.
	/// </summary>
	private SerialDisposable armBlinkDisposable_ = new SerialDisposable();
	private SerialDisposable legBlinkDisposable_ = new SerialDisposable();
	/// <summary>
	/// Each flag is set when its blink starts and cleared when the blink stream completes.
	/// IsBlinkParts reports whether either is still set.
	/// </summary>
	private bool isArmBlink_;
	private bool isLegBlink_;

	/// <summary>パーツ点滅時間</summary>
	private const float delayPopUpSklWinTime_g = 0.6f;
	/// <summary>紐状パーツ点滅時のスキルウィンドウ移行演出遅延時間</summary>
	private const float skillIconPopupDelayTime_g = 0.3f;

	/// <summary>キャラを光らせるやつのための 毎回作成するやつが遅いのでキャッシュしたい</summary>
	private SerialDisposable avatarFlashDisposable_ = new SerialDisposable();
	/// <summary>キャラを光らせるやつをやめるやつ 追加のたびに作るの遅いのでnew()するだけして使いまわす</summary>
	private UnitShiningCtrl.StopDisposable avatarFlashStopHandle_ = new UnitShiningCtrl.StopDisposable(false);

	/// <summary>タイムスケールがいじられた時戻すのに必要なフラグ</summary>
	private bool isTimeScaleChange_;

	/// <summary>
	/// アニメイベントカットインを呼べるようになったかどうか
	/// </summary>
	public ReactiveProperty<bool> IsAnimationPlayReady = new ReactiveProperty<bool>(false);
	/// <summary>
	/// アニメイベントカットインを有効にするかどうか
	/// </summary>
	public ReactiveProperty<bool> IsAnimationPlayTiming = new ReactiveProperty<bool>(false);

	/// <summary>
	/// 演出内のキャラ配置ノードのリスト
	/// </summary>
	private List<Transform> playerAnimationNodeCache_ = new List<Transform>(4);

	public static bool isEnableNewDemo_s;

	//==============================================================================
	// Mono
	//==============================================================================

	//
	// システムメソッド
	//

	#region 開始・破棄
	/// <summary>
	/// 開始処理
	/// </summary>
	private void Start()
	{
		// メモリセーブモードか
		if (!isSavingMemory_ && AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.VeryLow)
		{
			// Very low memory devices switch on memory saving here. The flag is static, so once
			// set it also holds for every later manager.
			isSavingMemory_ = true;
		}

		baseObject_ = null;

		// タイムスケール制御
		isTimeScaleChange_ = false;
		lastTimeScale_ = 1.0f;

		// 演出にアニメイベントを紐付けないと動かないので
		setupAnimatorEvent();
	}

	/// <summary>
	/// Teardown order: reset hides the scenes and returns the players, the reactive holders are
	/// disposed, the static CutDemoEvent hooks are removed, and a time scale left at zero by an
	/// interrupted playMain is put back.
	/// </summary>
	private void OnDestroy()
	{
		reset();

		demoPosList_ = null;
		demoRotList_ = null;
		targetUnit_ = null;
		cutWork_ = null;
		pushPauseData_ = null;
		stageStartCutDemoBase_ = null;
		stageStartCutDemo_ = null;
		stageEndCutDemoBase_ = null;
		stageEndCutDemo_ = null;
		areaResultCutDemoBase_ = null;
		areaResultCutDemo_ = null;
		areaStartCutDemoBase_ = null;
		areaStartCutDemo_ = null;
		areaEndCutDemoBase_ = null;
		areaEndCutDemo_ = null;
		bodyBlinkDisposable_?.Dispose();
		armBlinkDisposable_?.Dispose();
		legBlinkDisposable_?.Dispose();
		avatarFlashStopHandle_?.Dispose();
		avatarFlashDisposable_?.Dispose();
		bodyBlinkDisposable_ = null;
		armBlinkDisposable_ = null;
		legBlinkDisposable_ = null;
		avatarFlashDisposable_ = null;
		avatarFlashStopHandle_ = null;

		clearAnimatorEvent();

		// Restores only when this component set the scale to zero (isTimeScaleChange_) and the
		// scale is still zero. A scale changed by other code in the meantime is left as it is.
		if (isTimeScaleChange_ && Time.timeScale == 0.0f)
		{
			Time.timeScale = lastTimeScale_;
		}
		isTimeScaleChange_ = false;
		lastTimeScale_ = 1.0f;

		isFinishBossWarning_ = false;
		isPlayEnemyDemo_ = false;
	}
	#endregion

	//==============================================================================
	// パブリック関数
	//==============================================================================

	#region セットアップ・クリア

	public void setupStageData(string stageId, uint actressHash, uint exActressHash)
	{
		// Must run before setupAreaData. The hash fields are stored first because
		// getStageStartCutDemo and the start state getters test IsSpecialDemo against
		// exActressHash_. setupAreaData's subscription later parents its instances under the
		// baseObject_ created here.
		stageId_ = stageId;
		actressHash_ = actressHash;
		exActressHash_ = exActressHash;

		Transform baseObjectTransform = null;

		// 演出はbattleのObject配下に作成
		if (null == baseObject_)
		{
			// An existing root is reused. A new one is parented with worldPositionStays false, so
			// it takes this component's local space.
			baseObject_ = new GameObject();
			baseObjectTransform = baseObject_.transform;
			baseObjectTransform.SetParent(transform, false);
		}
		else
		{
			baseObjectTransform = baseObject_.transform;
		}

		// リソースを読み込む
		var loadStageStartDemoObservable = IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
			Configs.AssetPathConverter.convertAssetBundlePath(getStageStartCutDemo(exActressHash_), false), getStageStartCutDemo(exActressHash_)
		);
		// State names are resolved now, while NowStageDataLine describes this stage, and cached
		// for playMain.
		stageStartDemoId_ = getStageStartState(exActressHash_);
		stageStartCamId_ = getStageStartCamState(exActressHash_);

		var  loadStageEndDemoObservable = IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
		Configs.AssetPathConverter.convertAssetBundlePath(getStageEndCutDemo(), false), getStageEndCutDemo()
		);

		// The area result file and both of its state names come from the stage's areaResultNum, or
		// from the static force ids when those are nonzero, each clamped to 1 to 8. For example,
		// areaResultNum 3 loads cut_AreaResult_003 with the states cut_AreaResult_003_root and
		// cut_AreaResult_003_root_anim_02.
		string demo = getAreaResultCutDemo();
		var loadAreaResultDemoObservable =
	IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
		Configs.AssetPathConverter.convertAssetBundlePath(demo, false),
		demo);

		areaResultDemoId_ = getAreaResultState();
		areaResultDemoId2_ = getAreaResultState2();

		// WhenAll delivers results in argument order, so r[0], r[1] and r[2] are the start, end
		// and area result prefabs. isSetupStage_ becomes true only after all three have arrived.
		var sub = Observable.WhenAll(
			loadStageStartDemoObservable,
			loadStageEndDemoObservable,
			loadAreaResultDemoObservable
		).Subscribe(r => {
	stageStartCutDemoBase_ = r[0];
	// Without memory saving each prefab is instantiated once here and kept inactive until playMain
	// shows it. With memory saving only the prefab reference is kept.
	if (!isSavingMemory_)
	{
		stageStartCutDemo_ = Instantiate(r[0], baseObjectTransform) as GameObject;
		stageStartCutDemo_.SetActive(false);
	}

	stageEndCutDemoBase_ = r[1];
	if (!isSavingMemory_)
	{
		stageEndCutDemo_ = Instantiate(r[1], baseObjectTransform) as GameObject;
		stageEndCutDemo_.SetActive(false);
	}

	areaResultCutDemoBase_ = r[2];
	if (!isSavingMemory_)
	{
		areaResultCutDemo_ = Instantiate(r[2], baseObjectTransform) as GameObject;
		areaResultCutDemo_.SetActive(false);
	}

	isSetupStage_ = true;
		});
	}

	public void clearStageData()
	{
		// Area instances are removed first. baseObject_ is destroyed last because every scene
		// instance sits under it.
		clearAreaData();

		if (null != stageStartCutDemo_)
		{
			Destroy(stageStartCutDemo_);
			stageStartCutDemo_ = null;
		}
		stageStartCutDemoBase_ = null;

		if (null != stageEndCutDemo_)
		{
			Destroy(stageEndCutDemo_);
			stageEndCutDemo_ = null;
		}
		stageEndCutDemoBase_ = null;

		if (areaResultCutDemo_)
		{
			Destroy(areaResultCutDemo_);
			areaResultCutDemo_ = null;
		}
		areaResultCutDemoBase_ = null;

		if (null != baseObject_)
		{
			Destroy(baseObject_);
			baseObject_ = null;
		}

		isSetupStage_ = false;
	}

	public void setupAreaData(int area)
	{
		// エリア再生成に合わせてクリア
		clearAreaData();

		// データ代入
		areaNum_ = area - 1;
		// area is one-based: area 1 reads stageData.areas[0], and its map hash selects every pose
		// read below.
		MapTableAccessor mapTable = Singleton<MapTableAccessor>.Instance;
		Stage_Data_TableAccessor.Line stageData = Battle.Instance.NowStageDataLine;
		uint mapHash = stageData.areas[area - 1].map;
		mapId_ = mapTable.getId(mapHash);

		// The lists are rebuilt for each area, so indices 0 to 4 always match CutType StageStart
		// through AreaResult.
		demoPosList_.Clear();
		demoRotList_.Clear();
		ParameterTable.IArray<float> demoPos;

		// Each table position is three floats read as x, y and z.
		demoPos = mapTable.getStageStartDemoPos(mapHash);
		demoPosList_.Add(new Vector3(demoPos[0], demoPos[1], demoPos[2]));
		demoRotList_.Add(mapTable.getStageStartDemoRot(mapHash));

		demoPos = mapTable.getStageClearDemoPos(mapHash);
		demoPosList_.Add(new Vector3(demoPos[0], demoPos[1], demoPos[2]));
		demoRotList_.Add(mapTable.getStageClearDemoRot(mapHash));

		// エリア開始演出の位置は後から設定される
		demoPosList_.Add(Vector3.zero);
		// Placeholder for the area start pose. Its real value arrives through
		// setAreaStartDemoFinishPosition.
		demoRotList_.Add(0.0f);

		demoPos = mapTable.getAreaClearDemoPos(mapHash);
		demoPosList_.Add(new Vector3(demoPos[0], demoPos[1], demoPos[2]));
		demoRotList_.Add(mapTable.getAreaClearDemoRot(mapHash));

		// 全エリア終了演出
		demoPosList_.Add(Vector3.zero);
		demoRotList_.Add(0.0f);

		// エリアスタート演出リソースを読み込む
		var loadAreaStartTimelineObservable = IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
			Configs.AssetPathConverter.convertAssetBundlePath(getAreaStartCutDemo(area), false), getAreaStartCutDemo(area)
		);

		var loadAreaEndDemoObservable = IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
			Configs.AssetPathConverter.convertAssetBundlePath(getAreaEndCutDemo(area), false), getAreaEndCutDemo(area)
		);

		// The subscription parents the new instances under baseObject_, so setupStageData must
		// have created the root by the time both loads finish. isSetupArea_ is set only after both
		// prefabs arrive.
		Observable.WhenAll(
			loadAreaStartTimelineObservable,
			loadAreaEndDemoObservable
		).Subscribe(r =>
				{
					areaStartCutDemoBase_ = r[0];
					if (!isSavingMemory_)
					{
						// Instantiate then SetParent with worldPositionStays false keeps the
						// prefab's own local offsets relative to the root.
						areaStartCutDemo_ = Instantiate(r[0]) as GameObject;
						areaStartCutDemo_.transform.SetParent(baseObject_.transform, false);
						areaStartCutDemo_.SetActive(false);
					}

					areaEndCutDemoBase_ = r[1];
					if (!isSavingMemory_)
					{
						areaEndCutDemo_ = Instantiate(r[1]) as GameObject;
						areaEndCutDemo_.transform.SetParent(baseObject_.transform, false);
						areaEndCutDemo_.SetActive(false);
					}
					isSetupArea_ = true;
				}
			);
	}

	public void clearAreaData()
	{
		if (null != areaStartCutDemo_)
		{
			Destroy(areaStartCutDemo_);
			areaStartCutDemo_ = null;
		}
		areaStartCutDemoBase_ = null;

		if (null != areaEndCutDemo_)
		{
			Destroy(areaEndCutDemo_);
			areaEndCutDemo_ = null;
		}
		areaEndCutDemoBase_ = null;

		// The boss warning flags are also cleared, so IsWaitTargetDestruction reads false in a new
		// area.
		isPlayEnemyDemo_ = false;
		isFinishBossWarning_ = false;
		isSetupArea_ = false;
	}

	/// <summary>
	/// エリア開始演出の終了位置を設定する
	/// </summary>
	public void setAreaStartDemoFinishPosition(Vector3 pos, float angleY)
	{
		// Returns unless index 2 exists, meaning the list needs at least three entries.
		// setupAreaData provides five once it has run, so calls made before any area setup are
		// ignored.
		if (null == demoPosList_ || demoPosList_.Count == 0 || 2 >= demoPosList_.Count)
		{
			return;
		}

		demoPosList_[2] = pos;
		demoRotList_[2] = angleY;
	}
	#endregion

	#region ポーズ解除

	/// <summary>
	/// PushPauseをPushPauseDataで実行する
	/// </summary>
	/// <param name="data"></param>
	private static void pushPauseAny(PushPauseData data)
	{
		// Enemies and effects are always paused. Gimmicks and defense targets are paused only when
		// the data marks them as not staying visible. popPauseAny restores all four lists either
		// way, and an empty list restores nothing.
		pushPauseEnemy(data);
		EffectManager.Instance.pushPauseEffect(data);
		if (!data.isVisibleGimmick)
		{
			pushPauseGimmick(data);
		}
		if (!data.isVisibleDefense)
		{
			pushPauseDefense(data);
		}
	}

	/// <summary>
	/// PopPauseをPushPauseDataで実行する
	/// </summary>
	/// <param name="data"></param>
	private static void popPauseAny(PushPauseData data)
	{
		popPauseEnemy(data);
		EffectManager.Instance.popPauseEffect(data);
		popPauseGimmick(data);
		popPauseDefense(data);

		// Effect exclusions added through addExcludeEffectInDemo last for one push and pop cycle
		// only.
		data.excludePauseBodies.Clear();
	}

	//------------------------------------------------------------------------------
	// 演出中に非表示にするユニット
	//------------------------------------------------------------------------------

	/// <summary>エネミーをPushPause</summary>
	private static void pushPauseEnemy(PushPauseData pushInfo)
	{
		// Borrows a pooled temporary list for the exclusion set. The using block returns it to the
		// pool on every exit, including the early return.
		using (var objectPool = Container.TemporaryListPool.alloc<UnitBase>())
		{
			var enemyListSaveMemory = objectPool.List;

			if (pushInfo.excludeEnemy != null)
			{
				// The related enemies that findRelatedEnemies collects for the excluded enemy form
				// the set that stays visible. Every other enemy is hidden.
				pushInfo.excludeEnemy.EnemyBase.findRelatedEnemies(enemyListSaveMemory, true);
			}

			var enemyList = UnitManager.Instance.getEnemyList();
			if (null == enemyList || enemyList.Count == 0)
			{
				return;
			}

			// With no exclusions every listed enemy is taken without a null check. With
			// exclusions, null entries and excluded enemies are skipped.
			if (enemyListSaveMemory.Count <= 0)
			{
				// 除外対象がなければ全員
				for (int i = 0; i < enemyList.Count; ++i)
				{
					UnitBase enemyUnitBase = enemyList[i];
					pushInfo.pushedEnemyList.Add(enemyUnitBase);
				}
			}
			else
			{

				for (int i = 0; i < enemyList.Count; ++i)
				{
					UnitBase enemyUnitBase = enemyList[i];
					if (null == enemyUnitBase)
					{
						continue;
					}

					if (enemyListSaveMemory.Contains(enemyUnitBase))
					{
						continue;
					}

					pushInfo.pushedEnemyList.Add(enemyUnitBase);
				}
			}

			// Hiding deactivates GameObjects, and the same list later drives reactivation, so only
			// units hidden here are shown again.
			foreach (var p in pushInfo.pushedEnemyList)
			{
				p.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>エネミーをPopPause</summary>
	private static void popPauseEnemy(PushPauseData pushInfo)
	{
		var enemyList = pushInfo.pushedEnemyList;

		if (null == enemyList || enemyList.Count == 0)
		{
			return;
		}

		for (int i = 0; i < enemyList.Count; ++i)
		{
			UnitBase e = enemyList[i];
			// Units destroyed during the scene compare equal to null under Unity's object equality
			// and are skipped.
			if (e == null)
			{
				continue;
			}
			e.gameObject.SetActive(true);
		}

		// Clearing the list makes a later pop without a matching push do nothing.
		enemyList.Clear();
	}

	/// <summary>ギミックをPushPause</summary>
	private static void pushPauseGimmick(PushPauseData pushInfo)
	{
		var gimmickList = UnitManager.Instance.getGimmickList();
		// Every gimmick is deactivated and recorded, so popPauseGimmick can show the same set
		// again.
		for (int i = 0; i < gimmickList.Count; ++i)
		{
			UnitBase gimmickUnitBase = gimmickList[i];
			gimmickUnitBase.gameObject.SetActive(false);
			pushInfo.pushedGimmickList.Add(gimmickUnitBase);
		}
	}

	/// <summary>ギミックをPopPause</summary>
	private static void popPauseGimmick(PushPauseData pushInfo)
	{
		var gimmickList = pushInfo.pushedGimmickList;

		for (int i = 0; i < gimmickList.Count; ++i)
		{
			UnitBase gimmick = gimmickList[i];
			if (null == gimmick)
			{
				continue;
			}

			gimmick.gameObject.SetActive(true);
		}

		gimmickList.Clear();
	}

	/// <summary>防衛対象をPushPause</summary>
	private static void pushPauseDefense(PushPauseData pushInfo)
	{
		var defenseList = UnitManager.Instance.getDefenseList();
		if (null == defenseList || defenseList.Count == 0)
		{
			return;
		}

		for (int i = 0; i < defenseList.Count; i++)
		{
			var defense = defenseList[i];
			pushInfo.pushedDefenseList.Add(defense);
		}

		foreach (UnitBase d in pushInfo.pushedDefenseList)
		{
			d.gameObject.SetActive(false);
		}
	}

	/// <summary>防衛対象をPopPause</summary>
	private static void popPauseDefense(PushPauseData pushInfo)
	{
		var defenseList = pushInfo.pushedDefenseList;

		if (null == defenseList || defenseList.Count == 0)
		{
			return;
		}

		for (int i = 0; i < defenseList.Count; ++i)
		{
			var defense = defenseList[i];
			if (null == defense)
			{
				continue;
			}

			defense.gameObject.SetActive(true);
		}

		defenseList.Clear();
	}
	#endregion

	#region パーティクル
	/// <summary>
	/// スピードパーティクル非表示
	/// </summary>
	private void speedParticleDisable()
	{
		BattleCameraCtrl inst = BattleCameraCtrl.Instance;
		if (null == inst)
		{
			return;
		}

		inst.enableSpeedParticle(false, BattleCameraCtrl.FlagType.Battle);
	}
	#endregion パーティクル

	#region プレイヤー関連セットアップ
	/// <summary>
	/// プレイヤーのアタッチの付け替え
	/// </summary>
	/// <param name="unit">対象のプレイヤー</param>
	/// <param name="parent">付け替え先</param>
	/// <param name="pos">ポジションのセット 付け替え先からの相対位置</param>
	/// <param name="rot">アングルのセット</param>
	/// <param name="isPositionWorld">ポジションをワールド座標で設定するか</param>
	/// <param name="isReset">位置と回転を設定するか</param>
	private void setAttitudePlayerUnit(UnitBase unit, Transform parent, Vector3 pos, Quaternion rot, bool isPositionWorld = false, bool isReset = true)
	{
		if (null == unit)
		{
			return;
		}

		// 親子付けを付け替えたい
		unit.transform.SetParent(parent);

		// SetParent without the worldPositionStays argument keeps the unit's world pose. When
		// isReset is true, the given pose then overwrites it, as a world or local position
		// depending on isPositionWorld, and the rotation is always applied as local.
		if (isReset)
		{
			// 相対位置を再現したい
			if (isPositionWorld)
			{
				unit.transform.position = pos;
			}
			else
			{
				unit.transform.localPosition = pos;
			}

			// 相対回転を再現したい
			unit.transform.localRotation = rot;
		}
	}

	/// <summary>
	/// 各プレイヤーの移動をリセットする
	/// </summary>
	/// <param name="umc">対象のプレイヤーのUMC</param>
	private void setMoveParamResetPlayerUnit(UnitMoveCtrl umc)
	{
		if (null == umc)
		{
			return;
		}

		umc.resetMove();
		return;
	}

	/// <summary>
	/// プレイヤーユニットの視線をdirectionの方向へ制御する
	/// </summary>
	/// <param name="unit">プレイヤーユニット</param>
	/// <param name="direction">視線を置きたい方向</param>
	private void setLookAtPlayerUnit(UnitBase unit, Vector3 direction)
	{
		if (null == unit)
		{
			return;
		}

		// 戦闘中はボスの位置がリセットされる可能性がある
		if (Battle.Instance.ProgressMan.IsEnableResetBossPosition)
		{
			// When boss positions can be reset, the unit's transform is turned directly toward
			// direction, measured from its own position, and the look-at controller is bypassed.
			unit.transform.LookAt(unit.transform.position + direction, Vector3.up);
			return;
		}

		// Otherwise direction is handed to the look-at controller. A unit without one is left
		// unturned.
		var lac = unit.LookAtCtrl;
		if (null == lac)
		{
			return;
		}

		lac.setLookAt(direction);
	}

	// サポーターが有効かどうか
	private bool isActiveSupporter(UnitBase supporterUnit)
	{
		// True only for a supporter whose support controller reports a state other than None. A
		// missing controller or missing support info gives false.
		if (null == supporterUnit || null == supporterUnit.MainCtrl)
		{
			return false;
		}

		if (!supporterUnit.MainCtrl.Supporter)
		{
			return false;
		}

		var info = supporterUnit.MainCtrl.getSupportCtrl()?.getSupportInfo();

		if(info == null)
		{
			return false;
		}

		if (info.state == UnitSupportCtrl.State.None)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// プレイヤーのコントロール有効化
	/// </summary>
	/// <param name="unit">プレイヤーユニット</param>
	/// <param name="isEnable">有効化</param>
	private void setEnablePlayerUnit(UnitBase unit, bool isEnable)
	{
		if (null == unit || null == unit.MainCtrl)
		{
			return;
		}

		// An inactive supporter is never re-enabled, so it stays without control after a scene.
		// Disabling applies to every unit with no such filter.
		if (isEnable && unit.MainCtrl.Supporter && !isActiveSupporter(unit))
		{
			return;
		}

		if (isEnable)
		{
			unit.MainCtrl.enableCtrl(false);
		}
		else
		{
			unit.MainCtrl.disableCtrl(false);
		}
	}

	/// <summary>
	/// プレイヤーの表示状態を変更する
	/// </summary>
	/// <param name="unit">プレイヤーユニット</param>
	/// <param name="isVisible">表示するかどうか</param>
	/// <param name="isOtherUnitOnly">待機・サポーターのユニットだけを対象にするか</param>
	/// <param name="checkSupporterState">有効なサポーターは対象から外すか</param>
	private void setVisiblePlayerUnit(UnitBase unit, bool isVisible, bool isOtherUnitOnly = true, bool checkSupporterState = false)
	{
		if (null == unit || null == unit.MainCtrl || null == unit.AvatarCtrl)
		{
			return;
		}

		// With isOtherUnitOnly, only reserve or supporter units change and the front unit is left
		// as it is. With checkSupporterState, an active supporter is also skipped.
		if (isOtherUnitOnly)
		{
			if (!unit.MainCtrl.Reserve && !unit.MainCtrl.Supporter)
			{
				return;
			}
		}

		if (checkSupporterState)
		{
			if (isActiveSupporter(unit))
			{
				return;
			}
		}

		// Visibility switches the AvatarCtrl component and its avatar object together, and
		// EnableUpdate is set to the opposite of isVisible.
		unit.AvatarCtrl.enabled = isVisible;
		unit.AvatarCtrl.EnableUpdate = !isVisible;
		unit.AvatarCtrl.setActiveAvatarObj(isVisible);
	}
	#endregion

	#region プレイヤーのカメラ関連
	/// <summary>
	/// 演出用カメラと追従カメラの制御
	/// </summary>
	/// <param name="demoTrans"></param>
	/// <param name="isChange"></param>
	private void changeDemoCamera(Transform demoTrans, bool isChange)
	{
		BattleCameraCtrl battleCamCtrl = BattleCameraCtrl.Instance;
		if (null == battleCamCtrl)
		{
			return;
		}

		Camera battleCamera = battleCamCtrl.getCameraComponent();
		if (null == battleCamera)
		{
			return;
		}

		// Passing isChange false always re-enables the battle camera, whatever demoTrans is.
		if (isChange)
		{
			// リソース不正
			if (null == demoTrans)
			{
				return;
			}

			Camera demoCamera = null;

			// 演出Prefab内のカメラを探す
			int childCount = demoTrans.childCount;
			Transform child = null;
			// Only direct children are scanned, and the first whose name contains the lowercase
			// text camera decides. The Camera itself may sit anywhere beneath that child.
			for (int i = 0; i < childCount; ++i)
			{
				child = demoTrans.GetChild(i);
				if (-1 == child.name.IndexOf("camera"))
				{
					continue;
				}

				demoCamera = child.GetComponentInChildren<Camera>();
				break;
			}

			// The battle camera is switched off only when the scene brings its own camera.
			// Otherwise the battle camera keeps rendering during the scene.
			if (null != demoCamera)
			{
				// カメラ状態 OFF
				battleCamCtrl.setCameraEnable(false);
			}
		}
		else
		{
			// カメラ状態 ON
			battleCamCtrl.setCameraEnable(true);
		}
	}
	#endregion プレイヤーのカメラ関連

	#region 便利関数
	/// <summary>
	/// 戦闘GUIの表示状態を変更する
	/// </summary>
	/// <param name="isVisible">表示状態</param>
	private void setVisibleBattleGUI(bool isVisible)
	{
	}

	/// <summary>
	/// SPポイントの即時撤去
	/// </summary>
	private void immediateTerminationSPPoint()
	{
		Battle.Instance.WaveMan.destroyAllSpPoints();
	}
	#endregion

	#region ユニット初期化

	/// <summary>
	/// プレイヤーの初期化
	/// </summary>
	public void initPlayer()
	{
		UnitManager unitMan = UnitManager.Instance;
		WaveManager waveMan = WaveManager.Instance;
		if (null == unitMan || null == waveMan)
		{
			return;
		}

		// Puts every sorted player into a neutral state. Movement is cleared, the player faces
		// forward and loses control, reserve and supporter avatars are hidden, and animation b18
		// is requested.
		var playerList = unitMan.getPlayerSortList();
		for (int i = 0; i < playerList.Count; ++i)
		{
			var player = playerList[i];

			// プレイヤーをコントロール
			setMoveParamResetPlayerUnit(player.MoveCtrl);
			setLookAtPlayerUnit(player, Vector3.forward);
			setEnablePlayerUnit(player, false);
			setVisiblePlayerUnit(player, false);
			var aac = player.AvatarCtrl;
			if (null != aac)
			{
				aac.requestAnim("b18");
			}
		}
	}

	/// <summary>
	/// プレイヤーユニットの状態を元に戻す
	/// </summary>
	/// <param name="isReset">位置と状態をリセットするかどうか</param>
	private void resetPlayer(bool isReset = true)
	{
		// Does nothing unless playMain marked players as used. Each player returns under
		// UnitManager's transform at the wave manager's slot position, in world space. With
		// isReset false only the parent changes, because setAttitudePlayerUnit then skips the
		// pose.
		if (isPlayerUse_)
		{
			UnitManager unitMan = UnitManager.Instance;
			WaveManager waveMan = WaveManager.Instance;
			if (null == unitMan || null == waveMan)
			{
				// When a manager is missing the flag is still cleared, so later calls do not try
				// again.
				isPlayerUse_ = false;
				return;
			}

			var playerList = unitMan.getPlayerSortList();
			for (int i = 0; i < playerList.Count; ++i)
			{
				var player = playerList[i];

				// The slot position comes from objId.PlayerSlot, so each player goes back to the
				// spot the wave manager keeps for that slot, not where the scene left it.
				this.setAttitudePlayerUnit(player, unitMan.transform,
										   waveMan.getPlayerPos(player.objId.PlayerSlot),
										   waveMan.getPlayerRot(player.objId.PlayerSlot),
										   true, isReset);

				if (isReset)
				{
					// プレイヤーをコントロール
					setMoveParamResetPlayerUnit(player.MoveCtrl);
					setLookAtPlayerUnit(player, Vector3.forward);
					setEnablePlayerUnit(player, false);
					setVisiblePlayerUnit(player, false);
					var aac = player.AvatarCtrl;
					if (null != aac)
					{
						aac.requestAnim("b18");
					}
				}
			}

			isPlayerUse_ = false;
		}
	}
	#endregion

	#region デバック戦闘
	/// <summary>
	/// デバッグバトルへ飛ぶ
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_BUILD")]
	public void gotoDebugBattle()
	{
	}
	#endregion

	//==============================================================================
	// 公開メソッド
	//==============================================================================

	#region リセット関連
	/// <summary>
	/// カットインデモ演出・プレイヤーユニット操作の内容をリセット
	/// </summary>
	public void reset()
	{
		// Hides the start, end and area end instances and drops their prefab references. The area
		// start and area result instances are left as they are. Players then return through
		// resetPlayer.
		if (null != stageStartCutDemo_)
		{
			// カットイン演出オブジェクトの非表示
			stageStartCutDemo_.SetActive(false);
		}
		stageStartCutDemoBase_ = null;

		if (null != stageEndCutDemo_)
		{
			// カットイン演出オブジェクトの非表示
			stageEndCutDemo_.SetActive(false);
		}
		stageEndCutDemoBase_ = null;

		if (null != areaEndCutDemo_)
		{
			// カットイン演出オブジェクトの非表示
			areaEndCutDemo_.SetActive(false);
		}
		areaEndCutDemoBase_ = null;

		isPlayEnemyDemo_ = false;
		isFinishBossWarning_ = false;

		resetPlayer();
	}
	#endregion

	#region 演出ポーズ除外登録

	public void addExcludeEffectInDemo(EnemyBase enemy, EffectBody effectBody)
	{
		// The body stays unpaused through the next pushPauseAny. popPauseAny empties the set
		// afterwards.
		pushPauseData_.excludePauseBodies.Add(effectBody);
	}

	#endregion

	//------------------------------------------------------------------------------
	// 再生
	//------------------------------------------------------------------------------
	/// <summary>
	/// カットインデモ演出再生
	/// </summary>
	/// <param name="cut">再生する演出</param>
	/// <param name="isFix">仲間を固定する</param>
	/// <param name="unit">演出の対象ユニット</param>
	/// <param name="isEnd">演出終了後にリセットするかどうか</param>
	/// <param name="callback">カットインデモ演出再生完了後に通知されるコールバック</param>
	public void play(CutType cut, bool isFix, UnitBase unit, bool isEnd, Action callback)
	{
		// During a retry the request is dropped and callback is not invoked.
		if (Battle.Instance.IsRetry)
		{
			return;
		}

		// Both reactive flags drop to false before any coroutine starts. Listeners then see a
		// fresh change to true when the scene reaches its ready and timing points.
		IsAnimationPlayReady.Value = false;
		IsAnimationPlayTiming.Value = false;

		targetUnit_ = unit;
		// 操作しているプレイヤーを交代する処理
		UnitManager.Instance.instantlyChangePlayer();

		// Boss types read unit.transform, so this overload needs a non-null unit for them.
		// targetUnit_, stored above, is how the boss coroutines find the EnemyBase.
		if (cut == CutType.BossWarning)
		{
			StartCoroutine(requestEmergencyAlert(unit.transform, callback));
		}
		else if (cut == CutType.BossDefeated)
		{
			StartCoroutine(targetDestruction(unit.transform, callback));
		}
		else if (cut == CutType.BossEscaped)
		{
			StartCoroutine(targetEscape(unit.transform, callback));
		}
		else
		{
			StartCoroutine(playMain(cut, isFix, isEnd, callback));
		}
	}
	/// <summary>
	/// カットインデモ演出再生
	/// </summary>
	/// <param name="cut">再生する演出</param>
	/// <param name="isFix">仲間を固定する</param>
	/// <param name="trans">boss周りでアタッチするTransform</param>
	/// <param name="isEnd">演出終了後にリセットするかどうか</param>
	/// <param name="callback">カットインデモ演出再生完了後に通知されるコールバック</param>
	public void play(CutType cut, bool isFix, Transform trans, bool isEnd, Action callback)
	{
		if (Battle.Instance.IsRetry)
		{
			return;
		}

		IsAnimationPlayReady.Value = false;
		IsAnimationPlayTiming.Value = false;

		// targetUnit_ is cleared, so boss coroutines started from here run without an EnemyBase.
		// They use camera follow_0002, make no navigator call, leave no enemy unpaused and skip
		// the boss position reset. Unlike the UnitBase overload, this one does not call
		// instantlyChangePlayer.
		targetUnit_ = null;
		// Boss cuts attach to trans. Every other cut goes to playMain.
		if (cut == CutType.BossWarning)
		{
			StartCoroutine(requestEmergencyAlert(trans, callback));
		}
		else if (cut == CutType.BossDefeated)
		{
			StartCoroutine(targetDestruction(trans, callback));
		}
		else if (cut == CutType.BossEscaped)
		{
			StartCoroutine(targetEscape(trans, callback));
		}
		else
		{
			StartCoroutine(playMain(cut, isFix, isEnd, callback));
		}
	}
	/// <summary>
	/// カットインデモ演出再生
	/// </summary>
	/// <param name="cut">再生する演出</param>
	/// <param name="isFix">仲間を固定する</param>
	/// <param name="isEnd">演出終了後にリセットするかどうか</param>
	/// <param name="callback">カットインデモ演出再生完了後に通知されるコールバック</param>
	public void play(CutType cut, bool isFix, bool isEnd, Action callback)
	{
		// The typed null local binds the call to the UnitBase overload, because a bare null would
		// match both that overload and the Transform one.
		UnitBase t = null;
		play(cut, isFix, t, isEnd, callback);
	}

	//==============================================================================
	// プライベートメソッド
	//==============================================================================
	/// <summary>
	/// 演出に並べるプレイヤーリストの作成 自分・仲間・待機ユニットの順
	/// </summary>
	private List<UnitBase> makeIndexList(bool isPartner)
	{
		var tmpPlayers = UnitManager.Instance.getPlayerSortList();
		var blc = Battle.Instance;

		var ips = new List<UnitBase>();

		int selfIdx = -1;
		int partnerIdx = -1;
		for (int i = 0; i < tmpPlayers.Count; ++i)
		{
			var unitInfo = tmpPlayers[i];
			// Online, only the local player's slot is searched for and the loop stops there, so
			// partnerIdx stays -1. Offline, the last supporter becomes the partner, and the last
			// unit that is neither supporter nor reserve becomes self.
			if (blc.IsOnlineMode)
			{
				if (unitInfo.objId.PlayerSlot == blc.MyPlayerNum)
				{
					selfIdx = i;
					break;
				}
			}
			else
			{
				if (unitInfo.MainCtrl.Supporter)
				{
					partnerIdx = i;
				}
				else if (!unitInfo.MainCtrl.Reserve)
				{
					selfIdx = i;
				}
			}
		}
		// Example offline with sorted players [reserve A, self, supporter, reserve B]. isPartner
		// true gives [self, supporter, A, B], and isPartner false gives [self, A, B, supporter].
		if (selfIdx != -1)
		{
			ips.Add(tmpPlayers[selfIdx]);
		}

		// サポートユニットの表示要求チェック
		if (isPartner && partnerIdx != -1)
		{
			ips.Add(tmpPlayers[partnerIdx]);
		}

		// 残りは待機ユニットとして入れておく
		for (int i = 0; i < tmpPlayers.Count; ++i)
		{
			if (i == selfIdx || i == partnerIdx)
			{
				continue;
			}
			ips.Add(tmpPlayers[i]);
		}

		// 表示要求が無ければサポートユニットは最後に入れる
		if (!isPartner && partnerIdx != -1)
		{
			ips.Add(tmpPlayers[partnerIdx]);
		}

		return ips;
	}

	/// <summary>
	/// 特殊ステージで使うステージクリア演出をロード
	/// </summary>
	private IEnumerator loadSpecialStageEndDemo(uint exActressHash)
	{
		// endExActressHash_ is set first so that the IsSpecialEndDemo checks in
		// playStartFuncStageEnd refer to this hash.
		endExActressHash_ = exActressHash;
		string stageEndFName = getStageEndCutDemo(endExActressHash_);

		var loadStageEndDemoObservable = IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
			Configs.AssetPathConverter.convertAssetBundlePath(stageEndFName, false), stageEndFName
		).ToYieldInstruction();

		yield return loadStageEndDemoObservable;

		// On a load error or an empty result the coroutine ends, and the stage end scene loaded
		// earlier is kept.
		if (loadStageEndDemoObservable.HasError || !loadStageEndDemoObservable.HasResult)
		{
			yield break;
		}

		Transform baseObjectTransform = null;

		// 演出はbattleのObject配下に作成
		if (null == baseObject_)
		{
			baseObject_ = new GameObject();
			baseObjectTransform = baseObject_.transform;
			baseObjectTransform.SetParent(transform, false);
		}
		else
		{
			baseObjectTransform = baseObject_.transform;
		}

		stageEndCutDemoBase_ = loadStageEndDemoObservable.Result;

		if (null != stageEndCutDemoBase_)
		{
			// Any previous instance is destroyed before replacement. In memory-saving mode nothing
			// new is instantiated here, and playMain builds the instance from the new prefab.
			if (null != stageEndCutDemo_)
			{
				Destroy(stageEndCutDemo_);
			}

			if (!isSavingMemory_)
			{
				stageEndCutDemo_ = Instantiate(stageEndCutDemoBase_, baseObjectTransform) as GameObject;
				stageEndCutDemo_.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 最後の波のフェード完了処理
	/// </summary>
	private void finishLastWaveFadeOut()
	{
		// Skips the fade when the universal fader has no current target.
		if (!Foreground.Instance.UniversalFader.CurrentTarget)
		{
			return;
		}

		Foreground.Instance.UniversalFader.play(0, LastWaveFadeOutTime,
			() =>
			{
				// 黒で塗りつぶす
				Foreground.Instance.UniversalFader.UniversalFadeCtrl.setColor(Color.black);
			}
			, true);
	}

	/// <summary>
	/// カットインデモ演出開始
	/// </summary>
	/// <param name="cut">再生する演出</param>
	/// <param name="isFix">仲間を自分の隣に固定表示するかどうか</param>
	/// <param name="isEnd">演出終了時に後片付けを行うかどうか</param>
	/// <param name="callback">演出終了時に呼び出されるコールバック</param>
	private IEnumerator
	playMain(CutType cut, bool isFix, bool isEnd, Action callback)
	{
		// Waits a frame at a time while any scene or boss sequence holds isRunning_. The check and
		// the set below run with no yield between them, so two waiting coroutines cannot both go
		// ahead in the same frame.
		while (isRunning_)
		{
			yield return null;
		}

		isRunning_ = true;
		isRunningDemo_ = true;
		isRunningBossWarning_ = false;

		var battleInst = Battle.Instance;
		var waveMan = battleInst.WaveMan;

		UnitManager unitMan = UnitManager.Instance;

		string stateName = null;
		string camStateName = null;
		string motBase = null;
		// For StageStart and StageEnd, each player's animation name is built from motFormat,
		// motIndex and the slot index. StageStart gives b23, b24, b25 and b26 for slots 0 to 3.
		// Area scenes set motBase instead, and every slot shares that name.
		string motFormat = "b{0:D2}";
		int motIndex = 0;
		int max = 4; // 付け替え最大数
		bool gimmickVisible = false;
		bool defenseVisible = false;

		// 演出前に SE はすべて止める
		Sound.Player.stopAllSE();

		unitMan.abortPlayerUnitAction();

		// current aliases the shared cutWork_, so the writes below are visible to
		// endAnimationCallback and stop.
		CutWork current = cutWork_;
		// Each case picks the prefab pair, the state names, the animation naming, the list index
		// of the scene pose, and whether gimmicks and defense targets stay visible.
		current.nowType = cut;

		// 再生する演出に合わせてデータを変更する部分
		switch (cut)
		{
			// 開始演出
			case CutType.StageStart:
				current.baseCut = stageStartCutDemoBase_;
				current.nowCut = stageStartCutDemo_;
				stateName = stageStartDemoId_;
				camStateName = stageStartCamId_;
				motIndex = 23; // b23-b26
				demoPosition_ = demoPosList_[0];
				demoRotY_ = demoRotList_[0];
				max = 4;
				gimmickVisible = false;
				defenseVisible = false;
				// Of the five scene types, only AreaStart passes true to setTextureResolutionType.
				battleInst.setTextureResolutionType(false);
				break;
				
			// 終了演出
			case CutType.StageEnd:
				current.baseCut = stageEndCutDemoBase_;
				current.nowCut = stageEndCutDemo_;
				endExActressHash_ = 0;
				stateName = getStageEndState();
				camStateName = null;
				motIndex = 27; // b27-b30
				demoPosition_ = demoPosList_[1];
				demoRotY_ = demoRotList_[1];
				max = 4;
				gimmickVisible = false;
				defenseVisible = false;
				battleInst.setTextureResolutionType(false);
				break;
			
			// エリア開始演出
			case CutType.AreaStart:
				current.baseCut = areaStartCutDemoBase_;
				current.nowCut = areaStartCutDemo_;
				stateName = getAreaStartState();
				camStateName = null;
				motBase = "a02";
				demoPosition_ = demoPosList_[2];
				demoRotY_ = demoRotList_[2];
				max = 4;
				gimmickVisible = true;
				defenseVisible = true;
				battleInst.setTextureResolutionType(true);

				// カメラ遷移
				changeDemoCamera(null,false);
				break;

			// エリア終了演出
			case CutType.AreaEnd:
				current.baseCut = areaEndCutDemoBase_;
				current.nowCut = areaEndCutDemo_;
				stateName = getAreaEndState();
				camStateName = null;
				motBase = "b37"; // b37 のみ
				demoPosition_ = demoPosList_[3];
				demoRotY_ = demoRotList_[3];
				max = 4;
				gimmickVisible = false;
				defenseVisible = false;
				battleInst.setTextureResolutionType(false);
				break;

			// 全エリア終了演出
			case CutType.AreaResult:
				current.baseCut = areaResultCutDemoBase_;
				current.nowCut = areaResultCutDemo_;
				stateName = areaResultDemoId_;
				camStateName = null;
				motBase = "b37"; // b37 のみ
				demoPosition_ = demoPosList_[4];
				demoRotY_ = demoRotList_[4];
				max = 4;
				gimmickVisible = false;
				defenseVisible = false;
				battleInst.setTextureResolutionType(false);
				break;
		}

		// 演出で動かされるキャラの制御
		// 自分と仲間が固定の演出の場合は自分の隣に仲間を表示する
		// 自分と仲間が固定の演出ではない場合は仲間を最後に表示する
		bool isPartner = ((CutType.StageStart == cut) && isFix) ? true : false;
		// The partner is placed beside the player only for a fixed StageStart. In every other case
		// it goes last, so with fewer than four nodes it is the first unit left out.
		List<UnitBase> indexList = makeIndexList(isPartner);

		// max ends as the smaller of 4 and the player count. For example, three players give three
		// cached nodes and three placements.
		if (indexList.Count < max)
		{
			// ユニット数に合わせて処理する
			max = indexList.Count;
		}

		// The first list entry decides whether a special stage end scene replaces the default.
		uint exActressHash = Singleton<Chara_BaseTableAccessor>.Instance.getExActressId(indexList[0].charaBaseId);

		bool isSpecial = EndDemoTable.containsKeyHash(exActressHash);
		
		// カットイン演出オブジェクト読み込み
		if (cut == CutType.StageEnd)
		{
			// A special end scene is loaded now, replacing the one from setupStageData, and
			// current is pointed at the new prefab and instance.
			if (isSpecial)
			{
				yield return loadSpecialStageEndDemo(exActressHash);
				current.baseCut = stageEndCutDemoBase_;
				current.nowCut = stageEndCutDemo_;
			}
		}

		// In memory-saving mode the instance is created only now, under baseObject_. It stays
		// inactive until the nodes are cached and the players placed.
		if(isSavingMemory_ && null == current.nowCut)
		{

			current.nowCut = Instantiate(current.baseCut) as GameObject;
			current.nowCut.transform.SetParent(baseObject_.transform, false);
			current.nowCut.SetActive(false);
		}

		if (cut == CutType.StageEnd)
		{
			finishLastWaveFadeOut();
		}

		// カットイン演出が無い場合走らない
		if (null == current.nowCut)
		{
			// If no demo object exists, the coroutine ends here. The running flags are cleared and
			// the callback is invoked.
			isRunning_ = false;
			isRunningDemo_ = false;
			if (null != callback)
			{
				callback();
			}
			yield break;
		}

		//--------------------------
		// ここから開始準備
		//--------------------------

		// アニメーション終了フラグをリセット
		isAnimationEnd_g = false;

		// 演出カメラの変更
		changeDemoCamera(current.nowCut.transform, true);
		// スピードパーティクルを無効
		speedParticleDisable();

		// 演出中は敵・ギミック・防衛対象をポーズ
		pushPauseData_.excludeEnemy = null;
		pushPauseData_.isVisibleGimmick = gimmickVisible;
		pushPauseData_.isVisibleDefense = defenseVisible;
		pushPauseAny(pushPauseData_);

		// キャラ配置ノードをキャッシュ
		playerAnimationNodeCache_.Clear();
		// Nodes are named chr_position_01 up to chr_position_04 and looked up among the instance's
		// direct children. A missing node is cached as null, and that slot's player is skipped
		// below.
		for (int i = 0; i < max; ++i)
		{
			string nodeName = string.Format("chr_position_{0:D2}", (i + 1));
			Transform node = current.nowCut.transform.Find(nodeName);
			playerAnimationNodeCache_.Add(node);
		}

		// プレイヤー付け替え
		isPlayerUse_ = true;

		// 演出表示位置・回転を設定
		baseObject_.transform.eulerAngles = new Vector3(0f, demoRotY_, 0f);
		// Rotation is set in world space and position in space local to this component, using the
		// values chosen for this cut type.
		baseObject_.transform.localPosition = demoPosition_;

		// 演出のアニメーター
		Animator anim = current.nowCut.GetComponent<Animator>();

		// Marks the point where the scene instance exists and its animator is known.
		// IsAnimationPlayTiming follows only after the players are placed.
		IsAnimationPlayReady.Value = true;

		// ステージ開始時はフェードの準備完了まで待つ
		if (cut == CutType.StageStart)
		{
			// StageStart waits until the tips fader has stopped, then one more frame, then until
			// the universal fade control is set up. Only after that are players placed, while the
			// screen is still covered.
			var tips = Common.UniversalFader.Tips.Instance;
			while (tips.Fader.IsRunning)
			{
				yield return null;
			}

			yield return null;
			while (!Common.UniversalFader.Tips.Instance.IsUniversalFadeCtrlSetupFinish)
			{
				yield return null;
			}

			// Low端末の場合はここで軽めのメモリ開放
			if (AppInfo.SystemMemorySizeType <= AppInfo.MemorySizeType.Low)
			{
				// The memory release is limited to devices at or below the Low memory class. It
				// happens while the screen is still covered, before units are shown.
				yield return RegularGarbageCollector.unloadResources().ToCoroutine();
			}
		}

		//
		// 各プレイヤーのコントロールと表示状態を変更して演出に配置します
		//
		bool isAnimationRequest = false;
		for(int i = 0; i < max; ++i)
		{
			UnitBase player = indexList[i];
			Transform playerTransform = playerAnimationNodeCache_[i];
			if (null == playerTransform || null == player)
			{
				continue;
			}

			// プレイヤーの操作を止めて表示する
			setMoveParamResetPlayerUnit(player.MoveCtrl);
			setLookAtPlayerUnit(player, Vector3.forward);
			setEnablePlayerUnit(player, false);
			setVisiblePlayerUnit(player, true);

			// プレイヤーを演出の配置ノードへ付け替える
			Vector3 placePosition = (Vector3.zero - Vector3.up * player.AvatarCtrl.offsetHeight);
			// Other scenes shift the unit down by its avatar's offsetHeight. AreaStart places it
			// exactly on the node.
			if (cut == CutType.AreaStart)
			{
				placePosition = Vector3.zero;
			}

			setAttitudePlayerUnit(player, playerTransform, placePosition, Quaternion.identity);

			// 各プレイヤーのアニメーションの変更
			UnitAvatarCtrl aac = player.AvatarCtrl;
			if (null != aac)
			{
				string anim_name = null;

				if (string.IsNullOrEmpty(motBase))
				{
					anim_name = string.Format(motFormat, (motIndex + i));
				}
				else
				{
					anim_name = motBase;
				}

				aac.requestAnim(anim_name, true, false, 0.0f, false);
				aac.setEnableVernierTrail(cut, true);
				aac.resetCenterScale();
				aac.resetEquipScale();

				isAnimationRequest = true;

				// アクセサリ表示
				aac.getProvider().setActiveAccessoryHomeObj(true);
			}
		}

		// タイムスケールを保持し演出再生が始まるまでポーズしたい
		lastTimeScale_ = Time.timeScale;
		// Time is frozen from activating the scene until its animator state starts, so game time
		// does not advance while the avatars take their first pose. isTimeScaleChange_ lets
		// OnDestroy undo the freeze if the coroutine stops in between.
		Time.timeScale = 0.0f;
		isTimeScaleChange_ = true;
		current.nowCut.SetActive(true);
		// ユニットアニメーションが走ってアバターの座標が構成出来るまで1フレーム待つ
		if (isAnimationRequest)
		{
			yield return null;
		}
		IsAnimationPlayTiming.Value = true;
		// The saved scale is restored before anim.Play, so the scene runs at the speed the battle
		// had before.
		Time.timeScale = lastTimeScale_;
		isTimeScaleChange_ = false;
		anim.Play(stateName);

		// 各演出特有の再生開始時処理
		bool isWaitFx = false;
		bool isEnableWait = true; // 演出終了待ちフラグ

		switch (current.nowType)
		{
			// 開始演出
			case CutType.StageStart:
				isWaitFx = true;
				playStartFuncStageStart(current);
				break;

			// 終了演出
			case CutType.StageEnd:
				isWaitFx = true;
				// StageEnd turns the generic wait off. playStartFuncStageEnd already waits for the
				// animation end and the effects, then fades out, before it returns.
				isEnableWait = false;
				yield return playStartFuncStageEnd();
				break;

			// エリア開始演出
			case CutType.AreaStart:
				isWaitFx = false;
				yield return playStartFuncAreaStart();
				break;

			// エリア終了演出
			case CutType.AreaEnd:
				isWaitFx = true;
				playStartFuncAreaEnd();
				break;

			// 全エリア終了演出
			case CutType.AreaResult:
				isWaitFx = false;
				playStartFuncAreaResult();
				break;

		}

		// アニメーションとエフェクトの終了を待つ
		if (isEnableWait)
		{
			// isAnimationEnd_g is raised by the scene's animation event through
			// endAnimationCallback. Scenes with isWaitFx also wait until BattleFxCtrl reports its
			// effects finished.
			while (!isAnimationEnd_g ||
				(isWaitFx && !BattleFxCtrl.Instance.isFinishFx()))
			{
				yield return null;
			}
		}

		// 各プレイヤーを演出中のみ見えるようにしていたエフェクトを停止する
		for (int i = 0; i < max; ++i)
		{
			// Uses the same first max entries as the placement loop, including any that were
			// skipped for a missing node.
			UnitBase player = indexList[i];
			UnitAvatarCtrl aac = player.AvatarCtrl;
			if (null != aac)
			{
				// 紐状エフェクト
				aac.setEnableVernierTrail(cut, false);
				aac.getProvider().setActiveAccessoryHomeObj(false);	// アクセサリ表示
			}
		}

		// 演出終了
		if (isEnd)
		{
			stop();
		}

		// メモリセーブ時は破棄を1フレーム待つ
		if (isSavingMemory_)
		{
			// In memory-saving mode one frame passes so that the Destroy issued inside stop takes
			// effect before the callback runs.
			yield return null;
		}

		// 終了フラグ
		isRunning_ = false;
		isRunningDemo_ = false;
		IsAnimationPlayReady.Value = false;
		IsAnimationPlayTiming.Value = false;
		isPlayEnemyDemo_ = false;

		// 終了通知
		if (null != callback)
		{
			callback();
		}
	}

	/// <summary>
	/// ステージ開始演出再生開始時処理
	/// </summary>
	/// <param name="current"></param>
	private void playStartFuncStageStart(CutWork current)
	{
		Battle battle = Battle.Instance;

		BattleAreaInfo info = battle.ProgressMan.AreaInfo;
		// ナビゲーション状況
		if (!IsSpecialDemo)
		{
			// The navigator's stage timing uses the area number from the progress manager and is
			// skipped for special start scenes.
			NavigatorManager.Instance.startStageTiming(info.areaNum);
		}

		if (enableCutDemoUI)
		{
			BattleUI.Fx.BattleFxCtrl.Instance.startFx(BattleUI.Fx.BattleFxCtrl.FxType.StageStart, null
				, null, true, true);

			Sound.Player.playSE("efx_logo_hop_up_001");
		}

		// The start prefab may carry a CutDemoEvent, which receives the camera state name cached
		// in setupStageData.
		CutDemoEvent ps = current.nowCut.GetComponent<CutDemoEvent>();
		if (null != ps)
		{
			ps.SetLinkingAnimatorPlay(stageStartCamId_);
		}

		// Fades with parameter 0 over 0.25 seconds. On completion the foreground camera is
		// disabled and, for normal scenes, the BGM info display is updated.
		Foreground.Instance.UniversalFader.play(0, 0.25f,
			() =>
			{
				// フェード完了時に前景カメラを無効化
				Foreground.Instance?.setCameraEnable(false);

				// bgm情報のフェード完了
				if (!IsSpecialDemo)
				{
					BattleUICtrl.Instance.setDispBGMInfo(null, 0.0f);
				}
			}
			, true);

		// Normal scenes start the stage BGM through the wave manager. A special scene stops the
		// battle BGM and plays its table BGM through the SE player when one is set, and plays
		// nothing extra otherwise.
		var specialBgm = getSpecialBgm();

		// BGM再生開始
		if (!IsSpecialDemo)
		{
			battle.WaveMan.requestStartBgm();
		}
		else if (!string.IsNullOrEmpty(specialBgm))
		{
			BattleSoundPlayer.Instance.stopBGM(0);

			Sound.Player.playSE(specialBgm);
		}

		// The battle starts as soon as the scene begins playing, not when it ends.
		UnitManager.Instance.startBattle();
	}

	/// <summary>
	/// ステージ終了演出再生開始時処理
	/// </summary>
	private IEnumerator playStartFuncStageEnd()
	{
		Battle battle = Battle.Instance;

		// All effects are freed before the clear jingle.
		EffectManager.Instance.freeAll(true);

		BattleFxCtrl.Instance.Fader.stop(0.25f);

		// A special end scene replaces the clear jingle with its table BGM when that name is not
		// empty.
		string jingleSE = "jgl_stage_clear";

		if (IsSpecialEndDemo)
		{
			var bgm = EndDemoTable.getBgmName(endExActressHash_);
			if (!string.IsNullOrEmpty(bgm))
			{
				jingleSE = bgm;
			}
		}

		Sound.Player.playSE(jingleSE);

		yield return null;

		// BattleMissionCompleteを再生する
		if (enableCutDemoUI)
		{
			// These timers are bound to this GameObject. The clear logo appears at 2.65 s, except
			// on the first tutorial stage, and its SE follows 0.56 s later, about 3.21 s in. The
			// perfect check runs at 3.6 s.
			Observable.Timer(System.TimeSpan.FromSeconds(BATTLE_CLEAR_DELAY_TIME))
				.Subscribe(_ =>
				{
					if (!battle.IsTutorialFirstStage)
					{
						BattleFxCtrl.Instance.startFx(BattleFxCtrl.FxType.MissionComplete, null, null, false, false);
						Observable.Timer(TimeSpan.FromSeconds(BATTLE_CLEAR_SE_DELAY_TIME))
							.Subscribe(__ =>
							{
								Sound.Player.playSE("efx_logo_hop_up_004");
							})
							.AddTo(gameObject);
					}
				})
				.AddTo(gameObject);

			// パーフェクト表示
			Observable.Timer(System.TimeSpan.FromSeconds(BATTLE_PARFECT_DELAY_TIME))
				.Subscribe(_ =>
				{
					bool isPerfect = false;

					// A perfect needs a permanent frontier stage and a hit bullet count of zero in
					// the player log.
					if (battle.Setting.IsPermanentFrontier && battle.LogMan.PlayerLog.getHitBulletCount() == 0)
					{
						isPerfect = true;
					}

					if (isPerfect)
					{
						UIPerfect.forcePlay(ref battle.Setting.perfectInfo);
					}
				})
				.AddTo(gameObject);
		}
		UnitVoiceManager.Instance.stageClear();

		// Waits for the animation end first, so presses made during the scene do not count as
		// skips.
		while (!isAnimationEnd_g)
		{
			yield return null;
		}

		var startTime = UnityEngine.Time.realtimeSinceStartup;
		var isSkip = false;
		// Then waits for the effects to finish, and a mouse press cuts this short. isSkip carries
		// that press into the next wait.
		while(!BattleFxCtrl.Instance.isFinishFx() && !isSkip)
		{
			isSkip |= Input.GetMouseButtonDown(0);
			yield return null;
		}
		// タッチから0.5秒の待機

		var cancelFlag = new BooleanDisposable();
		// A further 0.5 s wait ends early on a new press or a skip carried over. Disposing
		// cancelFlag afterwards cancels the timer if it is still pending.
		var cancel = new CancellationToken(cancelFlag);
		var wait = Observable.Timer(TimeSpan.FromSeconds(0.5f)).ToYieldInstruction(cancel).AddTo(gameObject);
		while(!wait.IsDone && !Input.GetMouseButtonDown(0) && !isSkip)
		{
			yield return null;
		}
		cancelFlag?.Dispose();
		// フェードアウトさせる

		var isExecuting = true;
		// The rule texture is reset first. The fade with parameter 1 over 0.25 s starts only when
		// that reset emits, and the coroutine loops until the fade completes.
		Foreground.Instance.UniversalFader.UniversalFadeCtrl.resetTexture(Common.UniversalFader.UniversalFadeCtrl.TexType.Rule).Subscribe(_ =>
		{
			Foreground.Instance.UniversalFader.play(1, 0.25f,
				() => { isExecuting = false; },
				true);
		});
		while (isExecuting)
		{
			yield return null;
		}
	}

	/// <summary>
	/// エリア開始演出再生開始時処理
	/// </summary>
	private IEnumerator playStartFuncAreaStart()
	{
		Battle battle = Battle.Instance;

		yield return null;

		// フェードの時間を調整できるように
		float sec = 0.25f;
		// The first area of a tutorial fades over 2 seconds instead of 0.25.
		if (battle.IsTutorial && battle.ProgressMan.IsFirstArea)
		{
			sec = 2.0f;
		}

		bool isExecuting = true;
		Foreground.Instance.UniversalFader.play(0, sec,
			() =>
			{
				// フェード完了時に前景カメラを無効化
				Foreground.Instance?.setCameraEnable(false);

				// 最初のエリア以外と特殊演出ではBGM情報を表示
				if (!battle.AreaMan.IsFirstArea || IsSpecialDemo)
				{
					BattleUICtrl.Instance.setDispBGMInfo(null, 0.0f);
				}
			}
			, true);

		// エリアBGM再生開始
		battle.WaveMan.requestStartBgm();
	}

	/// <summary>
	/// エリア終了演出再生開始時処理
	/// </summary>
	private void playStartFuncAreaEnd()
	{
		BattleFxCtrl.Instance.Fader.stop(0.25f);
	}

	/// <summary>
	/// 全エリア終了演出再生開始時処理
	/// </summary>
	private void playStartFuncAreaResult()
	{
		// In memory-saving mode an immediate fade with parameter 0 and zero duration runs as the
		// scene starts.
		if (isSavingMemory_)
		{
			Foreground.Instance.UniversalFader.play(0, 0, null, true);
		}
	}

	/// <summary>
	/// 演出再生中のアニメーションを変更
	/// </summary>
	/// <param name="stateName"></param>
	public bool changeAnimationPlay(string stateName)
	{
		// Switches the current scene's animator to another state, and returns false when no scene
		// object is current.
		if (null == cutWork_.nowCut)
		{
			return false;
		}

		// アニメーション再生
		Animator anim = cutWork_.nowCut.GetComponent<Animator>();
		anim.Play(stateName);
		return true;
	}

	/// <summary>
	/// カットインデモ演出終了
	/// </summary>
	private void stop()
	{
		// Returns early when no scene is current, so a second call after cleanup does nothing.
		// Otherwise paused units are restored, players returned, the battle camera re-enabled and
		// the scene hidden, in that order.
		if (null == cutWork_.nowCut)
		{
			return;
		}

		// ポーズ解除
		popPauseAny(pushPauseData_);

		// プレイヤーリセット
		resetPlayer();

		changeDemoCamera(null, false);

		// 演出オブジェクトを非表示
		cutWork_.nowCut.SetActive(false);

		// In memory-saving mode the instance is destroyed. cutWork_ is then emptied, so
		// changeAnimationPlay and stopAll see no current scene.
		if (isSavingMemory_)
		{
			resetPlayer(false);

			if (null != cutWork_.nowCut)
			{
				Destroy(cutWork_.nowCut);
			}
		}

		cutWork_.nowType = CutType.None;
		cutWork_.nowCut = null;
		cutWork_.baseCut = null;
	}

	/// <summary>
	/// 再生中の演出を中断する
	/// ・主に演出中に戦闘を離脱したり再開したりの演出
	/// </summary>
	public void stopAll()
	{
		// Acts only while cutWork_ holds a scene object. The boss coroutines never set one.
		if (null == cutWork_.nowCut)
		{
			return;
		}

		// StopAllCoroutines also ends boss coroutines and pending loads on this component. Their
		// callbacks never fire, and the running flags are cleared here.
		StopAllCoroutines();
		stop();
		isRunning_ = false;
		isRunningDemo_ = false;
		isRunningBossWarning_ = false;
	}

	/// <summary>
	/// 演出のフェードを止める
	/// </summary>
	public void stopFade()
	{
		BattleFxCtrl.Instance.Fader.stop(0.2f);
	}

	#region ボス演出
	/// <summary>
	/// ボス出現演出
	/// </summary>
	/// <param name="trans">カメラが追従するTransform</param>
	/// <param name="callback">演出終了時に呼び出されるコールバック</param>
	private IEnumerator requestEmergencyAlert(Transform trans, Action callback)
	{
		Battle battleInst = Battle.Instance;

		// Shares the isRunning_ queue with playMain, so a warning waits for any running scene or
		// boss sequence.
		while (isRunning_)
		{
			yield return null;
		}

		isRunning_ = true;
		isRunningDemo_ = true;
		isRunningBossWarning_ = true;

		battleInst.AreaMan.IsInAction = false;

		// The boss comes from the UnitBase passed to play. It is null for the Transform overload.
		EnemyBase enemyBase = (null != targetUnit_) ? targetUnit_.GetComponent<EnemyBase>() : null;

		WaveManager.Instance.IsWarning = true;
		setVisibleBattleGUI(false);
		inBattleDemoSetup(enemyBase);

		// 演出カメラ
		string camera = "follow_0002";
		// The enemy's first demo camera replaces follow_0002 when it exists and is not empty. The
		// defeat sequence uses the second entry instead.
		if (enemyBase != null)
		{
			var demoCameras = enemyBase.enemyParams.demoCameras;
			if (demoCameras.Count > 0 && !string.IsNullOrEmpty(demoCameras[0]))
			{
				camera = demoCameras[0];
			}
		}

		FollowupCamera followupCamera = battleInst.FollowupCam.getFollowupCamera(camera);

		IsAnimationPlayReady.Value = true;
		IsAnimationPlayTiming.Value = true;

		isPlaying_ = true;
		// isPlaying_ is cleared by the follow camera's completion callback and gates the camera
		// wait below.
		battleInst.FollowupCam.requestPlay(camera, trans, Vector3.zero, 0.0f, null, () => { isPlaying_ = false; });

		int handle = Sound.Player.playSE("jingle_0003");

		if (null != enemyBase && enemyBase.enemyParams != null)
		{
			NavigatorManager.Instance.enemyAppearanceTiming(enemyBase.enemyParams.type, enemyBase.enemyParams.enemyId, enemyBase.enemyParams.model);
		}

		// Timeline: the jingle plays for 2.0 s, then 0.2 s pass, the EmergencyAlert effect starts,
		// 0.6 s more pass, and an instant black fade covers the screen. WaitForSeconds follows
		// Time.timeScale.
		yield return new WaitForSeconds(2.0f);

		Sound.Player.stopSE(handle);

		yield return new WaitForSeconds(0.2f);

		if (null != BattleFxCtrl.Instance)
		{
			BattleFxCtrl.Instance.startFx(BattleFxCtrl.FxType.EmergencyAlert, null, null, false, true);
		}

		yield return new WaitForSeconds(delayPopUpSklWinTime_g);

		BattleFxCtrl.Instance.Fader.play(Color.black, 0.0f, null, false, true);

		// カメラ演出終了待ち
		while (isPlaying_)
		{
			yield return null;
		}

		// Garbage collection starts now and runs while units are restored. Its completion is
		// awaited before the screen fades back in.
		var gcWait = RegularGarbageCollector.gcCollectAsync().ToYieldInstruction();

		// ボスを出現位置に戻す
		if (battleInst.ProgressMan.IsEnableResetBossPosition && null != enemyBase)
		{
			enemyBase.transform.position = enemyBase.SpawnPosition;
		}

		// Players face the boss's position when an enemy is known, and otherwise keep their own
		// forward direction.
		inBattleDemoRelease(true, true, (null != enemyBase) ? enemyBase.transform.position : (Vector3?)null);

		if (battleInst.IsTutorial)
		{
			// In tutorials every player is made unable to die after the warning.
			setAllPlayerEnableDeath(false);
		}

		setVisibleBattleGUI(true);
		WaveManager.Instance.IsWarning = false;
		battleInst.AreaMan.IsInAction = true;
		BattleCameraCtrl.Instance.resetCamera(Vector3.zero);

		while (!gcWait.IsDone)
		{
			yield return null;
		}

		// After the optional fadeinWait, the black fader stops over fadeinTime, and the boss
		// status appears when it finishes.
		if (followupCamera.fadeinWait > 0.0f)
		{
			yield return new WaitForSeconds(followupCamera.fadeinWait);
		}

		BattleFxCtrl.Instance.Fader.stop(followupCamera.fadeinTime, () =>
		{
			BattleUICtrl.Instance.showBossStatus();
		});

		// 終了フラグ
		isRunning_ = false;
		isRunningDemo_ = false;
		isRunningBossWarning_ = false;
		IsAnimationPlayReady.Value = false;
		IsAnimationPlayTiming.Value = false;
		isPlayEnemyDemo_ = false;
		// isFinishBossWarning_ stays true until clearAreaData, reset or OnDestroy clears it.
		// Together with isPlayEnemyDemo_ it drives IsWaitTargetDestruction.
		isFinishBossWarning_ = true;

		// 終了通知
		if (null != callback)
		{
			callback();
		}
	}

	/// <summary>
	/// ボス霧散演出
	/// </summary>
	/// <param name="trans">カメラが追従するTransform</param>
	/// <param name="callback">演出終了時に呼び出されるコールバック</param>
	private IEnumerator targetEscape(Transform trans, Action callback)
	{
		// Runs the defeat sequence with escape true, which skips the navigator call and the
		// TargetDestruction effect.
		yield return targetDestruction(trans, callback, true);
	}

	/// <summary>
	/// ボス撃破演出
	/// </summary>
	/// <param name="trans">カメラが追従するTransform</param>
	/// <param name="callback">演出終了時に呼び出されるコールバック</param>
	/// <param name="escape">霧散かどうか</param>
	private IEnumerator targetDestruction(Transform trans, Action callback, bool escape = false)
	{
		Battle battleInst = Battle.Instance;
		AreaManager areaMan = battleInst.AreaMan;

		// The black fade is applied before waiting for a running scene to end, and one frame
		// passes before that wait starts.
		BattleFxCtrl.Instance.Fader.play(Color.black, 0.0f, null, false, true);

		yield return null;

		while (isRunning_)
		{
			yield return null;
		}

		EnemyBase enemyBase = (null != targetUnit_) ? targetUnit_.GetComponent<EnemyBase>() : null;
		// Bad statuses on the target unit are reset before the sequence starts.
		targetUnit_?.BadStatusCtrl?.reset();

		isRunning_ = true;
		isRunningDemo_ = true;
		isRunningBossWarning_ = false;

		areaMan.IsInAction = false;
		// The last-wave slow effect is skipped and slow motion ended. Players can neither take
		// damage nor die during the sequence.
		areaMan.IsSkipLastWaveSlowEffect = true;
		areaMan.skipFinishLastWave();
		areaMan.EndSlowMotion();
		areaMan.setAllPlayerEnableDamage(false);
		areaMan.setAllPlayerEnableDeath(false);
		areaMan.IsBossDestroyed = true;

		WaveManager.Instance.IsWarning = true;
		setVisibleBattleGUI(false);
		inBattleDemoSetup(enemyBase);

		// 演出カメラ
		string camera = "follow_0002";
		if (enemyBase != null)
		{
			var demoCameras = enemyBase.enemyParams.demoCameras;
			// The second demo camera entry, when present and not empty, replaces follow_0002.
			if (demoCameras.Count > 1 && !string.IsNullOrEmpty(demoCameras[1]))
			{
				camera = demoCameras[1];
			}
		}

		IsAnimationPlayReady.Value = true;
		IsAnimationPlayTiming.Value = true;

		isPlaying_ = true;
		battleInst.FollowupCam.requestPlay(camera, trans, Vector3.zero, 0.0f, null, () => { isPlaying_ = false; });

		FollowupCamera followupCamera = battleInst.FollowupCam.getFollowupCamera(camera);
		if (followupCamera.fadeinWait > 0.0f)
		{
			yield return new WaitForSeconds(followupCamera.fadeinWait);
		}

		// After fadeinWait, the fader goes to clear over fadeinTime.
		BattleFxCtrl.Instance.Fader.play(Color.clear, followupCamera.fadeinTime, null, false, true);

		if (!escape)
		{
			if (null != enemyBase)
			{
				NavigatorManager.Instance.defeatedBossTiming(enemyBase.enemyParams.enemyId);
			}

			BattleFxCtrl.Instance.startFx(BattleFxCtrl.FxType.TargetDestruction, null, null, true, true);
		}

		// Waits so that about 4 s pass after the camera request. For example, a fadeinWait of 1.5
		// gives 1.5 s plus 2.5 s.
		yield return new WaitForSeconds(4.0f - followupCamera.fadeinWait);

		// A white fade over 1 s follows. The loop then waits for the effects to finish and, while
		// the boss is still active, for the camera to finish as well.
		BattleFxCtrl.Instance.Fader.play(Color.white, 1.0f, null, false, true);

		// ボスの演出とエフェクトの終了待ち
		while ((null != enemyBase && enemyBase.isActive && isPlaying_) || !BattleFxCtrl.Instance.isFinishFx())
		{
			yield return null;
		}

		MapManager mapMan = Battle.Instance?.ProgressMan?.AreaMan?.MapMan;
		if (null != mapMan)
		{
			mapMan.setActiveAuraSky(false);
		}

		// This collection is not awaited, unlike the one in the warning sequence.
		RegularGarbageCollector.gcCollectAsync().Subscribe();

		battleInst.FollowupCam.breakFollowup();

		// With isUnitAttitude false, players stay where they are and control is re-enabled. Damage
		// and death are disabled again right after the release.
		inBattleDemoRelease(false, true, null);
		areaMan.setAllPlayerEnableDamage(false);
		areaMan.setAllPlayerEnableDeath(false);
		WaveManager.Instance.IsWarning = false;
		BattleCameraCtrl.Instance.resetCamera(Vector3.zero);

		// 終了フラグ
		isRunning_ = false;
		isRunningDemo_ = false;
		IsAnimationPlayReady.Value = false;
		IsAnimationPlayTiming.Value = false;
		isPlayEnemyDemo_ = false;

		// 終了通知
		if (null != callback)
		{
			callback();
		}
	}

	/// <summary>
	/// 戦闘中演出の開始準備
	/// </summary>
	/// <param name="exclusionEnemy">ポーズから除外する敵</param>
	private void inBattleDemoSetup(EnemyBase exclusionEnemy)
	{
		UnitManager unitMan = Battle.Instance.UnitMan;

		// Stops the warning, removes SP points, hides speed particles, stops every SE and aborts
		// player actions before pausing.
		Battle.Instance.ProgressMan.stopWarning();
		immediateTerminationSPPoint();
		speedParticleDisable();
		Sound.Player.stopAllSE();
		unitMan.abortPlayerUnitAction();

		// Only gimmick visibility is set here. isVisibleDefense keeps the value left by the last
		// playMain.
		pushPauseData_.excludeEnemy = (null != exclusionEnemy) ? exclusionEnemy.UnitBase : null;
		pushPauseData_.isVisibleGimmick = false;
		pushPauseAny(pushPauseData_);

		var playerList = unitMan.getPlayerSortList();
		WaveManager waveMan = WaveManager.Instance;
		// Every player returns to its slot pose under UnitManager. With isOtherUnitOnly false,
		// every avatar is hidden, the front player's included.
		for (int i = 0; i < playerList.Count; ++i)
		{
			var player = playerList[i];

			setAttitudePlayerUnit(player, unitMan.transform,
								  waveMan.getPlayerPos(player.objId.PlayerSlot),
								  waveMan.getPlayerRot(player.objId.PlayerSlot),
								  true, true);
			setMoveParamResetPlayerUnit(player.MoveCtrl);
			setLookAtPlayerUnit(player, Vector3.forward);
			setEnablePlayerUnit(player, false);
			setVisiblePlayerUnit(player, false, false, false);
		}
	}

	/// <summary>
	/// 戦闘中演出の後片付け
	/// </summary>
	/// <param name="isUnitAttitude">プレイヤーを初期位置に戻すか</param>
	/// <param name="isUnitEnable">プレイヤーの操作を有効にするか</param>
	/// <param name="targetPosition">プレイヤーに向かせる位置</param>
	private void inBattleDemoRelease(bool isUnitAttitude = true, bool isUnitEnable = true, Vector3? targetPosition = null)
	{
		UnitManager unitMan = Battle.Instance.UnitMan;
		WaveManager waveMan = WaveManager.Instance;

		// Restores whatever inBattleDemoSetup paused, using the same shared PushPauseData.
		popPauseAny(pushPauseData_);

		var playerList = unitMan.getPlayerSortList();
		for (int i = 0; i < playerList.Count; ++i)
		{
			var player = playerList[i];

			if (isUnitAttitude)
			{
				setAttitudePlayerUnit(player, unitMan.transform,
									  waveMan.getPlayerPos(player.objId.PlayerSlot),
									  waveMan.getPlayerRot(player.objId.PlayerSlot),
									  true, true);
			}

			player.AvatarCtrl?.resetEquipScale();

			setMoveParamResetPlayerUnit(player.MoveCtrl);

			// The direction points from the player's current position toward targetPosition, or is
			// the player's forward when no target is given.
			Vector3 direction = targetPosition.HasValue ? targetPosition.Value - player.transform.position : player.transform.forward;
			setLookAtPlayerUnit(player, direction);

			// First every avatar is shown, then reserve and supporter avatars are hidden again
			// unless the supporter is active. Only the front unit and an active supporter stay
			// visible.
			setVisiblePlayerUnit(player, true, false, false);
			setVisiblePlayerUnit(player, false, true, true);
			setEnablePlayerUnit(player, isUnitEnable);

			player.AvatarCtrl.requestAnim("a01", false, false, 0.2f, false);
		}
	}

	/// <summary>
	/// 全プレイヤーの死亡可否を設定する
	/// </summary>
	/// <param name="status">死亡可能かどうか</param>
	private void setAllPlayerEnableDeath(bool status)
	{
		var playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for (int i = 0; i < playerList.Count; ++i)
		{
			UnitBase player = playerList[i];
			UnitMainCtrl mainCtrl = player.MainCtrl;
			// Receivers can never die, whatever status is. Every other player takes status.
			if (null != mainCtrl && mainCtrl.Receiver)
			{
				player.EnableDead = false;
			}
			else
			{
				player.EnableDead = status;
			}
		}
	}
	#endregion ボス演出

	#region アニメイベント紐付け

    /// <summary>
    /// アニメイベント紐付け
    /// </summary>
    private void setupAnimatorEvent()
	{
		// CutDemoEvent holds these hooks as static fields, so only one manager's handlers are
		// attached at a time. The latest Start wins, and OnDestroy's clearAnimatorEvent removes
		// them.
		CutDemoEvent.soundEventCallback = cutDemoPlaySe;
		CutDemoEvent.voiceEventCallback = cutDemoPlayVoice;
		CutDemoEvent.specialStartVoiceEventCallback = cutStartDemoSpecialPlayVoice;
		CutDemoEvent.specialEndVoiceEventCallback = cutEndDemoSpecialPlayVoice;
		CutDemoEvent.endAnimationCallback = endAnimationCallback;
		CutDemoEvent.playBlink = playBlink;
		CutDemoEvent.avatarFlashOnCallback = avatarFlashOn;
		CutDemoEvent.avatarFlashOffCallback = avatarFlashOff;
		CutDemoEvent.avatarTransAmOnCallback = avatarTransAmOn;
		CutDemoEvent.avatarTransAmOffCallback = avatarTransAmOff;
		CutDemoEvent.avatarTransAmIntervalCallback = avatarTransAmInterval;
		CutDemoEvent.avatarTransAmKeepCallback = avatarTransAmKeep;
	}
	#endregion

	#region カットイン演出SE・ボイス
    /// <summary>
    /// 演出用SE再生処理
    /// </summary>
    /// <param name="slot">プレイヤースロット</param>
    static void cutDemoPlaySe(CutDemoEvent.PlayerSlot slot, int se)
	{
		// パラメータテーブルからSE名を取得して再生する

		var param = Singleton<Cutdemo_ParameterTableAccessor>.Instance;
		var battle = Battle.Instance;

		// プレイヤーのインデックス
		int playerIndex = (int)slot - 1;

		// The event number picks the table row. For example, event 7 reads pattern se_0007, and
		// its arg0 is the direct SE name.
		string pattern = string.Format("se_{0:D4}", se);
		string baseResourceName = param.getArg0(pattern);
		string resourceName = baseResourceName;

		// For PlayerSlot None the table name is played as is, with no player check.
		if (slot != CutDemoEvent.PlayerSlot.None)
		{
			if (!battle.isExistPlayer(playerIndex))
			{
				// 戦闘に存在しない
				return;
			}
			else
			{
				// If the table gives no direct name, the name comes from the arg1 list at the
				// player's collaboration leg index. A negative index leaves the name empty.
				// None skips both the existence check and the fallback.
				if (string.IsNullOrEmpty(resourceName))
				{
					var arg1 = param.getArg1(pattern);
					var legId = battle.getCollaboLegListIndex(playerIndex);

					if (legId >= 0)
					{
						resourceName = arg1[legId];
					}
				}
			}
		}

		Sound.Player.playSE(resourceName);
	}

	/// <summary>
	/// キャラボイスの再生
	/// </summary>
	/// <param name="slot">プレイヤースロット</param>
	static void cutDemoPlayVoice(CutDemoEvent.PlayerSlot slot, int voice)
	{
		// Slot minus one must name an existing player, or nothing plays.
		int playerSlot = (int)slot - 1;

		var battle = Battle.Instance;

		if (!battle.isExistPlayer(playerSlot))
		{
			// プレイヤーキャラが存在しない場合は再生しない
			return;
		}

		string pattern = string.Format("voice_{0:D4}", voice);
		string resourceName = Singleton<Cutdemo_ParameterTableAccessor>.Instance.getArg0(pattern);

		// When no player object is found, the voice plays with actress id 0.
		uint exActressId = 0;
		var player = UnitManager.Instance.getPlayer(playerSlot);
		if (null != player)
		{
			exActressId = player.MainCtrl.ExActressId;
		}

		AliceVoicePlayer.Instance.playVoice(exActressId, AliceVoicePlayer.AssetType.Battle, resourceName);
	}

	/// <summary>
	/// ミッションスタートの特別演出のボイス再生
	/// ミッションスタート特別演出以外では使われない想定
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="number"></param>
	static void cutStartDemoSpecialPlayVoice(CutDemoEvent.PlayerSlot slot, int number)
	{
		// Static, so the live manager is reached through Battle.Instance.AreaMan.CutMan, and only
		// special start scenes continue.
		var battle = Battle.Instance;
		var areaMan = battle.AreaMan;
		var naviman = NavigatorManager.Instance;

		if (null == naviman)
		{
			return;
		}

		if (null == areaMan)
		{
			return;
		}

		var cutMan = areaMan.CutMan;
		if (null == cutMan)
		{
			return;
		}

		if (!cutMan.IsSpecialDemo)
		{
			return;
		}

		// stage番号に合わせたインデックス
		int startDemoNum = battle.NowStageDataLine.startDemoNum - 1;

		// The voice ids, delays and post-playback times are parallel lists read for the stored
		// start hash.
		var table = battle.ActressStartDemoTable;

		uint exActressHash = cutMan.StartDemoExActressHash;

		var arg0 = table.getVoiceIds(exActressHash)?.toArray();
		var arg1 = table.getVoiceDelayTimes(exActressHash)?.toArray();
		var arg2 = table.getTimeAfterPlayback(exActressHash)?.toArray();

		// startDemoNum is one-based, so startDemoNum 2 picks entry 1 of each list. A missing voice
		// id ends the call, while a missing delay or post time falls back to 0.
		if (null == arg0 || arg0.Length == 0 || arg0.Length <= startDemoNum)
		{
			return;
		}

		string voiceId = arg0[startDemoNum];
		float delay = 0.0f;
		float postDelay = 0.0f;

		if (null != arg1 && arg1.Length > 0 && arg1.Length > startDemoNum)
		{
			delay = arg1[startDemoNum];
		}

		if (null != arg2 && arg2.Length > 0 && arg2.Length > startDemoNum)
		{
			postDelay = arg2[startDemoNum];
		}

		naviman.playSituationSpecialVoice(SituationType.StartQuest, voiceId, delay, postDelay, cutMan.getSpecialDemoVoiceACBFileName());
	}

	/// <summary>
	/// ミッションエンドのスペシャル演出のボイス再生
	/// ミッションエンドスペシャル演出以外では使われない想定
	/// </summary>
	/// <param name="slot"></param>
	/// <param name="number"></param>
	static void cutEndDemoSpecialPlayVoice(CutDemoEvent.PlayerSlot slot, int number)
	{
		var battle = Battle.Instance;
		var areaMan = battle.AreaMan;
		var naviman = NavigatorManager.Instance;

		if (null == naviman)
		{
			return;
		}

		if (null == areaMan)
		{
			return;
		}

		var cutMan = areaMan.CutMan;
		if (null == cutMan)
		{
			return;
		}

		if (!cutMan.IsSpecialEndDemo)
		{
			return;
		}

		// stage番号に合わせたインデックス
		int startDemoNum = battle.NowStageDataLine.startDemoNum - 1;

		// Same steps as the start version, but reading the end table with EndDemoExActressHash.
		// The situation type and ACB file arguments are the same as in the start version.
		var table = battle.ActressEndDemoTable;

		uint exActressHash = cutMan.EndDemoExActressHash;

		var arg0 = table.getVoiceIds(exActressHash)?.toArray();
		var arg1 = table.getVoiceDelayTimes(exActressHash)?.toArray();
		var arg2 = table.getTimeAfterPlayback(exActressHash)?.toArray();

		if (null == arg0 || arg0.Length == 0 || arg0.Length <= startDemoNum)
		{
			return;
		}

		string voiceId = arg0[startDemoNum];
		float delay = 0.0f;
		float postDelay = 0.0f;

		if (null != arg1 && arg1.Length > 0 && arg1.Length > startDemoNum)
		{
			delay = arg1[startDemoNum];
		}

		if (null != arg2 && arg2.Length > 0 && arg2.Length > startDemoNum)
		{
			postDelay = arg2[startDemoNum];
		}

		naviman.playSituationSpecialVoice(SituationType.StartQuest, voiceId, delay, postDelay, cutMan.getSpecialDemoVoiceACBFileName());
	}

	/// <summary>
	/// カットインデモ演出終了通知
	/// </summary>
	static void endAnimationCallback(int number)
	{
		// Static animation-event target. It reaches the live manager through
		// Battle.Instance.CutMan to read cutWork_.
		if (null != Battle.Instance.CutMan)
		{
			var cutWork = Battle.Instance.CutMan.cutWork_;

			// ステージ開始演出とメモリセーブ時のエリア終了演出はフェードアウトしてから終了
			if (cutWork.nowType == CutType.StageStart ||
				(isSavingMemory_ && (cutWork.nowType == CutType.AreaEnd)))
			{
				// The fade with parameter 1 over 0.25 s must complete before isAnimationEnd_g
				// turns true, so playMain's end wait lasts that much longer.
				Foreground.Instance.UniversalFader.play(1, 0.25f,
					() => { isAnimationEnd_g = true; }
					, true);
			}
			else
			{
				// 即時終了
				isAnimationEnd_g = true;
			}
		}
	}

	/// <summary>
	/// アニメイベント紐付け解除
	/// </summary>
	private void clearAnimatorEvent()
	{
		CutDemoEvent.soundEventCallback = null;
		CutDemoEvent.voiceEventCallback = null;
		CutDemoEvent.specialStartVoiceEventCallback = null;
		CutDemoEvent.specialEndVoiceEventCallback = null;
		CutDemoEvent.endAnimationCallback = null;
		CutDemoEvent.playBlink = null;
		CutDemoEvent.avatarFlashOnCallback = null;
		CutDemoEvent.avatarFlashOffCallback = null;
		CutDemoEvent.avatarTransAmOnCallback = null;
		CutDemoEvent.avatarTransAmOffCallback = null;
		CutDemoEvent.avatarTransAmIntervalCallback = null;
		CutDemoEvent.avatarTransAmKeepCallback = null;
	}
	#endregion

	//==============================================================================
	// プロパティ
	//==============================================================================
	#region プロパティ
	public bool IsRunning
	{
		get { return isRunning_; }
	}

	public bool IsRunningBossWarning
	{
		get { return isRunningBossWarning_; }
	}

    /// <summary>
    /// ウォーニング終了後の演出再生終了時に使う
    /// </summary>
    public void setPlayDemoStatus(bool status)
    {
        isPlayEnemyDemo_ = status;
        // When the warning has finished and the enemy scene is still marked as playing, player
        // damage is turned off.
        if (IsWaitTargetDestruction)
        {
            AreaManager areaManager = Battle.Instance?.AreaMan;
            if (null != areaManager)
            {
                areaManager.setAllPlayerEnableDamage(false);
            }
        }
    }

	public bool IsWaitTargetDestruction
	{
		get // warning終わった　かつ　ウォーニングからの演出が終わってない
		{
			return isFinishBossWarning_ && isPlayEnemyDemo_;
		}
	}

	public string AreaResultDemoId2
	{
		get
		{
			return areaResultDemoId2_;
		}
	}
	#endregion プロパティ

	// 紐状パーツの点滅演出
	#region 紐周りの処理
	/// <summary>
	/// パーツ点滅中かどうか
	/// </summary>
	public bool IsBlinkParts
	{
		get { return isArmBlink_ || isLegBlink_; }
	}

	/// <summary>
	/// パーツ点滅
	/// </summary>
	/// <param name="isArm"></param>
	/// <param name="sec"></param>
	public void playBlink(bool isArm, float sec)
	{
		// Animation-event entry point: arm blinks drive the first skill, and leg blinks drive the
		// second.
		if (isArm)
		{
			playBlinkArmGear(sec);
		}
		else
		{
			playBlinkLegGear(sec);
		}
	}

	/// <summary>
	/// アバター発光開始 AvatarFlashOnイベントの発火時再生処理
	/// </summary>
	/// <param name="color">光らせる色</param>
	public void avatarFlashOn(UnitSkillCtrl.ColorType color)
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		if (unit != null && unit.gameObject != null)
		{
			// The shared stop handle is disposed to end any running shine, then reset for reuse as
			// the new shine's cancellation token. The serial holder drops its old subscription
			// before it takes the new one.
			avatarFlashStopHandle_.Dispose();
			avatarFlashStopHandle_.reset();
			avatarFlashDisposable_.Disposable = null;
			avatarFlashDisposable_.Disposable = unit?.AvatarCtrl?.playShining(
			UnitSkillCtrl.getFlashColor(color),
			new CancellationToken(avatarFlashStopHandle_)
			).Subscribe()
			.AddTo(unit.gameObject);
		}
	}

	/// <summary>
	/// アバター発光終了 AvatarFlashOffイベントの発火時再生処理
	/// </summary>
	public void avatarFlashOff()
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		if (unit != null && unit.gameObject != null)
		{
			// Stopping only disposes the handle, which cancels the running shine through its
			// token. The handle is reset on the next avatarFlashOn.
			avatarFlashStopHandle_?.Dispose();
		}
	}

	/// <summary>
	/// アバター加速中発光色開始、半透明膜
	/// </summary>
	/// <param name="color"></param>
	public void avatarTransAmOn(int color)
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		if (unit != null && unit.gameObject != null)
		{
			var colorParam = UnitSkillCtrl.getColorParams(color);
			unit.MainCtrl?.setEnableAvatarSpTransAmEffect(true, colorParam.color, (TransAmClone.EffectType)colorParam.effectType);
		}
	}

	/// <summary>
	/// アバター加速中発光色終了、半透明膜
	/// </summary>
	public void avatarTransAmOff()
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		if (unit != null && unit.gameObject != null)
		{
			unit.MainCtrl?.setEnableAvatarSpTransAmEffect(false);
		}
	}

	/// <summary>
	/// アバター加速中発光の間隔設定
	/// </summary>
	/// <param name="sec"></param>
	public void avatarTransAmInterval(float sec)
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		if (unit != null && unit.gameObject != null)
		{
			unit.MainCtrl?.setTransAmInterval(sec);
		}
	}

	/// <summary>
	/// アバター加速中発光の持続時間設定
	/// </summary>
	/// <param name="sec"></param>
	public void avatarTransAmKeep(float sec)
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		if (unit != null && unit.gameObject != null)
		{
			unit.MainCtrl?.setTransAmKeep(sec);
		}
	}

	/// <summary>
	/// ボディパーツ点滅
	/// </summary>
	/// <param name="sec"></param>
	public void playBlinkBodyGear(float sec)
	{
		var unit = UnitManager.Instance?.getCurrentPlayer();
		// Passes white and sec to the body blink controller. With no current player the holder
		// receives null, which disposes any earlier body blink.
		bodyBlinkDisposable_.Disposable = unit?.AvatarCtrl?.BodyBlinkCtrl.play(Color.white, sec).Subscribe();
	}

	/// <summary>
	/// 腕パーツ点滅とスキルウィンドウ演出
	/// </summary>
	/// <param name="sec"></param>
	public void playBlinkArmGear(float sec)
	{
		var ui = BattleUICtrl.Instance;
		if (ui == null)
		{
			return;
		}

		// If the first skill window is not enabled, the window is played with true and no blink
		// happens. With no button color the window is played with false, and again no blink
		// happens.
		if (ui.enableSkillWindow(UISkillButton.SkillType.First) == false)
		{
			ui.playSkillWindow(UISkillButton.SkillType.First, true);
			return;
		}

		var color = ui.getSkillButtonColor(UISkillButton.SkillType.First);
		if (color == null)
		{
			ui?.playSkillWindow(UISkillButton.SkillType.First, false);
			return;
		}

		// Otherwise the arm blink runs with delayPopUpSklWinTime_g (0.6) as its time argument, and
		// isArmBlink_ clears when that stream completes. The window opens after 0.3 s, and
		// stopSkillWindow runs after sec seconds.
		isArmBlink_ = true;
		var unit = UnitManager.Instance?.getCurrentPlayer();
		armBlinkDisposable_.Disposable = unit?.AvatarCtrl?.ArmBlinkCtrl.play(color.Value, delayPopUpSklWinTime_g).Subscribe(_ => { }, () => { isArmBlink_ = false; });

		// Both timers are bound to this GameObject and check the UI object again before using it.
		Observable.Timer(TimeSpan.FromSeconds(skillIconPopupDelayTime_g))
			.Subscribe(_ =>
			{
				if (ui != null && ui.gameObject != null)
				{
					ui.playSkillWindow(UISkillButton.SkillType.First, false);
				}
			})
			.AddTo(gameObject);
		Observable.Timer(TimeSpan.FromSeconds(sec))
			.Subscribe(_ =>
			{
				if (ui != null && ui.gameObject != null)
				{
					ui.stopSkillWindow();
				}
			})
			.AddTo(gameObject);
	}

	/// <summary>
	/// 脚パーツ点滅とスキルウィンドウ演出
	/// </summary>
	/// <param name="sec"></param>
	public void playBlinkLegGear(float sec)
	{
		var ui = BattleUICtrl.Instance;
		if (ui == null)
		{
			return;
		}

		// Mirrors playBlinkArmGear for the second skill, the leg blink controller and isLegBlink_.
		if (ui.enableSkillWindow(UISkillButton.SkillType.Second) == false)
		{
			ui.playSkillWindow(UISkillButton.SkillType.Second, true);
			return;
		}

		var color = ui.getSkillButtonColor(UISkillButton.SkillType.Second);
		if (color == null)
		{
			ui?.playSkillWindow(UISkillButton.SkillType.Second, false);
			return;
		}

		isLegBlink_ = true;
		var unit = UnitManager.Instance?.getCurrentPlayer();
		legBlinkDisposable_.Disposable = unit?.AvatarCtrl?.LegBlinkCtrl.play(color.Value, delayPopUpSklWinTime_g).Subscribe(_ => { }, () => { isLegBlink_ = false; });

		Observable.Timer(TimeSpan.FromSeconds(skillIconPopupDelayTime_g))
			.Subscribe(_ =>
			{
				if (ui != null && ui.gameObject != null)
				{
					ui.playSkillWindow(UISkillButton.SkillType.Second, false);
				}
			})
			.AddTo(gameObject);
		Observable.Timer(TimeSpan.FromSeconds(sec))
			.Subscribe(_ =>
			{
				if (ui != null && ui.gameObject != null)
				{
					ui.stopSkillWindow();
				}
			})
			.AddTo(gameObject);
	}
	#endregion

	//==============================================================================
	// ミッションスタートとミッションエンドの処理
	//==============================================================================

	#region スタートデモ	
	/// <summary>
	/// ミッションスタート特別演出用テーブル
	/// </summary>
	private Actress_Stage_DemoTableAccessor StartDemoTable
	{
		get
		{
			return Battle.Instance.ActressStartDemoTable;
		}
	}
	#endregion

	#region エンドデモ
	/// <summary>
	/// ミッションエンド特別演出用テーブル
	/// </summary>
	private Actress_Stage_DemoTableAccessor EndDemoTable
	{
		get
		{
			return Battle.Instance.ActressEndDemoTable;
		}
	}
	#endregion エンドデモ

	#region スタートデモ・エンドデモ共通便利関数

    /// <summary>
    /// スタートデモの女優IDハッシュ値
    /// </summary>
    public uint StartDemoExActressHash
	{
		get
		{
			return exActressHash_;
		}
	}

	/// <summary>
	/// 特殊演出かどうか
	/// </summary>
	public bool IsSpecialDemo
	{
		get
		{
			// Uses the start hash stored by setupStageData, not any hash passed to the getters
			// below.
			return StartDemoTable.isSpecialDemo(exActressHash_);
		}
	}

	/// <summary>
	/// エンドデモの女優IDハッシュ値
	/// </summary>
	public uint EndDemoExActressHash
	{
		get
		{
			return endExActressHash_;
		}
	}

    /// <summary>
    /// エンドデモが特殊演出かどうか
    /// </summary>
    /// <param name="exActressHash"></param>
    /// <returns></returns>
    public bool isSpecialEndDemo(uint exActressHash)
	{
		return EndDemoTable.isSpecialDemo(exActressHash);
	}
	/// <summary>
	/// 現在のエンドデモが特殊演出かどうか
	/// </summary>
	public bool IsSpecialEndDemo
	{
		get
		{
			return isSpecialEndDemo(endExActressHash_);
		}
	}

	/// <summary>
	/// 特殊演出の特別BGMファイル
	/// </summary>
	/// <returns></returns>
	public string getSpecialBgm()
	{
		if (!IsSpecialDemo)
		{
			return null;
		}

		return StartDemoTable.getBgmName(exActressHash_);
	}

	/// <summary>
	/// ミッションスタート演出の演出ファイルを取得
	/// </summary>
	/// <returns>演出ファイル名</returns>
	public string getStageStartCutDemo(uint exActressHash)
	{
		// Returns the default file unless the stored start hash is special. In that case the
		// passed hash reads the table.
		string cutFName = "cut_StageStart_001";
		if (IsSpecialDemo)
		{
			cutFName = StartDemoTable.getCutFile(exActressHash);
		}

		return cutFName;
	}

	public string getSpecialDemoVoiceACBFileName()
	{
		// A zero start hash means there is no special voice file and gives null.
		if(exActressHash_ == 0)
		{
			return null;
		}

		return Singleton<Actress_VoiceTableAccessor>.Instance.getBattleAcbFile(exActressHash_);
	}

	/// <summary>
	/// ミッションスタート演出の演出開始アニメーション名を取得
	/// </summary>
	/// <returns>演出開始アニメーション名</returns>
	public string getStageStartState(uint exActressHash)
	{
		if (IsSpecialDemo)
		{
			return StartDemoTable.getAnimStateName(exActressHash);
		}

		int startDemoNum = Battle.Instance.NowStageDataLine.startDemoNum;

		// startDemoNum 2 to 4 maps to rows 1 to 3, so 3 gives cut_StageStart_001_root_anim_03. The
		// value 1, zero, negative values and anything above 4 use row 0.
		int index = (startDemoNum > 1 && startDemoNum <= stageStartNum_s) ? startDemoNum - 1 : 0;

		return stateNameList_[index, 0];
	}

	/// <summary>
	/// ミッションスタート演出のカメラアニメーション名を取得
	/// </summary>
	/// <param name="exActressHash">女優ハッシュ</param>
	/// <returns></returns>
	public string getStageStartCamState(uint exActressHash)
	{
		if (IsSpecialDemo)
		{
			return StartDemoTable.getCamStateName(exActressHash);
		}

		int startDemoNum = Battle.Instance.NowStageDataLine.startDemoNum;

		int index = (startDemoNum > 1 && startDemoNum <= stageStartNum_s) ? startDemoNum - 1 : 0;

		// Same row choice as getStageStartState, reading the camera column instead.
		return stateNameList_[index, 1];
	}

	/// <summary>
	/// ミッションエンド演出の演出ファイルを取得
	/// </summary>
	/// <returns>演出ファイル名</returns>
	public string getStageEndCutDemo()
	{
		return "cut_StageEnd_002";
	}

	/// <summary>
	/// ミッションエンド演出の演出ファイルを取得
	/// </summary>
	/// <returns></returns>
	public string getStageEndCutDemo(uint exactressHash)
	{
		if (isSpecialEndDemo(exactressHash))
		{
			return EndDemoTable.getCutFile(exactressHash);
		}
		else
		{
			return "cut_StageEnd_002";
		}
	}

	/// <summary>
	/// ミッションエンド演出の演出開始アニメーション名を取得
	/// </summary>
	/// <returns>演出開始アニメーション名</returns>
	public string getStageEndState()
	{
		return "cut_StageEnd_002_root";
	}

	/// <summary>
	/// エリア開始演出の演出ファイルを取得
	/// </summary>
	/// <param name="area"></param>
	/// <returns></returns>
	public string getAreaStartCutDemo(int area)
	{
		return "cut_AreaStart_001";
	}

	/// <summary>
	/// エリア開始演出の演出開始アニメーション名を取得
	/// </summary>
	/// <returns></returns>
	public string getAreaStartState()
	{
		return "cut_AreaStart_001_root";
	}

	/// <summary>
	/// エリア終了演出の演出ファイルを取得
	/// </summary>
	/// <returns></returns>
	public string getAreaEndCutDemo(int area)
	{
		return "cut_AreaEnd_001";
	}

	/// <summary>
	/// エリア終了演出の演出開始アニメーション名を取得
	/// </summary>
	/// <returns></returns>
	public string getAreaEndState()
	{
		return "cut_AreaEnd_001_root";
	}

	/// <summary>
	/// 全エリア終了演出の演出ファイルを取得
	/// </summary>
	/// <returns></returns>
	public string getAreaResultCutDemo()
	{
		int areaResultNum = Battle.Instance.NowStageDataLine.areaResultNum;

		// A nonzero areaResultForceFileId_s replaces the stage value. The number is then clamped
		// and written with three digits.
		if (areaResultForceFileId_s != 0)
		{
			areaResultNum = areaResultForceFileId_s;
		}

		// Out-of-range values fall back to 1. For example, 12 lies outside 1 to 8 and gives
		// cut_AreaResult_001.
		int index = (areaResultNum >= 1 && areaResultNum <= areaResultNum_s) ? areaResultNum : 1;

		return string.Format("cut_AreaResult_{0}", index.ToString("D3"));
	}

	/// <summary>
	/// 全エリア終了演出の演出開始アニメーション名を取得
	/// </summary>
	/// <returns></returns>
	public string getAreaResultState()
	{
		int areaResultNum = Battle.Instance.NowStageDataLine.areaResultNum;

		// Forced by areaResultForceStateId_s, separately from the file id, so the state and the
		// file can differ.
		if (areaResultForceStateId_s != 0)
		{
			areaResultNum = areaResultForceStateId_s;
		}

		int index = (areaResultNum >= 1 && areaResultNum <= areaResultNum_s) ? areaResultNum : 1;

		return string.Format("cut_AreaResult_{0}_root", index.ToString("D3"));
	}

	/// <summary>
	/// 全エリア終了演出の2番目のアニメーション名を取得
	/// </summary>
	/// <returns></returns>
	public string getAreaResultState2()
	{
		int areaResultNum = Battle.Instance.NowStageDataLine.areaResultNum;

		if (areaResultForceStateId_s != 0)
		{
			areaResultNum = areaResultForceStateId_s;
		}

		int index = (areaResultNum >= 1 && areaResultNum <= areaResultNum_s) ? areaResultNum : 1;

		// Shares getAreaResultState's number and clamping, adding the _root_anim_02 suffix.
		return string.Format("cut_AreaResult_{0}_root_anim_02", index.ToString("D3"));
	}
	#endregion スタートデモ・エンドデモ共通便利関数

	//==============================================================================
	// 状態
	//==============================================================================

	/// <summary>
	/// ステージとエリアの演出を準備済みかどうか
	/// </summary>
	public bool IsReady
	{
		// True only after both the stage and the area load subscriptions have finished since their
		// last clear.
		get { return isSetupArea_ && isSetupStage_; }
	}

	/// <summary>
	/// ステージの演出を準備済みかどうか
	/// </summary>
	public bool IsReadyStage
	{
		get { return isSetupStage_; }
	}

	/// <summary>
	/// エリアの演出を準備済みかどうか
	/// </summary>
	public bool IsReadyArea
	{
		get { return isSetupArea_; }
	}

	public bool IsRunningDemo
	{
		get { return isRunningDemo_; }
	}
}
