/*
 * Drives enemy wave spawning for one battle area from a per-area wave data table, as a scene
 * singleton. setup() records the area's levels and indexes every table row that falls inside them.
 * A small state machine then loads the splines, formations, BGM and enemy prefabs the table names,
 * places players, creates startup gimmick and defense groups, waits for startWaveBattle, and each
 * frame moves group hashes from waitingList_ to checkList_ to addList_ to runningList_ as
 * condition checkers allow. Each group's status is a 2-bit field in nowStatus_, addressed through
 * areaEnemyList_ and reverseEnemyList_; the host publishes it in checkUpdate and other players
 * apply the differences in synchronize. Defeats reported through sendDefeat feed scores, finish
 * conditions, drops and skill points, and the static transformPlacement positions spawned
 * formations.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PMath;
using UniRx;
using BattleUI;
using BattleUI.Fx;
using Common.Network;
using WebApi.Decoder;
using Core;
using Common.Fx.VColony;
using BattleNavigator;
using FSMBase = StateMachineBase.FSMBase;

/// <summary>
/// Instance is set in Awake and cleared in OnDestroy. The static condition checkers in funcList_g
/// forward through Instance, so they work only while a WaveManager is alive.
/// </summary>
public sealed class WaveManager : MonoBehaviour
{
    /// <summary>
    /// インスタンス
    /// </summary>
    public static WaveManager Instance { get; private set; }

    /// <summary>
    /// SPSkill管理クラス取得
    /// </summary>
    public SPSkillSpawnManager SPSkillSpawnManager { get { return spSkillSpawnMan_; } }

    /// <summary>
    /// 現在のエリアを取得
    /// </summary>
    public int NowArea
    {
        // The 1-based area number copied from BattleAreaInfo.areaNum in setupMain; synchronize
        // ignores host data whose area differs from it.
        get { return nowArea_; }
    }

    /// <summary>
    /// 現在のWaveファイル名を取得
    /// </summary>
    public string NowWaveFileName { get; private set; }

    /// <summary>
    /// 状態
    /// </summary>
    private MyFSM state_;

    /// <summary>
    /// An empty subclass used only as the state machine. Every state function below receives
    /// FSMBase.ActionState.Enter once after a transition and Update on each state_.update() call,
    /// and returns Continue.
    /// </summary>
    public sealed class MyFSM : FSMBase
    {
    }

    /// <summary>
    /// 状態ステート
    /// </summary>
    public enum GroupStatus
    {
        /// <summary>
        /// The numeric values 0 to 3 are stored two bits per group in nowStatus_. synchronize
        /// compares the raw bit pairs against these values, so the order and the count of members
        /// must fit in two bits.
        /// </summary>
        Wait,           /// 待機状態
        WakeUp,         /// 生成中
        Active,         /// 生存状態
        Dead,           /// 死亡
    }

    /// <summary>
    /// アクティブなWaveグループ一覧
    /// </summary>
    private sealed class WaveGroupList
    {
        /// <summary>
        /// activeList_ holds groups that still have units; allList_ keeps every group added this
        /// area, so hasGroup keeps answering after removeInActive drops a group from activeList_.
        /// </summary>
        private List<WaveGroup> activeList_ = new List<WaveGroup>();
        private List<WaveGroup> allList_ = new List<WaveGroup>();

        /// <summary>
        /// Appends to both lists with no duplicate check; if the same id is added twice, getActive
        /// returns the first match.
        /// </summary>
        public void addActive(WaveGroup wave)
        {
            activeList_.Add(wave);
            allList_.Add(wave);
        }

        public void clear()
        {
            activeList_.Clear();
            allList_.Clear();
        }

        public WaveGroup getActive(string id)
        {
            // Returns null when no active group has the id, which sendDefeat uses to ignore
            // defeats for unknown or already emptied groups.
            return activeList_.Find(i => i.groupId == id);
        }

        public void removeInActive()
        {
            // Rebuilds activeList_ keeping only groups whose IsAllRemove is false; allList_ is not
            // touched.
            activeList_ = activeList_.FindAll(i => !i.IsAllRemove);
        }

        public bool hasGroup(string id)
        {
            // FindIndex yields -1 when the id is absent, so the comparison with 0 turns it into a
            // presence test.
            return 0 <= allList_.FindIndex(g => g.groupId == id);
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Instance is published first; createFuncTable must run before any state function looks up
        // the checker tables, and clear() at the end needs state_ and both flag arrays to exist
        // because it writes areaFlags and transitions the state machine.
        Instance = this;
        initList();
        state_ = new MyFSM();
        createFuncTable();
        triggerLists_.Clear();
        dropItemPlan_ = new DropItemPlan();
        dropItemPlan_.setup();
        buffDistributor_ = new BuffDistributor();
        buffDistributor_.setup();

        isCleared_ = false;

        // 演出用フラグ
        areaFlags = new byte[4];
        lastFlags = new byte[4];

        // 垂直縦置きコロニーの準備
        vmedium_ = new VMediumCtrl();

        clear();
    }

    private void initList()
    {
        waitingList_.Clear();
        checkList_.Clear();
        addList_.Clear();
        runningList_.Clear();
        runningDefenseList_.Clear();
        deleteList_.Clear();
    }


    /// <summary>
    /// Clear
    /// </summary>
    public void clear()
    {
        // Resets the progress flags and checkList_ and returns the state machine to stateNone; the
        // other wave lists keep their contents until createEnemyList calls initList.
        isSetup_ = false;
        isLoaded_ = false;
        isReady_ = false;
        isStarted_ = false;
        isRunningWave_ = false;

        nowStatus_.clear();
        checkList_.Clear();

        // 0xFF marks a slot as not yet decided; calcRandomRate and funcCheckDestroyLegionFix only
        // write a value while the slot still holds 0xFF.
        for (int i = 0; i < 4; i++)
        {
            areaFlags[i] = lastFlags[i] = 0xFF;
        }
        // Slot 2 is a counter rather than a choice, so it starts at 0; updateFlags plays the
        // premonition cut-in when it changes to a non-zero value.
        areaFlags[2] = lastFlags[2] = 0;

        // Cancels any loadDataFiles or group creation coroutine still running from the previous
        // area before the state machine restarts.
        StopAllCoroutines();
        state_.transition(stateNone);
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    private void OnDestroy()
    {
        // Destroys the instanced spline and formation objects and the colony object before the
        // table accessor is disposed below.
        clearDataFiles();
        buffDistributor_.onDestroy();
        buffDistributor_ = null;

        //awakeしたシーンのwave_data_tableが消されないように。
        Core.DisposableHelper.disposeAndNullSafe(ref waveTable_);

        state_ = null;
        Instance = null;

        // waveGroupList_ stays null until createEnemyList first runs, hence the guard.
        if(waveGroupList_ != null)
        {
            waveGroupList_.clear();
            waveGroupList_ = null;
        }

        if (vmedium_ != null)
        {
            if (null != vmedium_.anim)
            {
                Destroy(vmedium_.anim);
                vmedium_.anim = null;
            }
            vmedium_ = null;
        }
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // Applied first, so host-driven additions and deletions land in addList_ and deleteList_
        // before this frame's state machine step consumes them.
        synchronize();

        // During a retry with no creation coroutine running, the whole frame is skipped, including
        // the queued BGM request and the host status publish.
        if (isRunning_ == false && Battle.Instance.IsRetry)
        {
            return;
        }

        checkWaveEnd();

        // The state machine is frozen once the area has ended, so no further groups are triggered
        // or created.
        if (!Battle.Instance.AreaMan.IsEndArea)
        {
            state_.update();
        }

        // requestStartBgm only sets the flag; the BGM is started here on the next Update, once.
        if (requestStartBgm_)
        {
            BattleSoundPlayer.Instance.playBGM(requestStartBgmId_);
            requestStartBgm_ = false;
        }

        // Runs last so the host publishes the group statuses as changed by this frame.
        checkUpdate();
    }

    /// <summary>
    /// webデータ構築
    /// </summary>
    private void setupTable(string stageCode, int area)
    {
        // Areas are numbered from 1: area 1 reads stageLine.areas[0].
        int index = area - 1;
        Stage_Data_TableAccessor.Line stageLine = Battle.Instance.NowStageDataLine;
        string file = stageLine.areas[index].wave;
        NowWaveFileName = file;

        // A new accessor is created for every area; OnDestroy disposes the last one.
        waveTable_ = new Wave_DataTableAccessor(file);

        // A single draw in [0, 1] per area; calcRandomRate scales the summed boss rates by it, so
        // a value of 0.8 with rates totalling 100 picks the candidate whose range contains 80.
        areaRandom_ = UnityEngine.Random.value;
    }

    /// <summary>
    /// 終了状態の更新
    /// </summary>
    private void checkWaveEnd()
    {
        // No end-of-area evaluation while the pause menu runs, during a demo, or while a cut demo
        // waits for a target destruction.
        if (null != BattleUICtrl.Instance && BattleUICtrl.Instance.IsRunningPause)
        {
            return;
        }

        // とりあえずデモ中は保留.
        if (Battle.Instance.IsDemo)
        {
            return;
        }

        CutDemoManager cutMan = Battle.Instance?.CutMan;
        if (null != cutMan && cutMan.IsWaitTargetDestruction)
        {
            return;
        }

        AreaFinishCondition cond = Battle.Instance.AreaMan.FinishCondition;
        // Only reacts on frames where the finish condition's update() returns true.
        if (cond.update())
        {
            if (cond.IsClearArea)
            {
                // Clearing only sets isCleared_; stateNone then refuses to start the next area
                // setup until setupMain resets it.
                isCleared_ = true;
            }
            else if (cond.IsGameOver)
            {   // 加害者の死亡を早める.
                // Game over: units are told first, then the single-player and online paths
                // diverge.
                UnitManager.Instance.requestGameOver();

                bool isTimeOver = cond.IsTimeOver;
                if (!Battle.Instance.IsOnlineMode)
                {
                    // IsInAction is switched off right after the failed effect starts, so later
                    // frames that still see game over return here and the effect and continue
                    // window appear once.
                    if (!Battle.Instance.AreaMan.IsInAction)
                    {
                        return;
                    }

                    Battle.Instance.AreaMan.IsInAction = false;

                    // 継続確認WindowでやられへなからEnemyをPause.
                    UnitManager.enemyPause_g = true;

                    // The failed effect reports time-over or all-killed, passes whether continuing
                    // is offered (not in high difficulty), and calls onContinueWindowClose with
                    // the player's choice.
                    BattleFxCtrl.Instance.startFx(BattleFxCtrl.FxType.Failed, new BattleUI.Fx.BattleFailed.Param(isTimeOver ? BattleUI.Fx.BattleFxCtrl.FxType.FailedTimeOver : BattleUI.Fx.BattleFxCtrl.FxType.FailedAllKill, !Battle.Instance.IsHighDifficultyMode, onContinueWindowClose));
                }
                else
                {
                    // Online play has no continue: an exit is requested, other effects are hidden,
                    // and the exit type is set once the failure effect finishes.
                    Battle.Instance.IsExitRequest = true;
                    BattleFxCtrl.Instance.InActiveAllFx();
                    BattleFxCtrl.Instance.startFx(isTimeOver ? BattleUI.Fx.BattleFxCtrl.FxType.FailedTimeOver : BattleUI.Fx.BattleFxCtrl.FxType.FailedAllKillSync, null, () => {
                        Battle.Instance.setExitType(true, Battle.ExitActionType.Normal);
                        Battle.Instance.IsExitRequest = false;
                    });
                }
            }
        }
    }

    /// <summary>
    /// 継続ウィンドウが閉じられたときの処理.
    /// </summary>
    private void onContinueWindowClose(bool isContinue)
    {
        // Declining does nothing here. Accepting restores play, unpauses enemies, resets the
        // continue state, and recomputes IsEnemyAllDead from the wave lists, because groups may
        // still be queued or running.
        if (isContinue)
        {
            Battle.Instance.AreaMan.IsInAction = true;

            UnitManager.enemyPause_g = false;

            UnitManager.Instance.onSingleModeContinue();
            BattleScore.Instance.onContinue(UnitManager.Instance.getCurrentPlayer());
            BattleScoreV2.Instance.onContinue();
            Battle.Instance.AreaMan.FinishCondition.clearContinue();
            Battle.Instance.AreaMan.FinishCondition.IsEnemyAllDead = checkAllDead();
        }
    }

    /// <summary>
    /// 敵リストを作る。WaveDataから引いてくる
    /// </summary>
    private void createEnemyList(int area)
    {
        // Rebuilds every per-area index from the wave table: the status slots, the waiting list
        // and the random boss candidates. initList empties the other lists so nothing carries over
        // from the previous area.
        waveGroupList_ = new WaveGroupList();
        areaEnemyList_.Clear();
        reverseEnemyList_.Clear();
        randomBossList_g.Clear();
        randomRateRange_g.Clear();
        addRateBossList_g.Clear();
        decideRange_g = 0.0f;
        initList();

        EnemyparameterTableAccessor enemyTable = Singleton<EnemyparameterTableAccessor>.Instance;

        uint[] hashKeys = waveTable_.HashKeys;

        for (int i = 0; i < hashKeys.Length; i++)
        {
            uint key = hashKeys[i];

            // A negative bound means no limit on that side. clampLv is bossLevel_ for boss-type
            // enemies and zakoLevel_ otherwise; for example under 3, upper -1 and zako level 2
            // fails, because 3 <= 2 is false.
            int under = waveTable_.getUnderLevel(key);
            int upper = waveTable_.getUpperLevel(key);

            uint enemyHash = StrId.cnv(waveTable_.getEnemy(key));
            string condition = waveTable_.getCondition(key);

            int type = 0;
            int clampLv = 0;
            if (enemyHash != 0)
            {
                type = (int)enemyTable.getType(enemyHash);
                clampLv = EnemyParams.isBossType((EnemyParams.Type)type) ? bossLevel_ : zakoLevel_;
            }

            // Map effect rows never get a status slot or a place in waitingList_; loadDataFiles
            // handles them instead.
            if (condition == COMM_SET_START_MAP_FX)
            {
                continue;
            }
            else if (enemyHash == 0 || ((under < 0 || under <= clampLv) && (upper < 0 || clampLv <= upper)))
            {
                // A group's status slot is its position in reverseEnemyList_. getGroupStatus and
                // setGroupStatus read that slot back through areaEnemyList_.
                areaEnemyList_.Add(key, reverseEnemyList_.Count);
                reverseEnemyList_.Add(key);
                // waitingList_ keeps table order, which is the order calcNextGroupList later tests
                // rows in.
                waitingList_.Add(key);
            }

            // A random boss candidate needs a first trigger value of 0 or more. The row was
            // already indexed above, so these continue statements only keep it out of
            // randomBossList_g.
            if (condition == COMM_SET_RANDOM_BOSS)
            {
                ParameterTable.IArray<float> triggers = waveTable_.getTriggerGroup(key);
                if (triggers == null || triggers.Count == 0)
                {
                    continue;
                }

                int group = (int)triggers[0];
                if (group < 0)
                {
                    continue;
                }

                // With IsEnableLevel4SetRandom the same level window filters the candidates;
                // otherwise every candidate row is kept. The position in randomBossList_g is the
                // index that calcRandomRate stores in areaFlags[0].
                if (Battle.Instance.NowStageDataLine.IsEnableLevel4SetRandom)
                {
                    if ((under < 0 || under <= clampLv) && (upper < 0 || clampLv <= upper))
                    {
                        randomBossList_g.Add(key);
                    }
                }
                else
                {
                    randomBossList_g.Add(key);
                }
            }
        }
    }

    /// <summary>
    /// ランダムボスエリアの対象か？
    /// 候補クエストかどうかではない。
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool isRandomBossAreaQuest(Wave_DataTableAccessor wdta, uint key)
    {
        // True only when the row's condition column equals COMM_SET_RANDOM_BOSS; a null table or a
        // missing condition gives false.
        if (wdta == null || 0 >= key)
        {
            return false;
        }

        string condition = wdta.getCondition(key);
        if (string.IsNullOrEmpty(condition))
        {
            return false;
        }

        return COMM_SET_RANDOM_BOSS == condition;
    }

    /// <summary>
    /// ランダムボスが出現できる状態か？
    /// </summary>        
    public static bool isRandomBossEnter(Wave_DataTableAccessor wdta, uint key)
    {
        // Like isRandomBossAreaQuest but tests the decide function column for FUNC_RANDOM_BOSS.
        if (wdta == null || 0 >= key)
        {
            return false;
        }

        string decide = wdta.getDecideFunc(key);
        if (string.IsNullOrEmpty(decide))
        {
            return false;
        }

        return FUNC_RANDOM_BOSS == decide;
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void setup(BattleAreaInfo areaInfo)
    {
        // setupMain has no yield before its end, so the whole setup runs inside this
        // StartCoroutine call; stateNone polls isSetup_ to notice it.
        StartCoroutine(setupMain(areaInfo));
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    private IEnumerator setupMain(BattleAreaInfo areaInfo)
    {
        // isCleared_ is reset so stateNone, which waits for isSetup_ && !isCleared_, can begin the
        // next area.
        isSetup_ = false;
        isCleared_ = false;

        areaInfo_ = areaInfo;
        bossLevel_ = areaInfo.bossLevel;
        zakoLevel_ = areaInfo.zakoLevel;
        zakoRound_ = areaInfo.zakoRound;
        bossRound_ = areaInfo.bossRound;

        // Order matters: the levels must be stored before createEnemyList filters rows by them,
        // and setupTable must create waveTable_ before createEnemyList reads it.
        nowArea_ = areaInfo.areaNum;
        setupTable(areaInfo.stageName, nowArea_);
        createEnemyList(nowArea_);

        isSetup_ = true;

        yield break;
    }

    /// <summary>
    /// データ消す
    /// </summary>
    public void clearDataFiles()
    {
        // Destroys the colony object, every instanced spline and formation, the group list
        // contents and any wind trails. It runs on entering stateCheckAreaStart and in OnDestroy.
        if(vmedium_ != null && null != vmedium_.anim)
        {
            Destroy(vmedium_.anim.gameObject);
            vmedium_.anim = null;
        }

        if (splineList_ != null)
        {
            foreach (SplineData spline in splineList_.Values)
            {
                if (null != spline.go)
                {
                    Destroy(spline.go);
                    spline.go = null;
                }
            }
            splineList_.Clear();
        }


        if (formationList_ != null)
        {
            foreach (FormationData formation in formationList_.Values)
            {
                if (null != formation.go)
                {
                    Destroy(formation.go);
                    formation.go = null;
                }
            }
            formationList_.Clear();
        }

        if(waveGroupList_ != null)
        {
            waveGroupList_.clear();
        }

        var battle = Battle.Instance;
        if (battle == null)
        {
            return;
        }

        var disCharger = battle.WindTrailDischarger;
        if (disCharger == null)
        {
            return;
        }

        disCharger.stopAll();
    }

    /// <summary>
    /// WaveとSplienceデータを読み込んで、中のパスを入れる。
    /// </summary>
    private IEnumerator loadDataFiles()
    {
        // Collects every resource the wave table names and starts their asynchronous loads, then
        // waits in sequence for BGM, the follow camera, splines, formations, the SP skill manager,
        // bullets, effects, radar, the prefab pool and unit logic. It finishes by building
        // triggerLists_ and running waveAnalyze, and only then sets isLoaded_, which
        // stateCheckAreaStart polls.
        isLoaded_ = false;

        EnemyparameterTableAccessor enemyTable = Singleton<EnemyparameterTableAccessor>.Instance;
        MapTableAccessor mapTable = Singleton<MapTableAccessor>.Instance;

        //  エリア毎のBGMは切り替える仕組みがない。
        //  必要になれば。コードを入れる事。
        mapBgmId_ = defaultBgmId_g;
        int index = areaInfo_.areaNum - 1;
        Stage_Data_TableAccessor.Line stageLine = Battle.Instance.NowStageDataLine;
        // The stage line's BGM for the area wins; an empty value falls back to the map's default
        // BGM.
        mapBgmId_ = stageLine.areas[index].bgmId;
        if (string.IsNullOrEmpty(mapBgmId_))
        {
            mapBgmId_ = mapTable.getDefaultBgm(areaInfo_.mapId);
        }

        List<string> enemyList = new List<string>();
        Dictionary<string, int> vwList = new Dictionary<string, int>();

        splineList_.Clear();
        formationList_.Clear();
        bgmList_.Clear();

        if (!string.IsNullOrEmpty(mapBgmId_))
        {
            bgmList_.Add(mapBgmId_);
        }

        if(Battle.Instance.charaMusicList.Count > 0)
        {
            bgmList_.AddRange(Battle.Instance.charaMusicList);
        }


        // Both default formations are always registered, so they load even when no row names them;
        // calcStartParams falls back to form_start_default.
        formationList_[defaultStartFormationName_g] = new FormationData();
        formationList_[defaultEnemyFormationName_g] = new FormationData();

        foreach(var k in waveTable_.HashKeys)
        {
            var condition = waveTable_.getCondition(k);
            if(condition == COMM_SET_START_MAP_FX)
            {
                var decide = waveTable_.getDecideFunc(k);
                // A colony row: arg[0] is the prefab path and an optional arg[1] the z scale.
                // float.TryParse writes 0 when the text cannot be parsed.
                if (decide == FUNC_MANUAL_VCOLONY || decide == FUNC_AUTO_VCOLONY)
                {
                    vmedium_.clear();

                    ParameterTable.IArray<string> arg = waveTable_.getDecideArg(k);
                    string prefabPath = arg[0];
                    if (arg.Count >= 2)
                    {
                        float.TryParse(arg[1], out vmedium_.zScale);
                    }
                    vMediumZScale = vmedium_.zScale;

                    ParameterTable.IArray<float> pos = waveTable_.getPosition(k);
                    vmedium_.pos = new Vector3(pos[0], pos[1], pos[2]);

                    vmedium_.isAuto = (decide == FUNC_AUTO_VCOLONY);

                    // The colony is instantiated asynchronously under this object at the row's
                    // position; until this callback runs, vmedium_.anim stays null and hasVMedium
                    // returns false.
                    SceneResources.loadAsync<GameObject>(prefabPath).Subscribe(rtn => {
                        //入れ物
                        GameObject colonyObj = Instantiate(rtn);
                        colonyObj.transform.parent = transform;
                        colonyObj.transform.position = vmedium_.pos;

                        vmedium_.anim = colonyObj.GetComponent<Animator>();
                        vmedium_.root = colonyObj.GetComponentInChildren<Root>();
                        vmedium_.root.setZScale(vmedium_.zScale);
                    });
                }
            } else
            {
                string bgmName = waveTable_.getBgmName(k);
                // "none" means the row does not change BGM; each name is added once.
                if (!string.IsNullOrEmpty(bgmName) && "none" != bgmName && !bgmList_.Contains(bgmName))
                {
                    bgmList_.Add(bgmName);
                }

                string splineName = waveTable_.getSpline(k);
                if (!string.IsNullOrEmpty(splineName))
                {
                    // Only the names are gathered here; the loads start after the table scan.
                    if (!splineList_.ContainsKey(splineName))
                    {
                        SplineData spline = new SplineData();
                        splineList_[splineName] = spline;
                    }
                }

                string formation = waveTable_.getFormation(k);
                if (!string.IsNullOrEmpty(formation))
                {
                    if (!formationList_.ContainsKey(formation))
                    {
                        formationList_[formation] = new FormationData();
                    }
                }

                // A random boss row preloads its enemy only when it is the sole candidate; with
                // several candidates its enemy is not preloaded here.
                if (condition == COMM_SET_RANDOM_BOSS && ((1 != randomBossList_g.Count) || (k != randomBossList_g[0])))
                {
                    continue;
                }

                string enemy = waveTable_.getEnemy(k);
                if (string.IsNullOrEmpty(enemy))
                {
                    continue;
                }

                var enemyParams = EnemyParamsExtension.convert(enemyTable, enemy);
                // Humanoid enemies are counted per appearance in the table; the count later
                // becomes their pool size, capped at defaultCacheCount_g.
                if (enemyParams.type == EnemyParams.Type.Humanoid)
                {
                    int count = 0;
                    if (vwList.TryGetValue(enemy, out count))
                    {
                        vwList[enemy] = (count + 1);
                    } else
                    {
                        vwList.Add(enemy, 1);
                    }
                }

                if(!enemyList.Contains(enemy))
                {
                    enemyList.Add(enemy);
                }
            }
        }

        Dictionary<string, int> modelIdCacheHintList = new Dictionary<string, int>();
        {
            // Child and part enemies found from the gathered enemies are added to enemyList so
            // they are preloaded, and their counts are summed per model into modelIdCacheHintList.
            Dictionary<string, int> childIdCountList = SearchEnemyChildIds(enemyList);
            foreach (var childIdCount in childIdCountList)
            {
                EnemyParams enemyParams = Battle.Instance.UnitMan.getEnemyParams(childIdCount.Key);

                int count = 0;
                modelIdCacheHintList.TryGetValue(enemyParams.model, out count);
                modelIdCacheHintList[enemyParams.model] = count + childIdCount.Value;

                if (!string.IsNullOrEmpty(childIdCount.Key) && !enemyList.Contains(childIdCount.Key))
                {
                    enemyList.Add(childIdCount.Key);
                }
            }
        }

        foreach(string splineName in splineList_.Keys)
        {
            // The callback finds its entry by the loaded asset's name, so the asset name must
            // equal the spline key; isFinished is what the wait loop below checks.
            SceneResources.loadAsync<GameObject>(splineName).Subscribe(rtn => {
                SplineData spline = splineList_[rtn.name];
                spline.go = Instantiate(rtn);
                spline.go.transform.SetParent(transform, false);
                spline.go.SetActive(false);
                spline.isFinished = true;
            });
        }

        foreach (string formation in formationList_.Keys)
        {
            loadFotmationData(formation);
        }

        //レーダー用のラインを先読みしておく
        {
            var warmUpCount = (int)Battle.Instance.Defines.getValue("radarFirstPoolSize");
            BulletRadarManager.Instance.prewarmAsObservable(warmUpCount)
                .Subscribe();
        }

        List<string> modelList = new List<string>();
        List<Common.PrefabPoolManager.PreloadPrefabInfo> prefabInfo = new List<Common.PrefabPoolManager.PreloadPrefabInfo>();

        // The flag is set only around the effect requests and readyEnemyBase calls below and is
        // cleared again afterwards.
        EffectManager.Instance.SettingReleaseListFlag = true;
        // One preload request per model, since several enemy ids may share a model.
        for (int i = 0; i < enemyList.Count; ++i)
        {
            var enemyParams = Battle.Instance.UnitMan.getEnemyParams(enemyList[i]);

            if(modelList.Contains(enemyParams.model))
            {
                continue;
            }

            // Pool size: a humanoid uses its appearance count capped at 4; any other enemy uses
            // its model hint. For example, a normal zako with no children gets a hint of 20 from
            // SearchEnemyChildIds, and every size is capped at 30 below.
            int cacheCount = defaultCacheCount_g;
            if(vwList.TryGetValue(enemyParams.enemyId, out cacheCount))
            {
                if (defaultCacheCount_g <= cacheCount)
                {
                    cacheCount = defaultCacheCount_g;
                }
            } else
            {
                modelIdCacheHintList.TryGetValue(enemyParams.model, out cacheCount);
            }

            cacheCount = Mathf.Min(cacheCount, defaultCacheLimitCount_g);


            modelList.Add(enemyParams.model);

            prefabInfo.Add(new Common.PrefabPoolManager.PreloadPrefabInfo(enemyParams.model, cacheCount));


            var effList = EnemyBase.getCommonEffects(enemyParams);
            foreach (var eff in effList)
            {
                EffectManager.Instance.getEnemyEffect(eff);
            }
        }
        ServiceLocator<Common.PrefabPoolManager>.Instance.requestPreloadPrefab(prefabInfo);

        for (int i = 0; i < enemyList.Count; ++i)
        {
            // The completion callback is empty; this method does not wait on these calls.
            Battle.Instance.UnitMan.readyEnemyBase(
                enemyList[i],
                delegate (string enemyId)
                {
                },
                false);
        }
        EffectManager.Instance.SettingReleaseListFlag = false;

        yield return BattleSoundPlayer.Instance.loadBGM(bgmList_);

        while (! Battle.Instance.FollowupCam.IsReady)
        {
            yield return null;
        }

        bool isWorking = true;

        // Each loop yields before checking, so at least one frame passes even when a list is
        // empty; the first unfinished entry keeps the loop running.
        while (isWorking)
        {
            yield return null;
            isWorking = false;
            foreach (string key in splineList_.Keys)
            {
                SplineData spline = splineList_[key];
                if (!spline.isFinished)
                {
                    isWorking = true;
                    break;
                }
            }
        }

        isWorking = true;

        while (isWorking)
        {
            yield return null;
            isWorking = false;
            foreach (string key in formationList_.Keys)
            {
                FormationData form = formationList_[key];
                if (!form.isFinished)
                {
                    isWorking = true;
                    break;
                }
            }
        }

        isWorking = true;
        // The SP skill manager's setup callback is what ends this wait.
        spSkillSpawnMan_.setup(delegate () { isWorking = false; });

        while (isWorking)
        {
            yield return null;
        }

        while (!BulletManager.Instance.isLoadRequestComplete()
            || !EffectManager.Instance.isLoadRequestComplete()
            || !BulletRadarManager.Instance.IsReady)
        {
            yield return null;
        }

        while(!ServiceLocator<Common.PrefabPoolManager>.Instance.IsReady)
        {
            yield return null;
        }

        while (UnitManager.Instance.isLoadingLogicOrAction)
        {
            yield return null;
        }

        // The triggers for each row are cached by row hash. Script signal and legion conditions
        // keep the raw numbers; every other condition, including a missing one, turns each number
        // into a hash with CRC32 of its decimal text (a trigger of 12 becomes CRC32 of "12"),
        // which checkTriggerGroup compares with runningList_.
        triggerLists_.Clear();
        foreach (var k in waveTable_.HashKeys)
        {
            var condition = waveTable_.getCondition(k);
            var legions = waveTable_.getTriggerGroup(k);
            var list = new List<uint>();

            if(condition != null)
            {
                switch (condition)
                {
                case COMM_WAIT_SCRIPT_SIGNAL:
                case COMM_DESTROY_LEGION:
                case COMM_DESTROY_LEGION_FIX:
                case COMM_DESTROY_LEGION_RANDOM_BOSS:
                    for (int g = 0; g < legions.Count; g++)
                    {
                        list.Add((uint)legions[g]);
                    }
                    break;
                default:
                    for (int g = 0; g < legions.Count; g++)
                    {
                        list.Add(CRC32.compute(((int)legions[g]).ToString(), 0xFFFFFFFF));
                    }
                    break;
                }
            } else 
            {
                for (int g = 0; g < legions.Count; g++)
                {
                    list.Add(CRC32.compute(((int)legions[g]).ToString(), 0xFFFFFFFF));
                }
            }
            triggerLists_.Add(k, list);
        }

        // Runs after the formation wait, since waveAnalyze reads the child count of each loaded
        // formation object.
        waveAnalyze();

        //ロードした物で不要なものはここで開放する。
        if (AppInfo.SystemMemorySizeType <= AppInfo.MemorySizeType.Middle)
        {
            yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
        }

        isLoaded_ = true;

        yield break;
    }


    /// <summary>
    /// 親から子を探し、対象一覧を作る
    /// ただし、戦闘開始時点の抽選では子が排出されない可能性がある。
    /// </summary>
    public static Dictionary<string, int> SearchEnemyChildIds(List<string> enemyList)
    {
        // Builds a preload count per enemy id. Each listed enemy gets 1, or 20 for a normal zako.
        // Part children add their accumulated counts, and spawned children get at least 4, or at
        // least 10 for a normal zako. For example, a parent listing the same zako twice as a
        // spawned child gives that child max(2, 10) = 10.
        var ret = new Dictionary<string, int>();

        Dictionary<string, int> refPartIds = new Dictionary<string, int>();
        Dictionary<string, int> childIds = new Dictionary<string, int>();
        foreach (var inId in enemyList)
        {
            SubSearchEnemyChildIds(inId, 1, ref refPartIds, ref childIds);

            int currentCount = 0;
            ret.TryGetValue(inId, out currentCount);

            int cacheCount = 1;
            var enemyParams = Battle.Instance.UnitMan.getEnemyParams(inId);
            if (enemyParams.category == EnemyParams.Category.Normal && enemyParams.isZako)
            {
                cacheCount = Mathf.Max(cacheCount, defaultZakoCacheCount_g);
            }

            ret[inId] = currentCount + cacheCount;
        }

        foreach(var kv in refPartIds)
        {
            int currentCount = 0;
            ret.TryGetValue(kv.Key, out currentCount);
            ret[kv.Key] = currentCount + kv.Value;
        }

        foreach(var kv in childIds)
        {
            int currentCount = 0;
            ret.TryGetValue(kv.Key, out currentCount);

            var enemyParams = Battle.Instance.UnitMan.getEnemyParams(kv.Key);
            int cacheCount = Mathf.Max(kv.Value, 4);
            if (enemyParams.category == EnemyParams.Category.Normal && enemyParams.isZako)
            {
                cacheCount = Mathf.Max(kv.Value, defaultChildZakoCacheCount_g);
            }

            ret[kv.Key] = currentCount + cacheCount;
        }

        return ret;
    }


    /// <summary>
    /// 再帰的に親から子、孫を探す。
    /// </summary>
    public static void SubSearchEnemyChildIds(string inId, int inCount, ref Dictionary<string, int> refPartIds, ref Dictionary<string, int> refChildIds, int maxDepth = 16, int depth = 0)
    {
        // Recursion stops at maxDepth levels. inCount carries the multiplicity down, so a
        // grandchild reached through a child counted 3 times adds 3 per listing.
        if (depth >= maxDepth) return;
        if (string.IsNullOrEmpty(inId)) return;

        var enemyParams = Battle.Instance.UnitMan.getEnemyParams(inId);
        if (enemyParams.childIds.Count == 0) return;

        Dictionary<string, int> refPartCount = new Dictionary<string, int>();
        Dictionary<string, int> childIdCount = new Dictionary<string, int>();

        for (int i = 0; i < enemyParams.childIds.Count; ++i)
        {
            string childId = enemyParams.childIds[i];
            // Entries whose index falls within childNodes are treated as parts (refPartIds); the
            // remaining entries count as spawned children (refChildIds).
            if (i < enemyParams.childNodes.Count)
            {
                int count = 0;
                refPartCount.TryGetValue(childId, out count);
                refPartCount[childId] = count + inCount;
            }
            else
            {
                int count = 0;
                childIdCount.TryGetValue(childId, out count);
                childIdCount[childId] = count + inCount;
            }
        }

        // Descendants are visited before this level's counts are added; the order does not change
        // the sums.
        foreach (var kv in refPartCount)
        {
            SubSearchEnemyChildIds(kv.Key, kv.Value, ref refPartIds, ref refChildIds, maxDepth, depth + 1);
        }

        foreach (var kv in childIdCount)
        {
            SubSearchEnemyChildIds(kv.Key, kv.Value, ref refPartIds, ref refChildIds, maxDepth, depth + 1);
        }

        foreach (var kv in refPartCount)
        {
            int count = 0;
            refPartIds.TryGetValue(kv.Key, out count);
            refPartIds[kv.Key] = count + kv.Value;
        }

        foreach (var kv in childIdCount)
        {
            int count = 0;
            refChildIds.TryGetValue(kv.Key, out count);
            refChildIds[kv.Key] = count + kv.Value;
        }
    }



    /// <summary>
    /// バトル開始?
    /// </summary>
    public void startWaveBattle()
    {
        // stateWaitStart polls isStarted_ to create the first wave.
        isStarted_ = true;
        isRunningWave_ = true;
    }

    /// <summary>
    /// 開始したか？
    /// </summary>
    public bool IsStarted
    {
        get { return isStarted_; }
    }

    /// <summary>
    /// Bezier曲線の経路を取り出す
    /// </summary>
    public GameObject getBezierSpline(string spName)
    {
        // Returns null for an empty or unknown name, and spline.go is still null while its load is
        // pending.
        if (!string.IsNullOrEmpty(spName))
        {
            SplineData spline = null;
            if (splineList_.TryGetValue(spName, out spline))
            {
                return spline.go;
            }
        }

        return null;
    }

    /// <summary>
    /// グループを作る
    /// </summary>
    public bool createEnemeyGroup(uint groupHash, System.Action<WaveGroup> callback = null)
    {
        //データが取れていなければ実行してはいけない
        if (isLoaded_ == false)
        {
            // Before loading finishes this returns false and never calls the callback.
            return false;
        }

        // Zako level and round by default; a row whose warning column is non-empty and not "none"
        // uses the boss values.
        int addLevel = this.zakoLevel_;
        int addRound = this.zakoRound_;
        //warningがbossの時のみ１０の位をボス用に強化
        string warnString = waveTable_.getWarning(groupHash);
        if (!string.IsNullOrEmpty(warnString) && warnString != "none")
        {
            addLevel = this.bossLevel_;
            addRound = this.bossRound_;
        }

        // Easy mode halves levels of 2 or more, rounding up: 5 becomes 3, 2 becomes 1, and 1 is
        // unchanged.
        if (Battle.Instance.IsEasyMode && addLevel >= 2)
        {
            addLevel = (addLevel + 1) / 2;
        }

        var group = new WaveGroup(groupHash);
        // The group is registered before generation, so sendDefeat can find it as soon as its
        // first unit dies.
        addDefeatLogGroup(group);

        Battle.Instance.UnitMan.generateGroup(group, addLevel, addRound, callback);

        return true;
    }

    /// <summary>
    /// グループを消す
    /// </summary>
    public void removeGroup(uint groupHash)
    {
        // UnitMan removes groups by table key, so the hash is converted back.
        string key = waveTable_.getKeyFromHash(groupHash);
        Battle.Instance.UnitMan.removeGroup(key);
    }

    /// <summary>
    /// デバッグ戦闘に行く？
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    public void goToDebugBattle(UniRx.IObservable<Unit> enemyGenerageStream = null)
    {
    }

    /// <summary>
    /// デフォルトBGMパス。
    /// </summary>
    private static string defaultBgmId_g = "bgm11";

    /// <summary>
    /// マップのBGM.
    /// </summary>
    private string mapBgmId_ = null;

    /// <summary>
    /// Wave記載BGM.
    /// </summary>
    private string bgmId_ = null;

    /// <summary>
    /// Wave解析結果.
    /// </summary>
    private void waveAnalyze()
    {
        // Sums the in-range normal-category enemies of the area to produce the maximum defeat
        // score, the total field hit points, the finish condition's wave data, the random boss ids
        // and the buff data.
        if (WaveTable == null)
        {
            return;
        }

        if (formationList_ == null || 0 >= formationList_.Count)
        {
            return;
        }

        int waveCount = 0;
        int totalCount = 0;
        float fieldEnemyHitPoint = 0.0f;
        HashSet<uint> waveHashSet = new HashSet<uint>();
        HashSet<uint> enemyHashSet = new HashSet<uint>();
        HashSet<uint> randomHashSet = new HashSet<uint>();
        Dictionary<uint, int> enemyCountList = new Dictionary<uint, int>();



        BattleScore score = BattleScore.Instance;
        EnemyparameterTableAccessor enemyTable = Singleton<EnemyparameterTableAccessor>.Instance;

        string[] keys = WaveTable.Keys;
        for (int i = 0; i < keys.Length; i++)
        {
            uint hash = WaveTable.getHashFromKey(keys[i]);

            string enemy = WaveTable.getEnemy(hash);
            if (string.IsNullOrEmpty(enemy))
            {
                continue;
            }

            string enemyBase = enemyTable.getBaseId(enemy);
            // The base id, when present, decides the category and the boss type instead of the
            // enemy id itself.
            if ((EnemyParams.Category)enemyTable.getCategory(!string.IsNullOrEmpty(enemyBase) ? enemyBase : enemy) != EnemyParams.Category.Normal)
            {
                continue;
            }

            int underLevel = WaveTable.getUnderLevel(hash);
            int upperLevel = WaveTable.getUpperLevel(hash);
            int clampLv = EnemyParams.isBossType((EnemyParams.Type)(int)enemyTable.getType(!string.IsNullOrEmpty(enemyBase) ? enemyBase : enemy)) ? bossLevel_ : zakoLevel_;

            // A row is skipped when its lower bound exceeds clampLv or a non-negative upper bound
            // is below clampLv.
            if ((0 > upperLevel && underLevel > clampLv)
                || (0 > underLevel && 0 <= upperLevel && upperLevel < clampLv)
                || (underLevel > clampLv || 0 <= upperLevel && upperLevel < clampLv))
            {
                continue;
            }

            string formationName = WaveTable.getFormation(hash);

            int formCount = 1;
            if (!string.IsNullOrEmpty(formationName))
            {
                FormationData data = null;
                if (formationList_.TryGetValue(formationName, out data))
                {
                    // A formation counts one unit per child of its loaded object, with a minimum
                    // of 1; a 5-child formation makes the enemy's score and HP count 5 times.
                    formCount = Mathf.Max(data.go.transform.childCount, formCount);
                }
            }

            // 最高スコアに敵を倒した時のスコアの合計を加える.
            uint enemyHash = enemyTable.getHashFromKey(enemy);
            int point = enemyTable.getInheritSmashScore(enemyHash);
            score.addDefeatMaxScore(point, formCount);

            // HP is computed at the row's clamp level and multiplied by the formation size.
            fieldEnemyHitPoint += calcEnemyHp(enemyTable, enemy, clampLv) * formCount;

            waveHashSet.Add(hash);
            enemyHashSet.Add(enemyHash);
            
            ++waveCount;
            totalCount += formCount;
            if (!enemyCountList.ContainsKey(enemyHash))
            {
                enemyCountList[enemyHash] = 0;
            }

            enemyCountList[enemyHash] = enemyCountList[enemyHash] + formCount;

            // Enemies from random boss rows are also reported separately through setRandomBossIds.
            if (isRandomBossAreaQuest(WaveTable, hash))
            {
                randomHashSet.Add(enemyHash);
            }
        }

        AreaFinishCondition condition = Battle.Instance.AreaMan.FinishCondition;
        if (condition != null)
        {
            condition.setWaveData(waveHashSet, enemyHashSet, waveCount, totalCount);
        }

        AreaFinishCondition conditionForRandom = Battle.Instance.AreaMan.FinishCondition;
        if(conditionForRandom != null)
        {
            conditionForRandom.setRandomBossIds(randomHashSet);
        }


        buffDistributor_.makeBuffData(enemyHashSet, enemyCountList);
        // The total HP is reported with the higher of the boss and zako levels.
        BattleScoreV2.Instance.setTotalEnemyHitPoint(fieldEnemyHitPoint, Mathf.Max(bossLevel_, zakoLevel_));
    }

    /// <summary>
    /// Sums the max hit points of an enemy and its children at level lv. An enemy with a non-zero
    /// link value contributes nothing, an enemy without target nodes adds only its children, and
    /// recursion deeper than 5 returns 0.
    /// </summary>
    private float calcEnemyHp(EnemyparameterTableAccessor eta, string enemyId, int lv, int cnt = 0)
    {
        //無限ループ検知
        if(5 < cnt)
        {
            return 0.0f;
        }

        if(eta == null)
        {
            eta = Singleton<EnemyparameterTableAccessor>.Instance;
        }

        if (string.IsNullOrEmpty(enemyId))
        {
            return 0.0f;
        }

        if (eta.getLink(enemyId) != 0.0f)
        {
            return 0.0f;
        }

        float hitPoint = 0.0f;
        //プレイヤーが直接的に１を取れるパーツの場合のみ足しこむ
        //リボーンとかの制御できない子供がいるやつを計算に入れると
        //理不尽クエストになる恐れがあるのでbreakPoint
        EnemyParams p = EnemyParamsExtension.convert(eta, enemyId);
        if(0 < p.targetNodes.Count)
        {
            // Passed lv - 1, so level 1 uses the base hit points with no rising steps.
            hitPoint += UnitBattleParam.calcEnemyHitPoint(p.param.maxHitPoint, p.param.risingHitPoint, lv - 1);
        }

        List<string> childList = p.childIds;
        foreach(var child in childList)
        {
            hitPoint += calcEnemyHp(eta, child, lv, cnt + 1);
        }

        return hitPoint;
    }


    
    /// <summary>
    /// Set from outside. checkScriptSignal parses it as an int, and funcWaitScriptSignal compares
    /// it with the signal id text.
    /// </summary>
    public string ScriptEnemyGroup { get; set; }

    /// <summary>
    /// ギミック敵を作る
    /// </summary>
    private IEnumerator createFirstGimmickUnit()
    {
        // isRunning_ stays true until every queued group has been created; stateCreateGimmick
        // waits for it to drop.
        isRunning_ = true;

        List<uint> createList = new List<uint>();
        foreach (uint key in addList_)
        {
            if (!areaEnemyList_.ContainsKey(key))
            {
                string keyBuf = waveTable_.getKeyFromHash(key);
                continue;
            }

            // Only groups still in Wait are created; each is marked WakeUp at once so no other
            // path queues it again.
            GroupStatus status = getGroupStatus(key);
            if (status != GroupStatus.Wait)
            {
                continue;
            }

            setGroupStatus(key, GroupStatus.WakeUp);
            createList.Add(key);
            // The callback maps group.groupId back to a hash, which must equal the queued key for
            // createList to empty and the wait below to end.
            createEnemeyGroup(key, delegate (WaveGroup group){
                uint hash = waveTable_.getHashFromKey(group.groupId);
                if (createList.Contains(hash))
                {
                    createList.Remove(hash);
                }

                setGroupStatus(hash, GroupStatus.Active);
                runningList_.Add(hash);
            });
        }
        

        while (createList.Count != 0)
        {
            yield return null;
        }

        addList_.Clear();

        yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();

        isRunning_ = false;

        yield break;
    }

    /// <summary>
    /// 防衛ユニットを作る
    /// </summary>
    private IEnumerator createDefenseUnit()
    {
        // Creates defense units through UnitManager. Each callback marks its group Active, adds it
        // to runningDefenseList_, and registers a single-unit WaveGroup so defeats of that unit
        // are logged and tracked.
        isRunning_ = true;

        List<uint> createList = new List<uint>();
        foreach (uint groupHash in addList_)
        {
            if (!areaEnemyList_.ContainsKey(groupHash))
            {
                continue;
            }

            GroupStatus status = getGroupStatus(groupHash);
            if (status != GroupStatus.Wait)
            {
                continue;
            }

            UnitManager.Instance.generateDefenseUnit(groupHash, 0, 0, delegate(UnitBase unitBase)
            {
                setGroupStatus(groupHash, GroupStatus.Active);

                runningDefenseList_.Add(groupHash);

                string id = waveTable_.getKeyFromHash(groupHash);
                WaveGroup mem = new WaveGroup(id);
                mem.add(unitBase);
                addDefeatLogGroup(mem);
                mem.onCreatedAll();
            });
        }


        while (createList.Count != 0)
        {
            yield return null;
        }

        addList_.Clear();

        yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();

        isRunning_ = false;

        yield break;
    }

    /// <summary>
    /// NEXT敵を作る
    /// </summary>
    private IEnumerator createEnemyUnit()
    {
        // Waits for any other creation coroutine, so two creations never interleave over addList_.
        while (isRunning_)
        {
            yield return null;
        }

        isRunning_ = true;

        List<uint> createList = new List<uint>();


        // Walks backwards so RemoveAt does not shift entries not yet visited; hashes without a
        // status slot or no longer in Wait are dropped.
        for (int i = addList_.Count - 1; i >= 0; i--)
        {
            uint key = addList_[i];

            string id = waveTable_.getKeyFromHash(key);

            if (!areaEnemyList_.ContainsKey(key))
            {
                addList_.RemoveAt(i);
                continue;
            }

            GroupStatus status = getGroupStatus(key);
            if (status != GroupStatus.Wait)
            {
                addList_.RemoveAt(i);
                continue;
            }
        }

        int addCount = addList_.Count;
        bool isWaiting = false;
        for (int i = 0; i < addCount; i++)
        {
            uint key = addList_[i];
            string changeBgm = waveTable_.getBgmName(key);
            // A queued row with a BGM name other than "none" starts that track, and creation waits
            // for the play callback, which also shows the track info for 3 seconds.
            if (string.Empty != changeBgm && "none" != changeBgm)
            {
                isWaiting = true;
                BattleSoundPlayer.Instance.playBGM(changeBgm, delegate (bool state)
                {
                    BattleUICtrl.Instance.setDispBGMInfo(changeBgm, 3.0f);
                    isWaiting = false;
                });
            }
        }

        while (isWaiting)
        {
            yield return null;
        }


        for (int i = 0; i < addCount; i++)
        {
            uint key = addList_[i];
            setGroupStatus(key, GroupStatus.WakeUp);
            createList.Add(key);
            createEnemeyGroup(key, (group) => {

                // Creation can finish after the area was torn down; with the table gone the
                // callback does nothing.
                if(this.waveTable_ == null)
                {
                    return;
                }
                uint hash = waveTable_.getHashFromKey(group.groupId);
                if (createList.Contains(hash))
                {
                    createList.Remove(hash);
                }

                setGroupStatus(hash, GroupStatus.Active);

                runningList_.Add(hash);
            });

        }

        while (createList.Count != 0)
        {
            yield return null;
        }

        addList_.Clear();

        // Once the batch exists, waiting rows whose entry conditions now hold are moved into
        // checkList_.
        calcNextGroupList();

        isRunning_ = false;

        yield break;
    }

    /// <summary>
    /// 何もしない
    /// </summary>
    private int stateNone(int state)
    {
        // Idle state between areas: it waits for setupMain to finish and for the previous area not
        // to be marked cleared, then resets unit actions, logic and enemy bullet resources before
        // loading.
        switch (state)
        {
        case FSMBase.ActionState.Enter:
            isRunningWave_ = false;
            isLoaded_ = false;
            break;
        case FSMBase.ActionState.Update:
            if (isSetup_ && !isCleared_)
            {
                EffectManager.Instance.areaTransRelease();
                UnitManager.Instance.resettingUnitAction(true);
                UnitManager.Instance.resettingLogic(true);
                BulletManager.Instance.removeEnemyResources();
                state_.transition(stateCheckAreaStart);
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }

    /// <summary>
    /// webのデータ構築
    /// </summary>
    private int stateCheckAreaStart(int signal)
    {
        // Enter frees the previous area's objects and starts loadDataFiles; once isLoaded_ is set,
        // the player start positions are read from the loaded formations.
        switch (signal)
        {
        case FSMBase.ActionState.Enter:
            clearDataFiles();
            StartCoroutine(loadDataFiles());
            break;
        case FSMBase.ActionState.Update:
            if (isLoaded_)
            {
                calcStartParams(nowArea_);
                state_.transition(stateCreateGimmick);
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }


    /// <summary>
    /// ギミック敵を作る
    /// </summary>
    private int stateCreateGimmick(int signal)
    {
        // Queues startCreate rows and creates them; if none are queued no coroutine starts and the
        // next Update moves on at once.
        switch (signal)
        {
        case FSMBase.ActionState.Enter:
            calcGimmick(nowArea_);

            if (addList_.Count > 0)
            {
                StartCoroutine(createFirstGimmickUnit());
            }
            break;
        case FSMBase.ActionState.Update:
            if (!isRunning_)
            {
                isReady_ = true;
                state_.transition(stateCreateDefenseUnit);
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }

    /// <summary>
    /// 防衛ユニットを作る
    /// </summary>
    private int stateCreateDefenseUnit(int signal)
    {
        // Same pattern for startCreateDefense rows.
        switch (signal)
        {
        case FSMBase.ActionState.Enter:
            calcDefenseUnit(nowArea_);

            if (addList_.Count > 0)
            {
                StartCoroutine(createDefenseUnit());
            }
            break;
        case FSMBase.ActionState.Update:
            if (!isRunning_)
            {
                isReady_ = true;
                state_.transition(stateWaitStart);
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }

    /// <summary>
    /// ウェーブ待ち
    /// </summary>
    private int stateWaitStart(int signal)
    {
        // Holds the area until startWaveBattle sets isStarted_, then queues the first wave.
        switch (signal)
        {
        case FSMBase.ActionState.Enter:
            break;
        case FSMBase.ActionState.Update:
            if (isStarted_)
            {
                if (Battle.Instance.UnitMan.isResidentSupport())
                {
                    Battle.Instance.UnitMan.enableSupportUnit();
                }

                isCleared_ = false;
                calcFirstWave(nowArea_);
                state_.transition(stateStartBattle);
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }

    /// <summary>
    /// 全滅条件に対応しているか？
    /// </summary>
    private bool IsEnableDestoryAll
    {
        // When the finish condition does not use the all-destroyed rule, stateStartBattle never
        // hands over to stateCheckNextBattle.
        get { return Battle.Instance.AreaMan.FinishCondition.EnableEnemyAllDestroyCondition; }
    }

    /// <summary>
    /// バトル開始
    /// </summary>
    private int stateStartBattle(int signal)
    {
        // The main per-frame loop: apply deletions, retire dead groups, then either finish the
        // area or release and create the next groups.
        switch (signal)
        {
        case FSMBase.ActionState.Enter:
            isRunningWave_ = true;

            if (addList_.Count != 0)
            {
                StartCoroutine(createEnemyUnit());
            }
            break;
        case FSMBase.ActionState.Update:
            if (null != vmedium_ && null != vmedium_.anim)
            {
                vmedium_.update();
            }
            
            // 生成中.
            if (isRunning_)
            {
                // Nothing below runs while a creation coroutine is active, so lists are not
                // changed under it.
                break;
            }

            //IDが登録されたものが削除設定を受けていたら消す
            for (int i = deleteList_.Count - 1; i >= 0; i--)
            {
                uint hash = deleteList_[i];
                if (getGroupStatus(hash) == GroupStatus.Active)
                {
                    if (runningList_.Contains(hash))
                    {
                        runningList_.Remove(hash);
                    }
                    else if (runningDefenseList_.Contains(hash))
                    {
                        runningDefenseList_.Remove(hash);
                    }

                    removeGroup(hash);
                    setGroupStatus(hash, GroupStatus.Dead);
                }
            }
            deleteList_.Clear();



            //終了条件が個別指定の時、チェック
            for (int i = 0; i < runningList_.Count; ++i)
            {
                uint key = runningList_[i];

                // A running group is marked Dead once UnitMan reports no units left in it.
                if (funcCheckDestroyGroupOne(key))
                {
                    setGroupStatus(key, GroupStatus.Dead);
                }

                if (getGroupStatus(key) == GroupStatus.Dead)
                {
                    if (runningList_.Contains(key))
                    {
                        runningList_.Remove(key);
                    }
                }
            }

            //防衛ターゲットの終了条件チェック
            for(int i = 0; i < runningDefenseList_.Count; i++)
            {
                uint key = runningDefenseList_[i];

                if(funcCheckDestroyDefenseGroupOne(key))
                {
                    setGroupStatus(key, GroupStatus.Dead);
                }

                if(getGroupStatus(key) == GroupStatus.Dead)
                {
                    if(runningDefenseList_.Contains(key))
                    {
                        runningDefenseList_.Remove(key);
                    }
                }
            }

            // Requires every enemy gone, no group mid-creation and nothing pending in checkList_;
            // remaining running groups are marked Dead.
            if (IsEnableDestoryAll && funcCheckDestroyAll() && checkList_.Count == 0)
            {
                for (int i = 0; i < runningList_.Count; i++)
                {
                    uint key = runningList_[i];
                    setGroupStatus(key, GroupStatus.Dead);
                }
                runningList_.Clear();
                state_.transition(stateCheckNextBattle);
            }
            else
            {
                // Otherwise pending rows are tested, waiting rows are re-checked once checkList_
                // has emptied, and a creation coroutine starts only if something was queued.
                checkNextGroup();

                if (checkList_.Count == 0)
                {
                    calcNextGroupList();
                }

                if (addList_.Count == 0)
                {
                    break;
                }

                StartCoroutine(createEnemyUnit());
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }



    /// <summary>
    /// バトル終了チェック
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    private int stateCheckNextBattle(int signal)
    {
        // Enter releases whatever the final checks allow. If that queues or leaves pending
        // anything, the battle resumes; otherwise, once checkAllDead agrees, the area is reported
        // as fully killed and the state machine goes back to stateNone.
        switch (signal)
        {
        case FSMBase.ActionState.Enter:
            checkNextGroup();
            break;
        case FSMBase.ActionState.Update:
            if (0 != addList_.Count || 0 != checkList_.Count)
            {
                state_.transition(stateStartBattle);
            }
            else
            {
                if (checkAllDead())
                {
                    Battle.Instance.AreaMan.FinishCondition.IsEnemyAllDead = true;
                    isStarted_ = false;
                    isRunningWave_ = false;
                    state_.transition(stateNone);
                }
            }
            break;
        }

        return FSMBase.ActionState.Continue;
    }

    /// <summary>
    /// 文字履歴の比較
    /// </summary>
    private static int compareEnemyGroup(string a, string b)
    {
        // string.CompareTo compares by the current culture.
        return a.CompareTo(b);
    }

    /// <summary>
    /// 強制的に仕掛けを作る
    /// </summary>
    private void calcGimmick(int area)
    {
        // startCreate rows are queued unconditionally and taken out of the waiting and check lists
        // so no condition can trigger them again.
        addList_.Clear();

        foreach (uint key in waveTable_.HashKeys)
        {
            var decide = waveTable_.getCondition(key);
            if (decide != COMM_START_CREATE)
            {
                continue;
            }

            calcAddGroup(key);

            if (checkList_.Contains(key))
            {
                checkList_.Remove(key);
            }

            if (waitingList_.Contains(key))
            {
                waitingList_.Remove(key);
            }
        }
    }

    /// <summary>
    /// 防衛ユニットを作る計算
    /// </summary>
    /// <param name="area"></param>
    private void calcDefenseUnit(int area)
    {
        addList_.Clear();

        foreach (uint key in waveTable_.HashKeys)
        {
            string condition = waveTable_.getCondition(key);
            if (condition != COMM_START_CREATE_DEFENSE)
            {
                continue;
            }

            // A decide function, if named, runs for its side effects; its result does not stop the
            // row from being queued.
            decideFunc decideFunc = null;
            string decide = waveTable_.getDecideFunc(key);
            if (!string.IsNullOrEmpty(decide) && decideFuncList_.TryGetValue(decide, out decideFunc))
            {
                decideFunc.Invoke(key);
            }

            calcAddGroup(key);

            if (checkList_.Contains(key))
            {
                checkList_.Remove(key);
            }

            if (waitingList_.Contains(key))
            {
                waitingList_.Remove(key);
            }
        }
    }


    /// <summary>
    /// 初期WAVE計算
    /// </summary>
    private void calcFirstWave(int area)
    {
        // waitStartSignal rows are queued when their decide function passes or when they have
        // none; rows that fail stay in waitingList_ for later checks. Random boss candidates go to
        // checkList_, where checkNextGroup evaluates them each frame.
        addList_.Clear();

        foreach (uint key in waveTable_.HashKeys)
        {
            string condition = waveTable_.getCondition(key);
            if (condition == COMM_WAIT_START_SIGNAL)
            {
                decideFunc func = null;
                bool isAdd = true;
                string decide = waveTable_.getDecideFunc(key);
                if (!string.IsNullOrEmpty(decide) && decideFuncList_.TryGetValue(decide, out func))
                {
                    isAdd = func.Invoke(key);
                }

                if (isAdd)
                {
                    calcAddGroup(key);

                    if (waitingList_.Contains(key))
                    {
                        waitingList_.Remove(key);
                    }
                }
            }
            else if (condition == COMM_SET_RANDOM_BOSS)
            {
                if (randomBossList_g.Contains(key))
                {
                    checkList_.Add(key);
                }
            }
        }
    }


    /// <summary>
    /// 全滅した
    /// </summary>
    /// <returns></returns>
    public bool checkAllDead()
    {
        // Only checkList_, addList_ and runningList_ are examined; all three must be empty.
        bool isDead = true;

        if (checkList_.Count != 0 || addList_.Count != 0)
        {
            isDead = false;
        }

        if (runningList_.Count != 0)
        {
            isDead = false;
        }

        return isDead;
    }

    private void createNextGroups()
    {
    }

    /// <summary>
    /// 敵出現終了やられた
    /// </summary>
    public bool IsClearedBattle
    {
        get { return isCleared_; }
        set { isCleared_ = value; }
    }

    /// <summary>
    /// 敵グループの状態を設定
    /// </summary>
    /// <param name="groupHash"></param>
    /// <param name="status"></param>
    private void setGroupStatus(uint groupHash, GroupStatus status)
    {
        // Hashes without a slot, such as map effect rows, are ignored silently.
        int areaIndex;
        if (!areaEnemyList_.TryGetValue(groupHash, out areaIndex))
        {
            return;
        }

        nowStatus_.setStatus(areaIndex, (int)status);
    }

    /// <summary>
    /// 敵グループの状態を取得
    /// </summary>
    public GroupStatus getGroupStatus(uint groupHash)
    {
        // Unknown hashes read as Wait, so callers that must not create unindexed rows check
        // areaEnemyList_ first.
        GroupStatus ret = GroupStatus.Wait;
        int areaIndex;
        if (areaEnemyList_.TryGetValue(groupHash, out areaIndex))
        {
            ret = (GroupStatus)nowStatus_.getStatus(areaIndex);
        }

        return ret;
    }

    public bool IsUpdate { get; set; }

    /// <summary>
    /// Host以外は回収する
    /// </summary>
    public void synchronize()
    {
        // Runs only when IsUpdate has been set from outside, and clears it so each host snapshot
        // is applied once.
        if (!IsUpdate)
        {
            return;
        }
        IsUpdate = false;

        //Host情報から Clientが作るものを算出する
        //Host削除リストから 削除するグループを算出する

        //データの回収
        AreaStatusContainer data = Synchronizer2.Instance.AreaStatus;

        // Host data for another area is ignored.
        if (areaInfo_ == null || areaInfo_.areaNum != data.CommonStatus.area)
        {
            return;
        }

        //グループ排出
        int[] hostFlags = data.CommonStatus.flag.Flags;
        // Each int packs 16 groups at 2 bits each, so slot s is bits 2*(s%16) of Flags[s/16]; slot
        // 18, for example, is bits 4 and 5 of Flags[1]. reverseEnemyList_ turns the slot back into
        // the group hash.
        int[] groupFlags = nowStatus_.Flags;
        for (int f = 0; f < groupFlags.Length; ++f)
        {
            if (hostFlags[f] == groupFlags[f])
            {
                continue;
            }

            for (int b = 0; b < 16; ++b)
            {
                int hostState = (hostFlags[f] >> (b * 2)) & 0x03;
                int currentState = (groupFlags[f] >> (b * 2)) & 0x03;

                if(hostState == currentState)
                {
                    continue;
                }

                uint key = reverseEnemyList_[f * 16 + b];
                //add作成
                if (hostState == (int)GroupStatus.Active)
                {
                    if (currentState == (int)GroupStatus.Wait || currentState == (int)GroupStatus.WakeUp)
                    {
                        addList_.Add(key);
                        if (waitingList_.Contains(key))
                        {
                            waitingList_.Remove(key);
                        }
                        if (checkList_.Contains(key))
                        {
                            checkList_.Remove(key);
                        }
                        if(waveTable_.getDecideFunc(key) == COMM_SET_RANDOM_BOSS)
                        {
                            eraseRandomBossList();
                        }
                        continue;
                    }
                }

                //削除
                if(hostState == (int)GroupStatus.Dead)
                {
                    if(currentState != (int)GroupStatus.Dead)
                    {
                        deleteList_.Add(key);
                        if (waitingList_.Contains(key))
                        {
                            waitingList_.Remove(key);
                        }
                        if (checkList_.Contains(key))
                        {
                            checkList_.Remove(key);
                        }
                    }
                }



            }
        }

        //排出指定完了
    }

    /// <summary>
    /// Host Update用のデータ作成
    /// </summary>
    public void checkUpdate()
    {
        // Only the host writes; other players read the same container in synchronize.
        Synchronizer2 synchronizer = Synchronizer2.Instance;
        if (!synchronizer.IsGameHost)
        {
            return;
        }

        if (areaInfo_ == null)
        {
            return;
        }

        // Writes the area number and the status object only on send ticks.
        if (ServiceLocator<Common.AppTime>.Instance.IsSendTime)
        {
            AreaStatusContainer data = synchronizer.AreaStatus;

            data.MyStatus.area = (short)areaInfo_.areaNum;
            data.MyStatus.flag = nowStatus_;
        }
    }

    private delegate bool checkFunc(uint hash, List<uint> triggers);
    private Dictionary<string, checkFunc> checkFuncList_;

    public bool IsReady
    {
        get { return isReady_; }
    }

    public bool IsRunningWave
    {
        get { return isRunningWave_; }
    }


    public Wave_DataTableAccessor WaveTable
    {
        get { return waveTable_; }
    }

    public BuffDistributor BuffDistributor
    {
        get { return buffDistributor_; }
    }

    /// <summary>
    /// VMちゃんを設定する
    /// </summary>
    /// <param name="groupHash"></param>
    private void setVcolonyRate(uint groupHash)
    {
        // The first defeat argument is a percentage: "25" becomes 0.25, and text that does not
        // parse becomes 0. requestUpdateRate sets the rate, while addVcolonyRate below adds it.
        ParameterTable.IArray<string> args = waveTable_.getDefeatArg(groupHash);

        float rate = 0.0f;
        float.TryParse(args[0], out rate);
        rate = (rate / 100.0f);

        if (vmedium_ != null)
        {
            vmedium_.requestUpdateRate(rate, true);
        }
    }


    /// <summary>
    /// VMちゃんを加算する
    /// </summary>
    /// <param name="groupHash"></param>
    private void addVcolonyRate(uint groupHash)
    {
        ParameterTable.IArray<string> args = waveTable_.getDefeatArg(groupHash);

        float rate = 0.0f;
        float.TryParse(args[0], out rate);
        rate = (rate / 100.0f);

        if (vmedium_ != null)
        {
            vmedium_.requestAddRate(rate, true);
        }
    }

    /// <summary>
    /// VMedium存在チェック
    /// </summary>
    /// <returns></returns>
    public bool hasVMedium()
    {
        return (vmedium_ != null && null != vmedium_.anim);
    }

    /// <summary>
    /// Vmedium ボス出現パターン
    /// </summary>
    public void setVMediumBossAppear()
    {
        // Does nothing until the colony prefab has loaded.
        if(vmedium_ == null || null == vmedium_.anim)
        {
            return;
        }

        vmedium_.anim.SetBool("Damage03", true);
        Sound.Player.playSE("se_wc_boss_core_break_01");
        // After the damage animation and sound, the colony rate is set to 1.0.
        vmedium_.requestUpdateRate(1.0f, false);
    }

    /// <summary>
    /// Vmedium デバッグコマンド
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    public void debugDrawVMediumMenu()
    {
    }

    /// <summary>
    /// 死亡した際に対象のグループが破壊された際に処理すべき、演出用イベントを、関数企画で呼び出す
    /// </summary>
    /// <param name="id"></param>
    public void onDestroyCallback(ObjId id)
    {
        // Player deaths never trigger wave events.
        if (id.ManageType == ObjId.ManagedType.Player)
        {
            return;
        }

        string groupStr = id.Group;

        uint groupHash = waveTable_.getHashFromKey(groupStr);
        string defeat = waveTable_.getDefeatFunc(groupHash);


        //全滅時に演出メソッドを呼ぶが、個別の呼び出し方法がある可能性が高いため
        //一旦の調整で動いた可能性がある
        //そのためアレンジ可能なように
        if(funcCheckDestroyGroupOne(groupHash, id))
        {
            defeatFunc func = null;
            if (!string.IsNullOrEmpty(defeat) && defeatFuncList_.TryGetValue(defeat, out func))
            {
                func.Invoke(groupHash);
            } else
            {
                //愚地侵略専用 可変では対応が出来ないため、別方法を検討するまで内包する
                string decide = waveTable_.getDecideFunc(groupHash);
                if (decide == FUNC_DEFEAT_ADD_RATE_BOSS)
                {
                    defeatAddRateBoss(groupHash);
                    ++areaFlags[2];
                }
            }
        }


        if(vmedium_ != null && null != vmedium_.anim)
        {
            // A manual colony reacts with a damage animation and voice on every death in a
            // setVColonyRate group, not only the last.
            if (!vmedium_.isAuto && defeat == DEFEAT_SET_VCOLONY_RATE)
            {
                vmedium_.anim.SetBool("Damage02", true);
                Sound.Player.playSE("se_boss_voice_threat_03");
            }
        }
    }


    /// <summary>
    /// 出現申請演出
    /// </summary>
    public void requestEmergencyAlert()
    {
        StartCoroutine(requestEmergencyAlert(0));
    }


    /// <summary>
    /// 出現申請演出
    /// </summary>
    /// <param name="groupHash"></param>
    private IEnumerator requestEmergencyAlert(uint groupHash)
    {
        // Waits for any running communication talk, then keeps isWarning_ set for at least the
        // 2-second jingle and until the alert effect reports completion.
        while (Battle.Instance.CommTalk.IsRunning)
        {
            yield return null;
        }

        isWarning_ = true;
        isExecuting_ = true;

        int handle = Sound.Player.playSE("jingle_0003");
        BattleFxCtrl.Instance.startFx(BattleFxCtrl.FxType.EmergencyAlert,
            null, delegate () {
            isExecuting_ = false;
        });

        yield return new UnityEngine.WaitForSeconds(2.0f);

        Sound.Player.stopSE(handle);
        while (isExecuting_)
        {
            yield return null;
        }
        isWarning_ = false;

        yield break;
    }

    /// <summary>
    /// ターゲットの破壊?
    /// </summary>
    public void requestTargetDestruction()
    {
        StartCoroutine(targetDestruction(0));
    }

    /// <summary>
    /// ターゲットの破壊通知?
    /// </summary>
    /// <param name="groupHash"></param>
    /// <returns></returns>
    private IEnumerator targetDestruction(uint groupHash)
    {
        // Waits for any running communication talk, then keeps isWarning_ set for 2.5 seconds: the
        // 2-second jingle plus half a second.
        while (Battle.Instance.CommTalk.IsRunning)
        {
            yield return null;
        }

        isWarning_ = true;

        int handle = Sound.Player.playSE("jingle_0003");
        BattleFxCtrl.Instance.startFx(BattleFxCtrl.FxType.TargetDestruction, null, null);

        yield return new UnityEngine.WaitForSeconds(2.0f);
        Sound.Player.stopSE(handle);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        isWarning_ = false;

        yield break;
    }

    public bool IsWarning
    {
        get { return isWarning_; }
        set { isWarning_ = value; }
    }

    public bool IsRunning
    {
        get { return isRunning_; }
    }

    /// <summary>
    /// SPスキルがあるか？
    /// </summary>
    public bool HasActiveSpSkill
    {
        get { return spSkillSpawnMan_.hasActive(); }
    }

    /// <summary>
    /// プレイヤー開始位置、再生する曲のセット
    /// </summary>
    private void calcStartParams(int area)
    {
        // Without a usable setStartParam row, isExistPlayerPos_ stays false and getPlayerPos falls
        // back to startOffset_g.
        isExistPlayerPos_ = false;
        bgmId_ = "none";

        //開始指定場所の読み込み
        foreach (uint key in waveTable_.HashKeys)
        {
            string condition = waveTable_.getCondition(key);
            if (condition != COMM_SET_START_PARAMS)
            {
                continue;
            }

            string decide = waveTable_.getDecideFunc(key);
            decideFunc func = null;
            // Rows whose decide function is registered only run it and the scan continues; the
            // first row without a registered decide function sets the positions and ends the loop.
            if (decideFuncList_.TryGetValue(decide, out func))
            {
                func.Invoke(key);
            }
            else
            {
                bgmId_ = waveTable_.getBgmName(key);

                string formName = waveTable_.getFormation(key);
                if (string.IsNullOrEmpty(formName))
                {
                    formName = defaultStartFormationName_g;
                }

                FormationData data = null;
                if (formationList_.TryGetValue(formName, out data))
                {
                    // A temporary copy of the formation is placed like a wave; children named "1"
                    // to "4" give the start position and rotation of players 0 to 3, so child "2"
                    // sets index 1. The copy is destroyed afterwards.
                    Transform form = Instantiate(data.go).transform;
                    var angles = WaveTable.getAngle(key);
                    var pos = WaveTable.getPosition(key);
                    Vector3 startPos = new Vector3(pos[0], pos[1], pos[2]);
                    Vector3 startAngle = new Vector3(angles[0], angles[1]);
                    Battle.Instance.UnitMan.transformPlacement(form, startPos, startAngle, (WavePlacement)WaveTable.getPlacement(key));

                    var trans = form.GetComponentsInChildren<Transform>();
                    for(int i = 0; i < trans.Length; ++i)
                    {
                        string name = trans[i].name;
                        int index;
                        if(int.TryParse(name, out index))
                        {
                            index--;
                            if(0 <= index && index <= PLAYER_MAX - 1)
                            {
                                playerPosOffset_[index] = trans[i].position;
                                playerRotOffset_[index] = trans[i].rotation;
                            }

                        }
                    }

                    isExistPlayerPos_ = true;
                    Destroy(form.gameObject);
                }

                break;
            }
        }
    }

    /// <summary>
    /// プレイヤーの位置を設定する
    /// </summary>
    public void setPlayerStartParam()
    {
        //カメラの向きと自機の向きをそろえる
        foreach (var playerUnit in UnitManager.Instance.getPlayerList())
        {
            if (null != playerUnit)
            {
                // The player's GroupId indexes the four start slots; position and rotation are
                // applied only to units with a move controller.
                int index = playerUnit.objId.GroupId;
                var moveCtrl = playerUnit.GetComponent<UnitMoveCtrl>();
                if (null != moveCtrl)
                {
                    playerUnit.transform.position = getPlayerPos(index);
                    playerUnit.transform.localRotation = getPlayerRot(index);
                    moveCtrl.resetMove();
                }
                var lookCtrl = playerUnit.GetComponent<UnitLookAtCtrl>();
                
                if (null != lookCtrl)
                {
                    lookCtrl.setLookAt(Vector3.forward);
                }
            }
        }
        BattleCameraCtrl.Instance.resetCamera(Vector3.zero);
    }

    public Vector3 getPlayerPos(int index)
    {
        if (!isExistPlayerPos_)
        {
            // Default offsets are used until calcStartParams has read a start formation.
            return startOffset_g[index];
        }

        return playerPosOffset_[index];
    }

    public Quaternion getPlayerRot(int index)
    {
        if (!isExistPlayerPos_)
        {
            return Quaternion.identity;
        }

        return playerRotOffset_[index];
    }

    /// <summary>
    /// get action function
    /// </summary>
    private void createFuncTable()
    {
        // checkFuncList_ decides when a waiting row may enter checkList_, and is used in
        // calcNextGroupList; the static funcList_g decides when a pending row is released for
        // creation, in checkNextGroup. The same condition keys map to different checks in the two
        // tables.
        Dictionary<string, checkFunc> checker = new Dictionary<string, checkFunc>
        {
            { COMM_START_TIME_LINE, checkTimeLine },
            { COMM_WAIT_SCRIPT_SIGNAL, checkScriptSignal },
            { COMM_DESTROY_ALL, checkTriggerGroup },
            { COMM_DESTROY_GROUP, checkTriggerGroup },
            { COMM_DESTROY_LEGION, checkTriggerLegion },
            { COMM_DESTROY_LEGION_FIX, checkTriggerLegion },
            { COMM_DESTROY_LEGION_RANDOM_BOSS, checkTriggerLegion },
        };
        checkFuncList_ = checker;

        // Decide functions are looked up by the row's decide column; a false result holds the row
        // back.
        Dictionary<string, decideFunc> decider = new Dictionary<string, decideFunc>
        {
            { FUNC_RANDOM_BOSS, decideRandomBoss },
            { FUNC_DEFEAT_ADD_RATE_BOSS, decideDefeatAddRateBoss },
            { FUNC_ENABLE_AURASKY, enableAuraSky },
            { FUNC_SET_TARGETLIST_PERCENT, setTargetListPercent },
        };
        decideFuncList_ = decider;

        // Defeat functions are looked up by the row's defeat column and run from
        // onDestroyCallback.
        Dictionary<string, defeatFunc> deafter = new Dictionary<string, defeatFunc>
        {
            { DEFEAT_SET_VCOLONY_RATE, setVcolonyRate },
            { DEFEAT_ADD_VCOLONY_RATE, addVcolonyRate },
            { DEFEAT_DISABLE_AURASKY, disableAuraSky },
        };
        defeatFuncList_ = deafter;
    }



    /// <summary>
    /// シグナル更新処理
    /// </summary>
    private bool checkScriptSignal(uint groupHash, List<uint> signalList)
    {
        // Matches when the first trigger equals ScriptEnemyGroup parsed as an int; an empty
        // ScriptEnemyGroup never matches, and int.Parse throws on non-numeric text.
        bool ret = true;

        if (string.IsNullOrEmpty(ScriptEnemyGroup))
        {
            ret = false;
        }
        else if ((int)signalList[0] != int.Parse(ScriptEnemyGroup))
        {
            ret = false;
        }

        return ret;
    }


    /// <summary>
    /// トリガーグループ
    /// </summary>
    private bool checkTriggerLegion(uint groupHash, List<uint> legioList)
    {
        // Entry is held back while any row with the same legion id is still in checkList_ or
        // addList_; a row of legion 3 waits while another legion-3 row is queued.
        var triggerId = waveTable_.getLegionId(groupHash);

        for (int i = 0; i < checkList_.Count; i++)
        {
            var id = waveTable_.getLegionId(checkList_[i]);
            if (id == triggerId)
            {
                return false;
            }
        }

        for (int i = 0; i < addList_.Count; i++)
        {
            var id = waveTable_.getLegionId(addList_[i]);
            if (id == triggerId)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// トリガーグループ
    /// </summary>
    private bool checkTriggerGroup(uint groupHash, List<uint> triggerList)
    {
        // Every trigger hash must be in runningList_, meaning the trigger groups are alive at that
        // moment; an empty trigger list passes.
        bool ret = true;
        for (int i = 0; i < triggerList.Count && false != ret; i++)
        {
            ret = runningList_.Contains(triggerList[i]);
            if (!ret)
            {
                ret = false;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// ランダムボス敵を作る。
    /// </summary>
    /// <param name="hash"></param>
    private bool decideRandomBoss(uint hash)
    {
        return calcRandomRate(hash);
    }

    /// <summary>
    /// 愚地ボス出現割合。
    /// </summary>
    /// <param name="hash"></param>
    private bool decideDefeatAddRateBoss(uint hash)
    {
        // Always lets the row through; its rate effect happens on defeat in onDestroyCallback.
        return true;
    }

    /// <summary>
    /// 空の一部を発光させる
    /// </summary>
    private bool enableAuraSky(uint hash)
    {
        // Walks Battle, ProgressMan, AreaMan and MapMan, returning false if any link is null.
        Battle battle = Battle.Instance;
        MapManager mapManager;
        if (battle == null)
        {
            mapManager = null;
        }
        else
        {
            ProgressManager progressManager = battle.ProgressMan;
            if (progressManager == null)
            {
                mapManager = null;
            }
            else
            {
                AreaManager areaManager = progressManager.AreaMan;
                if (areaManager == null)
                {
                    mapManager = null;
                }
                else
                {
                    mapManager = areaManager.MapMan;
                }
            }
        }

        MapManager mapMan = mapManager;
        if (null == mapMan)
        {
            return false;
        }

        mapMan.setActiveAuraSky(true);
        return true;
    }

    /// <summary>
    /// 対象となる敵の範囲を決める
    /// </summary>
    /// <param name="hash"></param>
    private bool setTargetListPercent(uint hash)
    {
        UnitManager unitMan = UnitManager.Instance;
        if(null == unitMan)
        {
            return false;
        }

        // The first decide argument becomes the percentage; with no argument it is 0, and
        // float.Parse throws on non-numeric text.
        ParameterTable.IArray<string> args = waveTable_.getDecideArg(hash);
        float percent = 0;
        if(args.Count > 0)
        {
            percent = float.Parse(args[0]);
        }
        unitMan.DefenseInTargetListPercent = percent;
        return true;
    }

    /// <summary>
    /// 愚地ボスの割合計算
    /// </summary>
    /// <param name="hash"></param>
    private bool defeatAddRateBoss(uint hash)
    {
        // args[0] keys the accumulated list and the rest are per-candidate additions summed across
        // defeats; two defeats with "1" and "0.5" give [2, 1].
        ParameterTable.IArray<string> args = waveTable_.getDecideArg(hash);
        string key = args[0];
        List<float> list;
        if(addRateBossList_g.TryGetValue(key, out list))
        {
            for (int i = 1; i < args.Count; i++)
            {
                string s = args[i];
                float add = float.Parse(s);
                if (i - 1 < list.Count)
                {
                    list[i - 1] += add;
                } else
                {
                    list.Add(add);
                }
            }
        } else
        {
            list = new List<float>();
            for (int i = 1; i < args.Count; i++)
            {
                string s = args[i];
                float rate = float.Parse(s);
                list.Add(rate);
            }
            addRateBossList_g.Add(key, list);
        }

        return true;
    }

    /// <summary>
    /// 空の発光を止める
    /// </summary>
    private void disableAuraSky(uint hash)
    {
        Battle battle = Battle.Instance;
        MapManager mapManager;
        if (battle == null)
        {
            mapManager = null;
        }
        else
        {
            ProgressManager progressManager = battle.ProgressMan;
            if (progressManager == null)
            {
                mapManager = null;
            }
            else
            {
                AreaManager areaManager = progressManager.AreaMan;
                if (areaManager == null)
                {
                    mapManager = null;
                }
                else
                {
                    mapManager = areaManager.MapMan;
                }
            }
        }

        MapManager mapMan = mapManager;
        if (null == mapMan)
        {
            return;
        }

        mapMan.setActiveAuraSky(false);
    }

    /// <summary>
    /// 条件を満たしているものをチェックリストに追加
    /// </summary>
    private void calcNextGroupList()
    {
        // Every waiting row whose condition is not in checkFuncList_ falls back to
        // checkTriggerGroup.
        int befCheckCount = checkList_.Count;

        for (int i = 0; i < waitingList_.Count; i++)
        {
            uint key = waitingList_[i];
            var condition = waveTable_.getCondition(key);
            var triggers = triggerLists_[key];
            bool result = true;

            checkFunc checker = null;
            if (checkFuncList_.TryGetValue(condition, out checker))
            {
                result = checker.Invoke(key, triggers);
            } else
            {
                result = checkTriggerGroup(key, triggers);
            }

            if (result)
            {
                checkList_.Add(key);
            }
        }

        // Rows are removed from waitingList_ after the loop, not inside it, so the index walk is
        // not disturbed.
        foreach (uint key in checkList_)
        {
            waitingList_.Remove(key);
        }
    }

    /// <summary>
    /// ランダム計算
    /// </summary>
    /// <returns>ランダムに作ったのは子供か</returns>
    private bool calcRandomRate(uint groupHash)
    {
        // Returns whether the random boss may be released now. Only the host draws, once per area,
        // while areaFlags[0] is 0xFF; other players wait for the host's choice to arrive in
        // areaFlags[0].
        Synchronizer2 synchro = Synchronizer2.Instance;
        string key = waveTable_.getKeyFromHash(groupHash);
        if (synchro.IsGameHost)
        {
            if (areaFlags[0] != 0xFF)
            {
                return false;
            }

            float hitRate = 0.0f;
            ParameterTable.IArray<string> decides = waveTable_.getDecideArg(groupHash);
            List<float> rates = null;
            addRateBossList_g.TryGetValue(key, out rates);

            //レア度抽選
            for (int i = 0; i < decides.Count; ++i)
            {
                if (i >= randomBossList_g.Count)
                {
                    continue;
                }

                string rateStr = decides[i];
                float rate = 0.0f;
                if (!string.IsNullOrEmpty(rateStr))
                {
                    rate = float.Parse(rateStr);
                }

                if (rates != null)
                {
                    rate += rates[i];
                }

                if (i != 0)
                {
                    rate *= rareUpRate_;
                }

                if (rate < 0.0f)
                {
                    rate = 0.0f;
                }

                hitRate += rate;
                randomRateRange_g.Add(hitRate);
            }

            decideRange_g = areaRandom_ * hitRate;
            // If every rate is 0, no range exceeds the target of 0 and the last range is chosen;
            // the result is clamped to the candidate count.
            int randomGroup = randomRateRange_g.Count - 1;
            for (int i = 0; i < randomRateRange_g.Count; ++i)
            {
                if (decideRange_g < randomRateRange_g[i])
                {
                    randomGroup = i;
                    break;
                }
            }

            if (randomGroup >= randomBossList_g.Count)
            {
                randomGroup = randomBossList_g.Count - 1;
            }

            areaFlags[0] = (byte)randomGroup;
        }
        else if (areaFlags[0] == 0xFF)
        {
            return false;
        }

        return true;
    }

    private void eraseRandomBossList()
    {
        // After a candidate is chosen, no other candidate may still be released from checkList_.
        for (int i = 0; i < randomBossList_g.Count; ++i)
        {
            uint key = randomBossList_g[i];
            if (checkList_.Contains(key))
            {
                checkList_.Remove(key);
            }
        }
    }

    /// <summary>
    /// チェックリストからグループを呼び出し
    /// </summary>
    private uint calcAddGroup(uint baseHash)
    {
        // Returns the hash actually queued. A random boss row is swapped for the candidate chosen
        // in areaFlags[0] when that index is valid; the candidate leaves the waiting list and the
        // original row is marked Dead.
        uint groupHash = baseHash;
        var decide = waveTable_.getDecideFunc(groupHash);
        bool isEraseRandom = false;
        if (decide == FUNC_RANDOM_BOSS)
        {
            isEraseRandom = true;
            int randomIndex = areaFlags[0];
            if (randomIndex < randomBossList_g.Count)
            {
                groupHash = randomBossList_g[randomIndex];

                if (waitingList_.Contains(groupHash))
                {
                    waitingList_.Remove(groupHash);
                }

                setGroupStatus(baseHash, GroupStatus.Dead);
            }
        }

        //追加候補から存在していないかを確認
        if(getGroupStatus(groupHash) != GroupStatus.Wait)
        {
            return groupHash;
        }

        addList_.Add(groupHash);
        if (isEraseRandom)
        {
            eraseRandomBossList();
        }

        return groupHash;
    }

    /// <summary>
    /// 終了チェック
    /// </summary>
    private void checkNextGroup()
    {
        // Uses the static funcList_g; a pending row whose condition is missing from it stays in
        // checkList_ until removed elsewhere.
        int count = checkList_.Count;

        // tmpList_g is a shared static scratch list, cleared before and after use.
        List<uint> removeList = tmpList_g;
        removeList.Clear();

        conditionFunc findCondtion = null;
        decideFunc func = null;

        for (int i = 0; i < count; i++)
        {
            uint key = checkList_[i];
            var condition = waveTable_.getCondition(key);
            if (!funcList_g.TryGetValue(condition, out findCondtion))
            {
                continue;
            }

            List<uint> list = triggerLists_[key];
            bool ret = findCondtion.Invoke(key, list);
            if(ret)
            {
                // Once the condition holds, a named decide function can still veto the release.
                var decide = waveTable_.getDecideFunc(key);
                if (!string.IsNullOrEmpty(decide))
                {
                    if (decideFuncList_.TryGetValue(decide, out func))
                    {
                        ret = func.Invoke(key);
                    }
                }
            }


            if (ret)
            {
                calcAddGroup(key);
                removeList.Add(key);
            }
        }

        for(int i = 0; i < removeList.Count; i++)
        {
            checkList_.Remove(removeList[i]);
        }

        removeList.Clear();
    }

    /// <summary>
    /// 終了条件を調べる
    /// </summary>
    private bool funcCheckTimeLine(uint waveHash, List<uint> waveList)
    {
        // Timeline rows are released as soon as they are pending.
        return true;
    }



    /// <summary>
    /// シグナル更新処理(呼び出し専用)
    /// </summary>
    private bool funcWaitScriptSignal(List<uint> signalList)
    {
        // For each signal id: fails while any enemy with exclusions of 0 is alive, while any group
        // is WakeUp, or when ScriptEnemyGroup differs from the id's decimal text; an empty list
        // passes.
        for (int i = 0; i < signalList.Count; i++)
        {
            uint signalId = signalList[i];

            List<UnitBase> enemyList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
            if (enemyList.Count > 0)
            {
                for (int e = 0; e < enemyList.Count; e++)
                {
                    UnitBase unit = enemyList[e];
                    if (unit.exclusions == 0)
                    {
                        return false;
                    }
                }
            }

            foreach (uint key in areaEnemyList_.Keys)
            {
                GroupStatus status = getGroupStatus(key);
                if (status == GroupStatus.WakeUp)
                {
                    return false;
                }
            }

            if (ScriptEnemyGroup != signalId.ToString())
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// シナリオの上書きに対応した
    /// 全滅したか。
    /// </summary>
    /// <returns>True=全滅した False=生き残った</returns>
    private bool funcCheckDestroyAll()
    {
        // Enemies with a non-zero exclusions value do not count as survivors; a group still being
        // created counts as not destroyed.
        List<UnitBase> enemyList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
        if (enemyList.Count > 0)
        {
            for (int e = 0; e < enemyList.Count; e++)
            {
                UnitBase unit = enemyList[e];
                if (unit.exclusions == 0)
                {
                    return false;
                }
            }
        }

        foreach (uint key in areaEnemyList_.Keys)
        {
            GroupStatus status = getGroupStatus(key);
            if (status == GroupStatus.WakeUp)
            {
                return false;
            }
        }

        return true;
    }




    /// <summary>
    /// Wait and WakeUp groups are never destroyed; otherwise the group is destroyed only when
    /// UnitMan lists no dead-or-alive units for it in the shared TemporaryUnitBaseList buffer.
    /// </summary>
    public bool funcCheckDestroyGroupOne(uint groupHash)
    {
        bool ret = true;

        GroupStatus status = getGroupStatus(groupHash);
        if (status == GroupStatus.Wait || status == GroupStatus.WakeUp)
        {
            return false;
        }

        string groupIndex = waveTable_.getKeyFromHash(groupHash);

        //現在は配信地上戦以外は全員入れておく様にする
        List<UnitBase> deadOrAlive = null;
        var manMulti = Battle.Instance.UnitMan;
        deadOrAlive = manMulti.getDeadOrAliveEnemyGroup(groupIndex, manMulti.TemporaryUnitBaseList);

        if (0 < deadOrAlive.Count)
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Same rule as funcCheckDestroyGroupOne, but for defense groups.
    /// </summary>
    public bool funcCheckDestroyDefenseGroupOne(uint groupHash)
    {
        bool ret = true;

        GroupStatus status = getGroupStatus(groupHash);
        if (status == GroupStatus.Wait || status == GroupStatus.WakeUp)
        {
            return false;
        }

        string groupIndex = waveTable_.getKeyFromHash(groupHash);

        //防衛ユニットは全員入れておく
        List<UnitBase> deadOrAlive = null;
        var manMulti = Battle.Instance.UnitMan;
        deadOrAlive = manMulti.getDeadOrAliveDefenseGroup(groupIndex, manMulti.TemporaryUnitBaseList);

        if (0 < deadOrAlive.Count)
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Keeps only standard-generated units with no owner. The returned list is searchList_, which
    /// the next call overwrites.
    /// </summary>
    private List<UnitBase> getDeadOrAliveEnemyGroupWithoutChildren(string groupIndex)
    {
        UnitManager unitMan = Battle.Instance.UnitMan;
        List<UnitBase> deadOrAlive = unitMan.getDeadOrAliveEnemyGroup(groupIndex, unitMan.TemporaryUnitBaseList);

        searchList_.Clear();
        for (int i = 0; i < deadOrAlive.Count; ++i)
        {
            var enemyBase = deadOrAlive[i].EnemyBase;
            if (null == enemyBase ||
                null != enemyBase.GetOwnerUnit() ||
                enemyBase.generateType != EnemyBase.GenerateType.Standard)
            {
                continue;
            }

            searchList_.Add(deadOrAlive[i]);
        }

        return searchList_;
    }

    //終了条件が個別指定でok
    private bool funcCheckDestroyGroupOne(uint groupHash, ObjId uid)
    {
        // True when the dying unit is the last standard member or none are listed. With units 7
        // and 9 listed and 9 dying, two remain, so the result is false; types other than Enemy and
        // GroupUnit give false.
        bool ret = true;
        if (uid.ManageType != ObjId.ManagedType.Enemy &&
            uid.ManageType != ObjId.ManagedType.GroupUnit)
        {
            return false;
        }

        GroupStatus status = getGroupStatus(groupHash);
        if (status == GroupStatus.Wait || status == GroupStatus.WakeUp)
        {
            return false;
        }

        string groupIndex = waveTable_.getKeyFromHash(groupHash);

        //撃破時グループChaserのみ入ってくる（現状）
        List<UnitBase> deadOrAlive = getDeadOrAliveEnemyGroupWithoutChildren(groupIndex);
        if (deadOrAlive.Count == 0)
        {
        }
        else if (1 < deadOrAlive.Count)
        {
            ret = false;
        }
        else if (deadOrAlive[0].objId.Id != uid.Id)
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// 指定したグループがすべて死んでいる？
    /// </summary>
    /// <returns>True=全滅した False=生き残った</returns>
    private bool funcCheckDestroyGroup(List<uint> groupHashList)
    {
        // Every listed group must be destroyed; the first survivor stops the check.
        bool ret = true;

        for (int i = 0; i < groupHashList.Count; i++)
        {
            uint key = groupHashList[i];
            ret = funcCheckDestroyGroupOne(key);
            if (!ret)
            {
                return ret;
            }
        }

        return ret;
    }

    /// <summary>
    /// 指定した軍団に属する敵が残っているか
    /// (まだ出現していないものも、残っているとみなす)
    /// </summary>
    /// <param name="legionId">指定した軍団番号</param>
    /// <returns>指定軍団の敵が残っていたらfalse, 残っていなかったらtrue</returns>
    private bool checkDestroyLegionOne(uint legionId)
    {
        // まだ生成されていない中でmatchしているかどうか
        for (int i = 0; i < addList_.Count; ++i)
        {
            // A legion counts as alive while any row of it is still queued in addList_.
            uint waveHash = addList_[i];
            if (waveTable_.getLegionId(waveHash) == legionId)
            {
                return false;
            }
        }

        List<UnitBase> unitList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
        if (0 <= unitList.Count)
        {
            for (int e = 0; e < unitList.Count; e++)
            {
                UnitBase unit = unitList[e];
                // Enemies with a non-zero exclusions value are ignored when looking for living
                // legion members.
                if (unit.exclusions != 0)
                {
                    continue;
                }

                if (unit.legionId == legionId)
                {
                    return false;
                }
            }
        }

        return true;
    }

    //指定した軍団中に登場する敵が存在しているか & 終了条件を満たしているか
    //Hostがエリア番号、軍団番号を持ち回る。
    private bool funcCheckDestroyLegion(uint waveHash, List<uint> legionHashList)
    {
        uint legionId = 0;
        //一つだけ代入されている物はlegionごとにおく
        if (legionHashList.Count == 0)
        {
            legionId = (uint)waveTable_.getLegionId(waveHash);

            return checkDestroyLegionOne(legionId);
        }

        //複数対象一覧を作る物はこのまま
        for (int l = 0; l < legionHashList.Count; l++)
        {
            legionId = legionHashList[l];
            if (!checkDestroyLegionOne(legionId))
            {
                return false;
            }
        }

        return true;
    }

    //Hostが持つ敵IDから軍団番号を計算し終了条件を調べる
    private bool funcCheckDestroyLegionFix(uint waveHash, List<uint> legionHashList)
    {
        Synchronizer2 synchro = Synchronizer2.Instance;

        // The host lets only the first cleared legion through and records its low byte in
        // areaFlags[1]; if legion 2 clears first, rows of legion 5 stay false afterwards. Other
        // players pass only once the host's value has arrived.
        uint legionId = (uint)waveTable_.getLegionId(waveHash);
        if (!checkDestroyLegionOne(legionId))
        {
            return false;
        }

        if (synchro.IsGameHost)
        {
            //最初のやつ以外は何かが入れば抹殺しとく
            if (areaFlags[1] != 0xFF && areaFlags[1] != legionId)
            {
                return false;
            }

            //Hostのみ生成数の計算を行う、Clientは回収する
            areaFlags[1] = (byte)(legionId & 0xFF);
        }
        else if (areaFlags[1] == 0xFF)
        {
            return false;
        }

        return true;
    }

    private bool funcCheckDestroyRandom(uint waveHash, List<uint> legionHashList)
    {
        // The row's legion must be gone first; then the random boss draw decides the release.
        uint legionId = (uint)waveTable_.getLegionId(waveHash);
        if (!checkDestroyLegionOne(legionId))
        {
            return false;
        }

        return calcRandomRate(waveHash);
    }

    /// <summary>
    /// Static wrappers are needed because the static funcList_g cannot reference instance methods;
    /// each forwards through Instance.
    /// </summary>
    private static bool checkDestroyAll(uint waveHash, List<uint> targetHash)
    {
        return Instance.funcCheckDestroyAll();
    }

    private static bool checkDestroyGroup(uint waveHash, List<uint> groupHashList)
    {
        return Instance.funcCheckDestroyGroup(groupHashList);
    }

    private static bool checkDestroyLegion(uint waveHash, List<uint> legionList)
    {
        return Instance.funcCheckDestroyLegion(waveHash, legionList);
    }

    private static bool checkTimeLine(uint waveHash, List<uint> targetList)
    {
        return Instance.funcCheckTimeLine(waveHash, targetList);
    }

    private static bool checkWaitScriptSignal(uint waveHash, List<uint> targetList)
    {
        return Instance.funcWaitScriptSignal(targetList);
    }

    private static bool checkDestoryLegionFix(uint waveHash, List<uint> targetList)
    {
        return Instance.funcCheckDestroyLegionFix(waveHash, targetList);
    }

    private static bool checkDestoryLegionRandom(uint waveHash, List<uint> targetList)
    {
        return Instance.funcCheckDestroyRandom(waveHash, targetList);
    }

    public void setDropPlan(IList<CommonDropElementType> plans)
    {
        dropItemPlan_.setDropPlan(plans);
    }

    private void addDefeatLogGroup(WaveGroup group)
    {
        if(group == null)
        {
            return;
        }
        waveGroupList_.addActive(group);
        Battle.Instance.LogMan.DefeatLog.addWaveGroup(group);
    }

    public void sendDefeat(string groupId, UnitBase unit, EnemyBase.DestroyMode mode, bool isByContact, UnitBase perpetratorUnit, bool callParent)
    {
        // Defeats for groups no longer active are ignored.
        WaveGroup group = waveGroupList_.getActive(groupId);
        if (group == null)
        {
            return;
        }

        //scoreなどの為残しておくsendDefeatもここから
        WaveGroup.Data data = group.remove(unit, mode, isByContact);

        //path of destroy.
        if (mode == EnemyBase.DestroyMode.Batt)
        {
            var enemyBase = unit.EnemyBase;
            if (enemyBase != null)
            {
                var deadTime = (data == null ? float.MaxValue : data.aliveTime);
                var enemyId = enemyBase.enemyParams.enemyId;
                uint enemyHash = StrId.cnv(enemyId);

                // 各種Scoreに加算.
                BattleScore.Instance.addPoint(perpetratorUnit, enemyId, enemyBase.enemyParams.smashScore, deadTime, isByContact);
                Battle.Instance.AreaMan.FinishCondition.countDestroyTarget(enemyId, (null == data));
                Battle.Instance.LogMan.PlayerLog.addDefeatEnemy(perpetratorUnit, enemyHash);
                buffDistributor_.defeatEnemy(enemyHash, perpetratorUnit);
                NavigatorManager.Instance.defeatedBossParts(unit.EnableLock, enemyBase.enemyParams);

                if (perpetratorUnit != null)
                {
                    perpetratorUnit.addDefeatCount();
                }
            }
        }

        EnemyBase enemy = unit.EnemyBase;

        //撃墜シリーズ退場時の処理
        if (mode == EnemyBase.DestroyMode.Exit)
        {
            //コアユニットのようにThreadへの割込みをするもの
            if (callParent)
            {
                BattleScore.Instance.onDestroyParentEnemy(enemy.ShipUnit?.EnemyBase?.PerpetratorRootUnit);
            }
            else
            {
                BattleScore.Instance.onFailToKillEnemy(UnitManager.Instance.getCurrentPlayer());
            }
        }
        // デバッグコマンド.
        else if (mode == EnemyBase.DestroyMode.Force)
        {
            string enemyId = enemy?.GetEnemyId();
            Battle.Instance.AreaMan.FinishCondition.countDestroyTarget(enemyId, (null== data));
        }

        if (data == null)
        {
            return;
        }

        // The last removal retires the group from the active list and counts the wave as
        // destroyed.
        if (group.IsAllRemove)
        {
            waveGroupList_.removeInActive();
            Battle.Instance.AreaMan.FinishCondition.countDestroyWave(group.groupIdHash);
        }


        //信号の登録 WaveGroupの変更により引数の変更が予測される
        if (mode == EnemyBase.DestroyMode.Batt)
        {
            int unitIndex = data.index;
            bool isDestroyGroup = group.IsAllDestroy;
            var items = dropItemPlan_.getDropItems(groupId, unitIndex, isDestroyGroup);
            this.createDropItems(unit.transform, items);
            // sp 加算
            addSkillPoint(group.groupIdHash, unit.transform, isByContact);
        }
    }

    /// <summary>
    /// 報酬アイテムを生成する
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="items"></param>
    /// <returns></returns>
    public void createDropItems(Transform trans, DropItemPlan.Drop[] items)
    {
        bool isPlaySe = false;
        for (int i = 0; i < items.Length; i++)
        {
            DropItemPlan.Drop drop = items[i];
            var info = BattleUICtrl.Instance.DropItems.addItem(drop.treasureType, drop.catalogId, drop.amount);

            // A cube item from treasure type 0 plays the shell cut-in instead of a message.
            if(drop.treasureType == 0 && info.category == CatalogTableAccessor.Category.Cube)
            {
                BattleUI.CutIn.UIGetShell.play();
                continue;
            }

            string msg = string.Empty;
            // Types 0 to 3 map to item, copper, silver and gold messages; one drop sound plays
            // after the loop if any message was shown.
            switch (drop.treasureType)
            {
            case 0:
                {
                    msg = "BATTLE_MSG_GET_ITEM";
                    break;
                }
            case 1:
                {
                    msg = "BATTLE_MSG_GET_COPPER";
                    break;
                }
            case 2:
                {
                    msg = "BATTLE_MSG_GET_SILVER";
                    break;
                }
            case 3:
                {
                    msg = "BATTLE_MSG_GET_GOLD";
                    break;
                }
            }


            //アイテム取得メッセージ
            if(!string.IsNullOrEmpty(msg))
            {
                isPlaySe = true;
                BattleUI.CutIn.UIMessage.playMessage(Configs.getMessageStr(msg));
            }
        }
        if(isPlaySe)
        {
            Sound.Player.playSE("se_drop_rare_01");
        }
    }



    /// <summary>
    /// 敵を倒した時のポイントを追加
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    private void addSkillPoint(uint hash, Transform trans, bool isByContact)
    {
        BattleDefines bd;
        // The defines are read once, on the first call, using -1 in conbatSPCount_ as the
        // not-loaded marker.
        if (conbatSPCount_ < 0)
        {
            bd = Battle.Instance.Defines;
            spUpPerFormation_ = (int)bd.getValue("spSkillUpPerFormation");
            conbatSPCount_ = (int)bd.getValue("spSkillSeedCountConbat");
            shotSPCount_ = (int)bd.getValue("spSkillSeedCount");
            conbatRatio_ = bd.getValue("addSpSkillConbatRatioin");
        }


        // A non-positive per-formation value turns SP drops off.
        if (spUpPerFormation_ <= 0)
        {
            return;
        }

        // The pickup count is the contact or shot count scaled by a random factor in 0.75 to 1.0
        // and truncated, so 10 becomes 7 to 10.
        int gem = isByContact
            ? conbatSPCount_
            : shotSPCount_;
        gem = (int)(gem * UnityEngine.Random.Range(0.75f, 1.0f));

        // Contact kills scale the SP amount by conbatRatio_; the current player's
        // defeatSkillPointPct buff is then applied.
        float party = isByContact
            ? spUpPerFormation_ * conbatRatio_
            : spUpPerFormation_;

        UnitBase hasSkillUnit = UnitManager.Instance.getCurrentPlayer();
        if (null != hasSkillUnit)
        {
            party = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(
                    party
                    , hasSkillUnit.getBattleParam()?.buffParams.defeatSkillPointPct ?? 0
                    , 0.0f);
        }

        createSpPoint(trans.position, gem, party);
    }

    /// <summary>
    /// ポイントを撒く
    /// </summary>
    public void createSpPoint(Vector3 pos, int count, float add)
    {
        // A count of 0 grants the SP directly to the current player; otherwise pickups spawn, and
        // the SP is added when the spawn manager invokes the callback.
        if (count == 0)
        {
            UnitBase hasSkillUnit = UnitManager.Instance.getCurrentPlayer();
            if (hasSkillUnit != null)
            {
                hasSkillUnit.SkillCtrl.addSkillPoint(add);
            }
            return;
        }

        spSkillSpawnMan_.create(pos, count, delegate() {
            UnitBase hasSkillUnit = UnitManager.Instance.getCurrentPlayer();
            if (hasSkillUnit != null)
            {
                hasSkillUnit.SkillCtrl.addSkillPoint(add);
            }
        });
    }

    /// <summary>
    /// ポイントをすべて消す
    /// </summary>
    public void destroyAllSpPoints()
    {
        spSkillSpawnMan_.allDestroy();
    }

    /// <summary>
    /// 陣形データをロードする
    /// </summary>
    private void loadFotmationData(string formation, Action<bool> callback = null)
    {
        // The loaded asset is matched by its name; the callback gets true only when a registered
        // entry was filled.
        SceneResources.loadAsync<GameObject>(formation).
            Subscribe(rtn =>
            {
                FormationData data = null;
                if (formationList_.TryGetValue(rtn.name, out data))
                {
                    data.go = Instantiate(rtn);
                    data.go.AddComponent<FormCtrl>();
                    data.go.transform.SetParent(transform, false);
                    data.go.SetActive(false);
                    data.isFinished = true;
                }
                if (callback != null)
                {
                    callback(data != null && data.isFinished);
                }
            });
    }

    public UniRx.IObservable<GameObject> loadCacheFormation(string formId)
    {
        FormationData fData = null;
        if (formationList_.TryGetValue(formId, out fData))
        {
            // A registered formation returns its cached object, which is null while still loading;
            // an unregistered one is loaded directly without caching.
            return UniRx.Observable.Return(fData.go);
        }
        return SceneResources.loadAsync<GameObject>(formId);
    }

    /// <summary>
    /// あらかじめロードしているもの以外の陣形をロードしようとした際の対処
    /// </summary>
    public void addFormationData(string formId, Action<bool> callback = null)
    {
        //陣形データをロードしていなかったらロードしにいく
        if (!formationList_.ContainsKey(formId))
        {
            formationList_.Add(formId, new FormationData());
            loadFotmationData(formId, callback);
        } else
        {
            if(callback != null)
            {
                callback(true);
            }
        }
    }

    /// <summary>
    /// 陣形データ取得
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public FormationData getFormationData(string name)
    {
        FormationData data = null;
        formationList_.TryGetValue(name, out data);

        return data;
    }

    /// <summary>
    /// Splineデータ取得
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public SplineData getSplineData(string name)
    {
        SplineData data = null;
        splineList_.TryGetValue(name, out data);

        return data;
    }

    /// <summary>
    /// 最後の敵群か
    /// </summary>
    public bool isLastWave()
    {
        // True when no pending rows remain in checkList_.
        return (checkList_.Count <= 0);
    }

    public string RequestStartBGMId
    {
        get { return requestStartBgmId_; }
    }

    private bool requestStartBgm_;
    private string requestStartBgmId_ = string.Empty;

    public bool requestStartBgm(string bgmId = null)
    {
        requestStartBgm_ = true;
        // A null id uses StartBgmId; Update plays the request on its next run.
        if (bgmId == null)
        {
            requestStartBgmId_ = StartBgmId;
        }
        else
        {
            requestStartBgmId_ = bgmId;
        }

        return true;
    }

    /// <summary>
    /// BGMのリクエストをやり直す。（ボスの有無でかけ直す）
    /// </summary>
    public void reRequestBgm()
    {
        // Replays the last requested id on the next Update.
        requestStartBgm_ = true;
    }

    private string StartBgmId
    {
        get
        {
            // The setStartParam row's BGM applies unless it is empty or "none", in which case the
            // map BGM is used.
            if (string.IsNullOrEmpty(bgmId_) || "none" == bgmId_)
            {
                return mapBgmId_;
            }

            return bgmId_;
        }
    }

    /// <summary>
    /// 指定したWAVEがクリアしているかを取得します.
    /// </summary>
    public bool IsClearWave(int waveIndex)
    {
        // A wave is clear only when no enemy still has that group id and the group hashed from the
        // number's decimal text is Dead.
        List<UnitBase> enemyList = UnitManager.Instance.getEnemyList();
        for (int i = 0; i < enemyList.Count; ++i)
        {
            UnitBase u = enemyList[i];

            if (u.objId.GroupId == waveIndex)
            {
                return false;
            }
        }

        if (GroupStatus.Dead != getGroupStatus(StrId.cnv(waveIndex.ToString())))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// コンティニューやり直し要求
    /// </summary>
    public void requestRetry()
    {
        isRunningWave_ = false;
    }

    /// <summary>
    /// Flag管理のアップデート
    /// </summary>
    public void updateFlags()
    {
        //演出用フラグの更新

        //クライアントであれば荒らしてもいい
        Synchronizer2 sync = Synchronizer2.Instance;

        if (null == sync)
        {
            return;
        }

        AreaStatusContainer data = sync.AreaStatus;
        if (data == null)
        {
            return;
        }

        // The premonition cut-in plays when the counter in slot 2 has changed to a non-zero value.
        if (lastFlags[2] != areaFlags[2] && areaFlags[2] != 0)
        {
            BattleUI.CutIn.UIPremonition.playPremonition();
            lastFlags[2] = areaFlags[2];
        }

        // The current flags are saved as lastFlags, then overwritten from the network status
        // through popAreaStatus.
        Array.Copy(areaFlags, lastFlags, areaFlags.Length);
        data.MyStatus.ctrl.popAreaStatus(ref areaFlags);
    }

    /// <summary>
    /// エリアの乱数値
    /// </summary>
    public float AreaRandom
    {
        get { return areaRandom_; }
        set { areaRandom_ = value; }
    }

    /// <summary>
    /// 未実行リストに存在しているか？
    /// </summary>
    public bool IsExistWaitingList(uint groupHash)
    {
        return waitingList_.Contains(groupHash);
    }
    /// <summary>
    /// 調査中リストに存在しているか？
    /// </summary>
    public bool IsExistCheckList(uint groupHash)
    {
        return checkList_.Contains(groupHash);
    }
    /// <summary>
    /// 生成用リストに存在しているか？
    /// </summary>
    public bool IsExistAddList(uint groupHash)
    {
        return addList_.Contains(groupHash);
    }
    /// <summary>
    /// 実行中リストに存在しているか？
    /// </summary>
    public bool IsExistRunningList(uint groupHash)
    {
        if(runningList_.Contains(groupHash))
        {
            return true;
        }

        if(runningDefenseList_.Contains(groupHash))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 敵データタグの取得
    /// </summary>
    /// <param name="groupHash"></param>
    /// <returns></returns>
    public string getEnemyCode(uint groupHash)
    {
        return waveTable_.getEnemy(groupHash);
    }

    /// <summary>
    /// VMedium制御クラスを取得する。
    /// </summary>
    public VMediumCtrl VMedium
    {
        get
        {
            // Returns null until the colony prefab has finished loading.
            if (vmedium_ == null || null == vmedium_.anim)
            {
                return null;
            }

            return vmedium_;
        }
    }

    /// <summary>
    /// 位置計算
    /// </summary>
    public static void transformPlacement(Transform myTransform, Vector3 offsetPos, Vector3 offsetAngles, WavePlacement placement, Transform playerTrans, Transform cameraTrans)
    {

        // radY is the heading in degrees from the player toward the origin; a player at (0, 0, 10)
        // gives Atan2(0, -10), which is 180 degrees.
        float radY = (playerTrans != null)
            ? Mathf.Atan2(-playerTrans.position.x, -playerTrans.position.z) / Mathf.PI * 180.0f
            : 0.0f; //プレイヤーのカメラY 予め上下させているのでいらない


        switch (placement)
        {
        // Center modes offset from the transform's current pose. AnglePosition rotates the offset
        // by the new rotation, while PositionAngle adds it unrotated.
        case WavePlacement.CenterAnglePosition:
            myTransform.localEulerAngles += offsetAngles;
            myTransform.position += (myTransform.rotation * offsetPos);
            break;
        case WavePlacement.PlayerAnglePosition:
            // Player modes add the camera yaw and the player position. If the result lies 50 units
            // or more from the origin, the transform is left unchanged and the matching P2C mode
            // is applied instead.
            if (playerTrans != null && cameraTrans != null) //プレイヤー固定の物はターゲットが変れば位置が変る
            {
                Vector3 fixPos = myTransform.position;
                Quaternion fixRotation = myTransform.rotation;

                Vector3 offset = offsetAngles;
                offset.y += cameraTrans.eulerAngles.y;
                fixRotation.eulerAngles += offset;
                fixPos += (fixRotation * offsetPos) + playerTrans.transform.position;

                //指定したサイズより遠かったらP2Cにする
                if (fixPos.magnitude < 50.0f)
                {
                    myTransform.SetPositionAndRotation(fixPos, fixRotation);
                }
                else
                {
                    transformPlacement(myTransform, offsetPos, offsetAngles, WavePlacement.PlayerAnglePositionP2C, playerTrans, cameraTrans);
                }
            }
            break;
        case WavePlacement.CenterPositionAngle:
            myTransform.localEulerAngles += offsetAngles;
            myTransform.position += offsetPos;
            break;
        case WavePlacement.PlayerPositionAngle:
            if (playerTrans != null && cameraTrans != null) //プレイヤー固定の物はターゲットが変れば位置が変る
            {
                Vector3 fixPos = myTransform.position;
                Quaternion fixRotation = myTransform.rotation;

                Vector3 offset = offsetAngles;
                offset.y += cameraTrans.eulerAngles.y;
                fixRotation.eulerAngles += offset;
                fixPos += (Quaternion.Euler(0.0f, cameraTrans.eulerAngles.y, 0.0f) * offsetPos) + playerTrans.transform.position;

                //指定したサイズより遠かったらP2Cにする
                if (fixPos.magnitude < 50.0f)
                {
                    myTransform.SetPositionAndRotation(fixPos, fixRotation);
                }
                else
                {
                    transformPlacement(myTransform, offsetPos, offsetAngles, WavePlacement.PlayerPositionAngleP2C, playerTrans, cameraTrans);
                }
            }
            break;
        // P2C modes turn by radY toward the origin and do nothing without a player.
        case WavePlacement.CenterAnglePositionP2C:
            if (playerTrans != null)
            {
                offsetAngles.y += radY;
                myTransform.localEulerAngles += offsetAngles;
                myTransform.position += (myTransform.rotation * offsetPos);
            }
            break;
        case WavePlacement.PlayerAnglePositionP2C:
            if (playerTrans != null)
            {
                offsetAngles.y += radY;
                myTransform.localEulerAngles += offsetAngles;
                myTransform.position += (myTransform.rotation * offsetPos) + playerTrans.transform.position;
            }
            break;
        case WavePlacement.CenterPositionAngleP2C:
            if (playerTrans != null)
            {
                offsetAngles.y += radY;
                myTransform.localEulerAngles += offsetAngles;
                myTransform.position += Quaternion.Euler(0.0f, radY, 0.0f) * offsetPos;
            }
            break;
        case WavePlacement.PlayerPositionAngleP2C:
            if (playerTrans != null)
            {
                offsetAngles.y += radY;
                myTransform.localEulerAngles += offsetAngles;
                myTransform.position += (Quaternion.Euler(0.0f, radY, 0.0f) * offsetPos) + playerTrans.transform.position;
            }
            break;
        // PLA modes add only the camera yaw, keeping the center as the origin.
        case WavePlacement.CenterAnglePositionPLA:
            if (playerTrans != null && cameraTrans != null)
            {
                offsetAngles.y += cameraTrans.eulerAngles.y;
                myTransform.localEulerAngles += offsetAngles;
                myTransform.position += (myTransform.rotation * offsetPos);
            }
            break;
        case WavePlacement.CenterPositionAnglePLA:
            if (playerTrans != null && cameraTrans != null)
            {
                offsetAngles.y += cameraTrans.eulerAngles.y;
                myTransform.localEulerAngles += offsetAngles;
                myTransform.position += (Quaternion.Euler(0.0f, cameraTrans.eulerAngles.y, 0.0f) * offsetPos);
            }
            break;
        // Fix modes always apply the player-relative pose, with no distance fallback.
        case WavePlacement.PlayerAnglePositionFix:
            if (playerTrans != null && cameraTrans != null)
            {
                Vector3 fixPos = myTransform.position;
                Quaternion fixRotation = myTransform.localRotation;

                Vector3 offset = offsetAngles;
                offset.y += cameraTrans.eulerAngles.y;
                fixRotation.eulerAngles += offset;
                fixPos += (fixRotation * offsetPos) + playerTrans.transform.position;

                myTransform.SetPositionAndRotation(fixPos, fixRotation);
            }
            break;
        case WavePlacement.PlayerPositionAngleFix:
            if (playerTrans != null && cameraTrans != null)
            {
                Vector3 fixPos = myTransform.position;
                Quaternion fixRotation = myTransform.rotation;

                Vector3 offset = offsetAngles;
                offset.y += cameraTrans.eulerAngles.y;
                fixRotation.eulerAngles += offset;
                fixPos += (Quaternion.Euler(0.0f, cameraTrans.eulerAngles.y, 0.0f) * offsetPos) + playerTrans.transform.position;

                myTransform.SetPositionAndRotation(fixPos, fixRotation);
            }
            break;
        }
    }

    /// <summary>
    /// SPスキル管理
    /// </summary>
    [SerializeField]
    private SPSkillSpawnManager spSkillSpawnMan_;

    /// <summary>
    /// Waveデータテーブル
    /// </summary>
    private Wave_DataTableAccessor waveTable_;

    /// <summary>
    /// Spline objects keyed by resource name, filled in loadDataFiles and destroyed in
    /// clearDataFiles.
    /// </summary>
    private Dictionary<string, SplineData> splineList_ = new Dictionary<string, SplineData>();

    /// <summary>
    /// 陣形クラスリスト
    /// </summary>
    private Dictionary<string, FormationData> formationList_ = new Dictionary<string, FormationData>();

    /// <summary>
    /// BGM一覧
    /// </summary>
    private List<string> bgmList_ = new List<string>();

    private List<UnitBase> searchList_ = new List<UnitBase>();

    /// <summary>
    /// Shared with the network status; the slots are described in Awake.
    /// </summary>
    public byte[] areaFlags;
    public byte[] lastFlags;
    
    /// <summary>
    /// 特殊な使われ方をしているために本当はいらないかも。
    /// </summary>
    private BattleAreaInfo areaInfo_;

    private bool isSetup_;
    private bool isLoaded_;
    private bool isReady_;
    private bool isStarted_;
    private bool isRunningWave_;

    /// <summary>
    /// 在位敵撃破チェック
    /// </summary>
    private EnemyGroupFlagStatus nowStatus_ = new EnemyGroupFlagStatus();
    /// <summary>
    /// Maps a group hash to its status slot; reverseEnemyList_ is the inverse, slot to hash.
    /// </summary>
    private Dictionary<uint, int> areaEnemyList_ = new Dictionary<uint, int>();
    private List<uint> reverseEnemyList_ = new List<uint>();
    private bool isCleared_;
    private bool isRunning_;

    private float deltaTime_;

    /// <summary>
    /// A group hash moves through these lists in order: waiting (not triggered), check (pending
    /// release), add (queued for creation), then running or runningDefense (alive).
    /// </summary>
    private List<uint> waitingList_ = new List<uint>();
    private List<uint> checkList_ = new List<uint>();
    private List<uint> addList_ = new List<uint>();
    private List<uint> runningList_ = new List<uint>();
    private List<uint> runningDefenseList_ = new List<uint>();

    //エリア移行時に削除したリストを作る
    private List<uint> deleteList_ = new List<uint>();
    //Wave_DataTableAccessorのキー番号からトリガーグループ群を引き出せるデータ
    private Dictionary<uint, List<uint>> triggerLists_ = new Dictionary<uint, List<uint>>();
    //ドロップアイテムの計算機
    private DropItemPlan dropItemPlan_;

    /// <summary>
    /// Candidate rows in table order; areaFlags[0] indexes this list, and randomRateRange_g holds
    /// the cumulative ranges from the last draw.
    /// </summary>
    public List<uint> randomBossList_g = new List<uint>();
    public List<float> randomRateRange_g = new List<float>();
    private float areaRandom_;
    /// <summary>
    /// Multiplier for every candidate after the first in calcRandomRate; at 1.0 it leaves the rates
    /// unchanged.
    /// </summary>
    private static float rareUpRate_ = 1.0f;

    //グループリストも本当はここで持つべきだけど
    //webのデータ構築で使われているし
    //WaveGroupの概念がずれ掛けているので
    //防衛ターゲットのグループと撃破用のグループはここで作りはじめる
    private WaveGroupList waveGroupList_;

    /// <summary>
    /// Defeat-driven additions per random boss key, summed by defeatAddRateBoss and added to the
    /// candidates' rates in calcRandomRate.
    /// </summary>
    public Dictionary<string, List<float>> addRateBossList_g = new Dictionary<string, List<float>>();

    public float decideRange_g;

    //defeatでの呼び出しようのメソッド一覧を列挙する
    private delegate void defeatFunc(uint groupHash);
    private Dictionary<string, defeatFunc> defeatFuncList_;
    // バフ
    private BuffDistributor buffDistributor_;

    /// <summary>
    /// Randomの条件を満たしているかのメソッド一覧
    /// </summary>
    private delegate bool decideFunc(uint hash);
    private Dictionary<string, decideFunc> decideFuncList_;

    private delegate bool conditionFunc(uint hash, List<uint> targetGroup);
    /// <summary>
    /// Release conditions used by checkNextGroup; each entry forwards to Instance through a static
    /// wrapper.
    /// </summary>
    private static Dictionary<string, conditionFunc> funcList_g = new Dictionary<string, conditionFunc>
    {
        { COMM_START_TIME_LINE, checkTimeLine },
        { COMM_WAIT_SCRIPT_SIGNAL, checkWaitScriptSignal },
        { COMM_DESTROY_ALL, checkDestroyAll },
        { COMM_DESTROY_GROUP, checkDestroyGroup },
        { COMM_DESTROY_LEGION, checkDestroyLegion },
        { COMM_DESTROY_LEGION_FIX, checkDestoryLegionFix },
        { COMM_DESTROY_LEGION_RANDOM_BOSS, checkDestoryLegionRandom },
    };

    private int zakoLevel_ = 1;
    private int bossLevel_ = 1;
    private int zakoRound_ = 1;
    private int bossRound_ = 1;

    private int nowArea_;

    /// <summary>
    /// -1 marks values not yet read from the battle defines; addSkillPoint loads them on first use.
    /// </summary>
    private int spUpPerFormation_ = -1;
    private int conbatSPCount_ = -1;
    private int shotSPCount_ = -1;
    private float conbatRatio_ = -1.0f;

    private const byte defaultFlag = 0xFF;
    /// <summary>
    /// 最初にスタートさせる陣形名。
    /// </summary>
    public const string defaultStartFormationName_g = "form_start_default";

    /// <summary>
    /// 現在の陣形名。
    /// </summary>
    public const string defaultEnemyFormationName_g = "form_enemy_default";
    /// <summary>
    /// 陣形データキャッシュ数最大値
    /// </summary>
    public const int defaultCacheLimitCount_g = 30;
    /// <summary>
    /// 陣形データキャッシュ数
    /// </summary>
    public const int defaultCacheCount_g = 4;
    /// <summary>
    /// 一番最初に作る陣形データ上限
    /// </summary>
    public const int defaultZakoCacheCount_g = 20;
    /// <summary>
    /// 子供の場合使われるデータ
    /// </summary>
    public const int defaultChildZakoCacheCount_g = 10;

    private const int PLAYER_MAX = 4;

    /// <summary>
    /// Per-player start offsets for slots 0 to 3, overwritten by calcStartParams when a start
    /// formation is found.
    /// </summary>
    private List<Vector3> playerPosOffset_ = new List<Vector3> { Vector3.zero, new Vector3(-1.0f, 0.0f, -1.0f), new Vector3(1.0f, 0.0f, -1.0f), new Vector3(-2.0f, 0.0f, -2.0f) };
    private List<Quaternion> playerRotOffset_ = new List<Quaternion> { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };
    private static List<Vector3> startOffset_g = new List<Vector3> { Vector3.zero, new Vector3(-1.0f, 0.0f, -1.0f), new Vector3(1.0f, 0.0f, -1.0f), new Vector3(-2.0f, 0.0f, -2.0f) };
    private bool isExistPlayerPos_ = false;

    /// <summary>
    /// あらゆるタイミング待ち
    /// </summary>
    private float waitTimer_;

    /// <summary>
    /// Scratch list shared by all instances through being static; only checkNextGroup uses it.
    /// </summary>
    private static List<uint> tmpList_g = new List<uint>();

    /// <summary>
    /// 垂直縦置きコロニーの初期化設定
    /// </summary>
    private VMediumCtrl vmedium_;
    public float vMediumZScale;

    private float lastProgress_;
    private bool isWarning_;
    private bool isExecuting_;
    private const int AREA_DATA_BOSS = 0;
    private const int AREA_DATA_FIX = 1;
    private const int AREA_RATE_CHANGE = 2;

    #region comms

    /// <summary>
    /// プレイヤースタート位置の設定
    /// </summary>
    public const string COMM_SET_START_PARAMS = "setStartParam";

    /// <summary>
    /// エリア開始と同時に出現する君
    /// </summary>
    public const string COMM_START_CREATE = "startCreate";
    /// <summary>
    /// エリア開始と同時に生成される防衛ユニット群
    /// </summary>
    public const string COMM_START_CREATE_DEFENSE = "startCreateDefense";
    /// <summary>
    /// ランダムでボスを出現 BGM演出群
    /// </summary>
    public const string COMM_SET_RANDOM_BOSS = "setRandomBoss";
    /// <summary>
    /// BGMと空演出 
    /// </summary>
    public const string COMM_SET_START_MAP_FX = "setStartMapFx";

    /// <summary>
    /// 時間でWaveを起動
    /// </summary>
    public const string COMM_START_TIME_LINE = "waitStartTimeLine";
    /// <summary>
    /// ウェーブ開始まで開始待ち
    /// </summary>
    public const string COMM_WAIT_START_SIGNAL = "waitStartSignal";
    /// <summary>
    /// スクリプトから Signal 登録が来るまで待つ
    /// </summary>
    public const string COMM_WAIT_SCRIPT_SIGNAL = "waitScriptSignal";

    /// <summary>
    /// すべて破壊された
    /// </summary>
    public const string COMM_DESTROY_ALL = "destroyAll";

    /// <summary>
    /// General グループ殲滅
    /// </summary>
    public const string COMM_DESTROY_GROUP = "destroyGroup";
    /// <summary>
    /// General 軍団殲滅
    /// </summary>
    public const string COMM_DESTROY_LEGION = "destroyLegion";
    /// <summary>
    /// レア軍団の具限定殲滅
    /// </summary>
    public const string COMM_DESTROY_LEGION_FIX = "destrotLegionFix";
    /// <summary>
    /// レア軍団の確率殲滅
    /// </summary>
    public const string COMM_DESTROY_LEGION_RANDOM_BOSS = "destroyLegionRandomBoss";

    #endregion

    #region functions

    /// <summary>
    /// Values compared with the wave table's decide function column.
    /// </summary>
    private const string FUNC_RANDOM_BOSS = "randomBoss";
    private const string FUNC_DEFEAT_ADD_RATE_BOSS = "defeatAddRateBoss";
    private const string FUNC_MANUAL_VCOLONY = "manualVcolony";
    private const string FUNC_AUTO_VCOLONY = "autoVColony";
    private const string FUNC_ENABLE_AURASKY = "enableAuraSky";
    private const string FUNC_SET_TARGETLIST_PERCENT = "setTargetListPercent";

    #endregion

    #region actions
    

    private const string DEFAT_ADD_RATE_BOSS = "addRateBoss";
    /// <summary>
    /// Values compared with the wave table's defeat function column and dispatched through
    /// defeatFuncList_.
    /// </summary>
    private const string DEFEAT_SET_VCOLONY_RATE = "setVColonyRate";
    private const string DEFEAT_ADD_VCOLONY_RATE = "addVColonyRate";
    private const string DEFEAT_DISABLE_AURASKY = "disableAuraSky";

    #endregion
}
