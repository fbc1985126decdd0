/*
 * Registers the battle's player, enemy, gimmick and defense units, rebuilds the lock-on target
 * lists from them every frame, and spawns enemies through queued state machines that load their
 * data first. generateGroup queues a GenerateGroupCtrl that builds a formation and, once the area
 * clock reaches its start time, calls generateEnemy for each formation child. Each
 * GenerateEnemyCtrl waits for prefabs, effects, bullets and actions, instantiates the enemy and
 * its sub-units inactive, and hands them to ActivateEnemies, which switches them on together and
 * registers their units and targets back here. Update advances both queues, runs the deferred
 * removal flags, rebuilds target lists, prunes dead or destroyed enemies and watches for a party
 * wipe. Enemy parameters, unit actions and logic are cached by key and loaded asynchronously, with
 * a counter that generation waits on. setup must finish before enemies are generated, because it
 * loads the base prefab that enemy instances are cloned from.
 */
using BattleAI;
using BattleUI;
using BattleUI.CutIn;
using BattleUI.Fx;
using Common;
using Common.Avatar;
using Container;
using CoreDraft.UnityEngineExt;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using UserData;

public sealed class UnitManager : MonoBehaviour
{
	private const int ENEMY_DEPTH_MAX = 4;

	// ステートマシンのシグナル
	private const int SIGNAL_INITIALIZE = -3;
	private const int SIGNAL_UPDATE = -2;
	private const int SIGNAL_FINALIZE = -1;
	/// <summary>
	/// The value returned by the state handlers in this class; moving between states is done
	/// through transition and exit on the state machine, not through this result.
	/// </summary>
	private const int RESULT_CONTINUE = 0;

	// 敵を生成するためのプレハブ
	private GameObject enemyBasePrefab_;

	// エネミー情報
	private Dictionary<string, GameObject> enemyPrefabList_ = new Dictionary<string, GameObject>();
	/// <summary>
	/// Converted enemy parameters keyed by enemy id, filled lazily by getEnemyParams. Entries keep
	/// whatever attribute-set override applied when they were first converted; the dictionary is
	/// emptied when removeParams_ is set and in debugClearCache.
	/// </summary>
	private Dictionary<string, EnemyParams> enemyParamList_ = new Dictionary<string, EnemyParams>();

	// アクション管理
	private Dictionary<string, UnitActionData> unitActionList_ = new Dictionary<string, UnitActionData>();
	/// <summary>
	/// Logic data keyed by load key. A key mapped to null marks a load that was started and has not
	/// produced data, so getLogicPerson returns null for it without starting a second load.
	/// </summary>
	private Dictionary<string, LogicPerson> logicPersonList_ = new Dictionary<string, LogicPerson>();
	/// <summary>
	/// Reusable scratch list with room for 256 entries, exposed as TemporaryUnitBaseList; callers
	/// share it and must not hold its contents across another use.
	/// </summary>
	private List<UnitBase> temporaryUnitBaseList_ = new List<UnitBase>(256);
	/// <summary>
	/// Scratch list that getSearchList fills and returns, so the result of one search is
	/// overwritten by the next search.
	/// </summary>
	private List<TargetBase> temporaryTargetBaseList_ = new List<TargetBase>(256);
	/// <summary>
	/// Lists handed back through freeTargetList wait here, already cleared, and allocTargetList
	/// pops them before allocating a new one.
	/// </summary>
	private Stack<List<TargetBase>> targetListPool_ = new Stack<List<TargetBase>>();

	/// <summary>
	/// Parameter caches for each loaded action's orders, keyed by the loaded UnitActionData's name
	/// rather than by the key it was requested with; getUnitAction and resettingUnitAction both
	/// look entries up by that name.
	/// </summary>
	private Dictionary<string, List<UnitActionOrderParamCache>> unitActionCacheList_ = new Dictionary<string, List<UnitActionOrderParamCache>>();
	public ShotEventCache shotEventCache = new ShotEventCache();

	// プレイヤー
	private int nextChangePlayerId_ = -1;
	/// <summary>
	/// Player units keyed by slot index; execGeneratePlayer registers each one under its
	/// ObjId.PlayerSlot, while getPlayer(ObjId) looks up by ObjId.GroupId.
	/// </summary>
	private Dictionary<int, UnitBase> playerList_ = new Dictionary<int, UnitBase>();
	// サポート
	private UnitBase supportUnit_;
	// 現在のプレイヤー
	private UnitBase currentPlayer_;
	// 前回のプレイヤー
	private UnitBase prevPlayer_;
	// 敵:勢力フィールド
	private List<UnitBase> deadOrAliveEnemyList_ = new List<UnitBase>();
	// 敵
	private List<UnitBase> enemyList_ = new List<UnitBase>();
	// 消去リスト
	private List<UnitBase> removeList_ = new List<UnitBase>();
	// ギミック
	private List<UnitBase> gimmickList_ = new List<UnitBase>();
	// 防衛対象
	private List<UnitBase> defenseList_ = new List<UnitBase>();

	// プレイヤーターゲットリスト
	private List<TargetBase> playerTargetList_ = new List<TargetBase>();
	// 敵ターゲットリスト
	private List<TargetBase> enemyTargetList_ = new List<TargetBase>();
	/// <summary>
	/// Second buffer for the enemy target list: updateTargetList fills one list with surviving
	/// targets and swaps the two, so no list is allocated per frame.
	/// </summary>
	private List<TargetBase> tmpEnemyTargetList_ = new List<TargetBase>();
	// 防衛対象ターゲットリスト
	private List<TargetBase> defenseTargetList_ = new List<TargetBase>();
	// プレイヤーサイドターゲットリスト
	private List<TargetBase> playerSideTargetList_ = new List<TargetBase>();

	/// <summary>
	/// Share value read from the battle defines in Start; setAreaMode puts it back to the value
	/// captured there.
	/// </summary>
	public float DefenseInTargetListPercent
	{
		get;
		set;
	} = 100f;

	private float DefaultDefenseInTargetListPercent
	{
		get;
		set;
	} = 100f;

	[SerializeField] public Transform cursorRoot;

	// リストの消去
	[SerializeField] private bool removePlayers_ = false;
	/// <summary>
	/// The enemy, gimmick and defense flags are read and reset by Update on its next run, which
	/// moves the units into removeList_ for destruction; removeParams_ empties the parameter cache
	/// there too.
	/// </summary>
	[SerializeField] private bool removeEnemies_ = false;
	[SerializeField] private bool removeGimmick_ = false;
	[SerializeField] private bool removeDefense_ = false;
	[SerializeField] private bool removeParams_ = false;
	[SerializeField] private bool removeGroup_ = false;

	// プレイヤー切り替え
	private IEnumerator changePlayerCoroutine_ = null;
	/// <summary>
	/// Group id destroyed by the next removeGroup() pass together with removeGroup_; a second
	/// request before that pass replaces the first id.
	/// </summary>
	[SerializeField] private string groupId_ = "-1";
	/// <summary>
	/// Upper limit in seconds on how long execChangePlayer waits for the leaving avatar's
	/// animation, counted with AppTime.DeltaTime.
	/// </summary>
	private float changePlayerTimeOut_ = 2.0f;
	private float changePlayerTimer_ = 0;
	/// <summary>
	/// Extra pause in seconds before switching away from a dead player; Start replaces it from the
	/// defines, and zero or less skips the pause.
	/// </summary>
	private float onDeadChangePlayerWait_ = 0.5f;
	/// <summary>
	/// When true, Update checks each frame whether any non-supporter player is alive and flags the
	/// area finish condition once none is.
	/// </summary>
	public bool isCheckAlivePlayer = false;
	/// <summary>
	/// Shared by the group controllers: set when a group begins creating its enemies and cleared
	/// when it finishes, so while one group is in progress no other group is pulled forward ahead
	/// of its start time.
	/// </summary>
	public bool isTimeSaving_g = false;

	// 生成関連
	private List<GenerateEnemyCtrl> generateEnemyCtrls_ = new List<GenerateEnemyCtrl>();
	private List<GenerateGroupCtrl> generateGroupCtrls_ = new List<GenerateGroupCtrl>();

	/// <summary>
	/// Settings for one wave group: formation, spline, enemy id, timing and placement. Built either
	/// field by field through the parameterless constructor or from the wave table through setup.
	/// </summary>
	public class GenerateGroupInfo
	{
		public GameObject spline = null;
		public GameObject parent = null;
		public string formAttachNode = null;
		public string groupId;
		public string formId;
		public string enemyId;
		public int level;
		public int round;
		public int[] actions;
		public string[] overwriteActionName;
		public int logic;
		public float wait;
		public float delay;
		public float speed;
		public Vector3 angles;
		public Vector3 position;
		public WavePlacement placement;
		public SplineWalkerInterpolation interpolation;
		public int exclusions = 0;
		public int legionId = 0;
		public int index1st = 0;
		public int shotApproveNumber = 0;
		public EnemyDemoType demoType;
		public bool playSpawnFade;
		public float playSpawnFadeSeconds;
		public WaveGroup group = null;
		public uint hash;
		public EnemyBase.GenerateType generateType;

		public GenerateGroupInfo()
		{
			parent = null;
			placement = WavePlacement.CenterAnglePosition;
			interpolation = SplineWalkerInterpolation.Speed;
			exclusions = 0;
			legionId = 0;
			index1st = 0;
			shotApproveNumber = 0;
			level = 1;
			round = 1;
			demoType = EnemyDemoType.None;
			playSpawnFade = true;
			playSpawnFadeSeconds = 2.5f;
			group = null;
			formAttachNode = null;
			formId = null;
			generateType = EnemyBase.GenerateType.Normal;
		}

		/// <summary>
		/// Leaves group null, so GenerateGroupCtrl creates its own WaveGroup from groupId and hash.
		/// Fields that setup does not reach stay at their type defaults because this constructor
		/// does not run the parameterless one.
		/// </summary>
		public GenerateGroupInfo(uint groupHash, int level, int round)
		{
			setup(groupHash, level, round);
		}

		/// <summary>
		/// Copies the table key back into the passed group's groupId after setup has resolved it
		/// from the group's hash.
		/// </summary>
		public GenerateGroupInfo(WaveGroup group, int level, int round)
		{
			this.group = group;
			setup(group.groupIdHash, level, round);
			group.groupId = groupId;
		}

		/// <summary>
		/// Fills the fields from the wave table row for groupHash. When the row has no enemy it
		/// returns false right after enemyId, leaving actions and the later fields unset;
		/// GenerateGroupCtrl treats an empty enemyId as a group with nothing to spawn and reports
		/// an empty WaveGroup.
		/// </summary>
		public bool setup(uint groupHash, int lv, int rd)
		{
			Wave_DataTableAccessor wave_data = Battle.Instance.WaveMan.WaveTable;
			hash = groupHash;
			string splineKey = wave_data.getSpline(groupHash);
			spline = Battle.Instance.WaveMan.getBezierSpline(splineKey);
			groupId = wave_data.getKeyFromHash(groupHash);
			formId = wave_data.getFormation(groupHash);
			enemyId = wave_data.getEnemy(groupHash);
			level = lv;
			round = rd;

			if (enemyId == null)
			{
				return false;
			}

			var actParams = wave_data.getActions(groupHash);
			// Four action slots start at -1 and the first four table values are copied over them,
			// so the table's action array needs at least four entries; overwrite names start
			// empty.
			actions = new int[]{-1,-1,-1,-1};
			overwriteActionName = new string[]{string.Empty,string.Empty,string.Empty,string.Empty};
			for (int i = 0; i < 4; ++i)
			{
				actions[i] = actParams[i];
			}
			logic = wave_data.getLogic(groupHash);
			wait = wave_data.getInterval(groupHash);
			delay = wave_data.getAppearDelay(groupHash);
			speed = wave_data.getSpeed(groupHash);
			var angle = wave_data.getAngle(groupHash);
			// The table angle supplies x and y rotation only; z is fixed at zero.
			angles = new Vector3(angle[0], angle[1], 0.0f);
			var position = wave_data.getPosition(groupHash);
			this.position = new Vector3(position[0], position[1], position[2]);
			// Table integers are cast straight to the enums without a range check.
			this.placement = (WavePlacement)wave_data.getPlacement(groupHash);
			this.interpolation = (SplineWalkerInterpolation)wave_data.getType(groupHash);
			this.exclusions = (int)wave_data.getExclusions(groupHash);
			this.legionId = (int)wave_data.getLegionId(groupHash);
			shotApproveNumber = (int)wave_data.getShotApproveCount(groupHash);
			playSpawnFade = true;
			playSpawnFadeSeconds = 2.5f;
			this.generateType = EnemyBase.GenerateType.Normal;
			demoType = EnemyDemoTypeHelper.fromWarning(wave_data.getWarning(groupHash));
			return true;
		}
	}

	public delegate void GeneratePlayerCallback(UnitBase unitBase);
	public delegate void AvatarSetupCallback(UnitBase unitBase);
	public delegate void GenerateEnemyCallback(UnitBase unitBase);
	public delegate void LoadEnemyCallback(string enemyId);
	private delegate void GenerateChildCallback(EnemyBase enemyBase);

	/// <summary>
	/// Bit flags naming which side a unit may target; Default is -1, every bit set. getTargetList
	/// compares whole values rather than testing bits, so a combination such as Enemy | Player
	/// matches none of its cases and falls through to the player list.
	/// </summary>
	[Flags]
	public enum Targetable
	{
		Enemy = 1 << 0,
		Player = 1 << 1,
		Defense = 1 << 2,

		Default = -1,
	}

	/// <summary>
	/// Unit category used to pick the registration list in addUnitBase and the target list in
	/// getTargetList; EnemyParams.calcType maps an enemy's category onto it.
	/// </summary>
	public enum Type
	{
		Player = 0,
		Enemy = 1,
		Gimmick = 2,
		Defense = 3,
		Other = 4,
	}

	/// <summary>
	/// Spawns one enemy and its sub-units. The state machine runs stateLoading until the needed
	/// data is in memory, then stateGenerate, which instantiates everything inactive and, once the
	/// enemy is active and its create time has come, activates the whole set. update reports
	/// completion so Update can drop the controller.
	/// </summary>
	[Serializable]
	private sealed class GenerateEnemyCtrl
	{
		private UnitManager um_;
		private GenerateEnemyInfo info_;
		private GenerateEnemyCallback callback_;
		private StateMachine state_ = new StateMachine();
		private GameObject enemyPrefab_;
		private GameObject enemyObject_;
		private EnemyParams enemyParams_;
		private UnitBase unitBase_;
		private EnemyBase enemyBase_;
		private ActivateEnemies activateEnemies_;
		private bool complete_;
		private List<EnemyParams> loadingChildParams_ = new List<EnemyParams>();
		private bool waitOneFrame_ = true;

		/// <summary>
		/// Reads the manager through its static instance, so controllers must be created after
		/// Awake has set it; the first state starts here.
		/// </summary>
		public GenerateEnemyCtrl(GenerateEnemyInfo info, GenerateEnemyCallback callback)
		{
			um_ = UnitManager.instance_g;
			info_ = info;
			callback_ = callback;
			state_.transition(this.stateLoading);
		}

		public bool update()
		{
			state_.update();
			return complete_;
		}

		/// <summary>
		/// Depth-first walk over the child ids that collects the parameters of descendants whose
		/// model prefab is not yet loaded, each at most once. A depth above 4 ends the current
		/// loop, so starting at 1 the walk covers four levels below the root; at the fifth level
		/// the first child's parameters are fetched and the loop returns before anything is added.
		/// </summary>
		private void addLoadingChildParams(PrefabPoolManager ppm, EnemyParams parentParams, List<EnemyParams> list, int depth)
		{
			foreach (string childId in parentParams.childIds)
			{
				EnemyParams childParams = um_.getEnemyParams(childId);
				if (4 < depth)
				{
					return;
				}
				addLoadingChildParams(ppm, childParams, list, depth + 1);
				if (ppm.isLoadedPrefab(childParams.model))
				{
					continue;
				}
				if (list.Contains(childParams))
				{
					continue;
				}
				list.Add(childParams);
			}
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries that are still to be checked; entries
		/// whose model has finished loading drop out.
		/// </summary>
		private void removeLoaded(PrefabPoolManager ppm, List<EnemyParams> list)
		{
			for (int i = list.Count - 1; 0 <= i; --i)
			{
				if (!ppm.isLoadedPrefab(list[i].model))
				{
					continue;
				}
				list.RemoveAt(i);
			}
		}

		// 読み込みのフェイズ
		private int stateLoading(int signal)
		{
			// On entry, goes straight to generation when the root model is loaded and no collected
			// descendant model is missing; otherwise it asks readyEnemyBase to load the root and
			// each missing descendant with their prefabs. On update it stays put until effect and
			// bullet requests finish, no logic or action load is pending, and the missing models
			// have arrived.
			var ppm = ServiceLocator<PrefabPoolManager>.Instance;
			switch (signal)
			{
				case SIGNAL_INITIALIZE:
					enemyParams_ = um_.getEnemyParams(info_.enemyId);
					addLoadingChildParams(ppm, enemyParams_, loadingChildParams_, 1);
					if (ppm.isLoadedPrefab(enemyParams_.model) && 0 == loadingChildParams_.Count)
					{
						state_.transition(this.stateGenerate);
					}
					else
					{
						// The callbacks are empty: progress is detected by polling the prefab pool
						// and load counters in the update branch.
						um_.readyEnemyBase(enemyParams_.enemyId, (string enemyId) => { }, true);
						for (int i = 0; i < loadingChildParams_.Count; ++i)
						{
							um_.readyEnemyBase(loadingChildParams_[i].enemyId, (string enemyId) => { }, true);
						}
						BulletManager.Instance.setNeedFixRequestCreatePool();
					}
					break;
				case SIGNAL_UPDATE:
					if (!EffectManager.Instance.isLoadRequestComplete())
					{
						break;
					}
					if (!BulletManager.Instance.isLoadRequestComplete())
					{
						break;
					}
					if (um_.isLoadingLogicOrAction)
					{
						break;
					}
					removeLoaded(ppm, loadingChildParams_);
					if (0 < loadingChildParams_.Count)
					{
						break;
					}

					// If the root model is still missing the state stays here and the checks above
					// run again next frame.
					if (ppm.isLoadedPrefab(enemyParams_.model))
					{
						state_.transition(this.stateGenerate);
					}
					break;
			}
			return RESULT_CONTINUE;
		}

		// 生成のフェイズ
		private int stateGenerate(int signal)
		{
			switch (signal)
			{
				case SIGNAL_INITIALIZE:
					// Builds the root from the shared base prefab plus the model prefab; nothing
					// is instantiated when either prefab is missing.
					enemyPrefab_ = um_.getEnemyPrefab(info_.enemyId);
					if (null != um_.enemyBasePrefab_ && null != enemyPrefab_)
					{
						// とりあえず生成する
						enemyObject_ = GameObject.Instantiate(um_.enemyBasePrefab_, info_.position, Quaternion.identity) as GameObject;
						if (null != enemyObject_)
						{
							// With worldPositionStays false the spawn position values become local
							// to the manager's transform.
							enemyObject_.transform.SetParent(um_.transform, false);
							// ベースユニット
							unitBase_ = enemyObject_.GetComponentInChildren<UnitBase>(true);
							// The object id combines the group id, parsed as an integer, with the
							// formation index; a groupId that is not a number makes int.Parse
							// throw FormatException.
							unitBase_.objId = ObjId.generateGroup2ObjId(int.Parse(info_.groupId),info_.index);
							unitBase_.exclusions = info_.exclusions;
							unitBase_.legionId = info_.legionId;

							unitBase_.setLevel(info_.level);
							unitBase_.setRound(info_.round);
							// 処理側
							enemyBase_ = enemyObject_.GetComponentInChildren<EnemyBase>(true);
							enemyBase_.Setup(enemyPrefab_, enemyParams_,
										  info_.formCtrl,
										  info_.onPath, info_.actions, info_.logic,
										  info_.groupId, info_.legionId, info_.wait, info_.overwriteActionNames);
							enemyBase_.SetAutoDestroy(Battle.Instance.AreaMan.IsShootingArea);
							enemyBase_.SetReferenceNode(info_.traceNode, info_.nodeType, info_.speed);
							enemyBase_.demoType = info_.demoType;
							bool hasAppear = EnemyDemoTypeHelper.hasAppear(info_.demoType);
							// An enemy whose demo type has no appear part counts as having
							// finished its demo from the start.
							enemyBase_.isDemoFinish = !hasAppear;
							enemyBase_.isPlaySpawnFade = info_.playSpawnFade;
							enemyBase_.playSpawnFadeSeconds = info_.playSpawnFadeSeconds;
							enemyBase_.generateType = info_.generateType;
							if (null != unitBase_.SkillCtrl)
							{
								unitBase_.SkillCtrl.setup();
								Battle.Instance.RuleBuffs.setEnemyBuff(unitBase_);
							}
							// The link to the owner is set only when the parameters name a link
							// type and an owner was supplied.
							if (EnemyLinkType.None != enemyParams_.link && null != info_.ownerUnit)
							{
								unitBase_.setLinkUnit(info_.ownerUnit);
							}
							// Created before any child is built, because execGenerateEnemyChild
							// adds each child and its targets to this object while it exists.
							activateEnemies_ = new ActivateEnemies(info_, enemyBase_);
							// Child ids are split in two: the first childChain ids form a chain,
							// each following the one before it, and the rest are attached to named
							// nodes in order. Example with five ids, childChain 2 and two node
							// names: ids 0 and 1 are chained, ids 2 and 3 go on nodes 0 and 1, and
							// id 4 has no node and is skipped.
							int childChainLen = enemyParams_.childChain;
							int childIdsCnt = enemyParams_.childIds.Count;
							int childNodesCnt = enemyParams_.childNodes.Count;
							if (0 < childIdsCnt)
							{
								UnitBase prevUnitBase = unitBase_;
								for (int i = 0; i < childIdsCnt; ++i)
								{
									string childId = enemyParams_.childIds[i];
									if (i < childChainLen)
									{
										// 全体参照させるためにアタッチノードは使わない
										UnitBase childUnitBase = execGenerateEnemyChild(unitBase_, prevUnitBase, info_.formCtrl, childId, info_.groupId, null, 1).GetComponent<UnitBase>();
										prevUnitBase = childUnitBase;
										info_.formCtrl.add(childUnitBase, true);
									}
									else if (i - childChainLen < childNodesCnt )
									{
										string childNodeName = enemyParams_.childNodes[i - childChainLen];
										Transform attachNode = Util.FindChildTrans(enemyObject_.transform, childNodeName);
										if (null != attachNode)
										{
											// A node that cannot be found under the instantiated
											// enemy is skipped along with its child.
											execGenerateEnemyChild(unitBase_, unitBase_, info_.formCtrl, childId, info_.groupId, attachNode, 1);
										}
									}
								}
							}
						}
					}
					break;
				// Waits one frame after instantiation, then for the enemy to report active, then
				// for the area clock to reach createTime; only then are the root and its children
				// switched on together and the caller told. complete_ becomes true in the finalize
				// branch, which update() passes back to Update.
				case SIGNAL_UPDATE:
					if (waitOneFrame_)
					{
						waitOneFrame_ = false;
						break;
					}				
					if (!enemyBase_.isActive)
					{
						break;
					}
					if (UnitManager.AreaTime < info_.createTime)
					{
						break;
					}
					activateEnemies_.activate();
					
					if (null != callback_) { callback_(unitBase_); }
					state_.exit();
					break;
				case SIGNAL_FINALIZE:
					complete_ = true;
					break;
			}
			return RESULT_CONTINUE;
		}

		// サブグループ生成
		private EnemyBase execGenerateEnemyChild(UnitBase ownerUnit, UnitBase parentUnit, FormCtrl formCtrl, string enemyId, string groupId, Transform attachNode, int depth)
		{
			// Builds one sub-unit and, recursively, its node-attached children, returning null
			// past depth 4. Ids come from the root owner's group and FromId plus the owner's
			// childCount, which is incremented here, so descendants of one root are numbered in
			// creation order. The sub-unit copies level, round and exclusions from the owner and
			// is left inactive for ActivateEnemies.
			if (4 < depth)
			{
				return null;
			}
			var enemyBasePrefab = um_.enemyBasePrefab_;
			var enemyParams = um_.getEnemyParams(enemyId);
			var childPrefab = um_.getEnemyPrefab(enemyId);
			EnemyBase retObj = null;
			if (null != enemyBasePrefab && null != childPrefab)
			{
				// とりあえず生成する
				var enemyObject = GameObject.Instantiate(enemyBasePrefab) as GameObject;
				if (null != enemyObject)
				{
					// Marks the object name with the depth it was created at, so a node child of a
					// first-level sub-unit ends in child2.
					enemyObject.gameObject.name += "child"+depth.ToString();
					// ベースユニット
					var unitBase = enemyObject.GetComponentInChildren<UnitBase>(true);
					unitBase.objId = ObjId.generateGroup2ObjId(ownerUnit.objId.GroupId,ownerUnit.objId.FromId,ownerUnit.childCount++);
					unitBase.setLevel(ownerUnit.getLevel());
					unitBase.setRound(ownerUnit.getRound());
					unitBase.exclusions = ownerUnit.exclusions;
					// 処理側
					var enemyBase = enemyObject.GetComponentInChildren<EnemyBase>(true);
					retObj = enemyBase;
					enemyBase.ReserveParentNode(um_.transform);
					// Sub-units get no path, a four-slot action array of zeros, logic 0, legion
					// -1, no wait and no overwrite names; the wave's actions and logic are given
					// to the root only.
					enemyBase.Setup(childPrefab, enemyParams,
								 formCtrl,
								 false, new int[4], 0,
								 groupId, -1, 0.0f, null);
					enemyBase.SetAutoDestroy(Battle.Instance.AreaMan.IsShootingArea);

					enemyBase.SetOwnerUnit(ownerUnit);

					if (null != activateEnemies_)
					{
						activateEnemies_.addEnemy(enemyBase);
					}

					if (null != parentUnit)
					{
						// With an attach node the child follows that node on its parent; without
						// one it copies the parent's pose, is moved under the manager, and records
						// the root as its parent and the direct parent as its ship.
						if (null != attachNode)
						{
							enemyBase.SetReferenceNode(attachNode, EnemyBase.NodeType.Attach, 0.0f);
							enemyBase.SetParentUnit(parentUnit);

						}
						else
						{
							var myTransform = parentUnit.transform;
							enemyBase.transform.SetPositionAndRotation(myTransform.position, myTransform.rotation);
							enemyBase.transform.SetParent(um_.transform, false);	// 親子関係外すから
							enemyBase.SetParentUnit(ownerUnit);						// 全体の親を設定
							enemyBase.SetShipUnit(parentUnit);
						}
					}
					// A linked sub-unit links to its direct parent, while the root links to the
					// info's owner unit.
					if (EnemyLinkType.None != enemyParams.link)
					{
						unitBase.setLinkUnit(parentUnit);
					}
					// 子供生成
					int childIdsCnt = enemyParams.childIds.Count;
					int childNodesCnt = enemyParams.childNodes.Count;
					if (0 < childIdsCnt)
					{
						// Ids and node names are paired by position and the loop ends at the
						// shorter list, so ids beyond the node names are not built at this depth;
						// chains are built from the root only.
						for (int i = 0; i < childIdsCnt && i < childNodesCnt; ++i)
						{
							string childId = enemyParams.childIds[i];
							string childNodeName = enemyParams.childNodes[i];
							var attachChildNode = Util.FindChildTrans(enemyObject.transform, childNodeName);
							if (null != attachChildNode)
							{
								execGenerateEnemyChild(ownerUnit, unitBase, formCtrl, childId, groupId, attachChildNode, depth + 1);
							}
						}
					}
					// ターゲットリストのセットアップ
					if (enemyParams.isEnemy())
					{
						// Only enemy and defense categories receive target bases here; they are
						// queued on ActivateEnemies and registered when the group activates.
						unitBase.setTargetBase(enemyParams.targetNodes, enemyParams.targetRadius);
						if (null != activateEnemies_)
						{
							activateEnemies_.addTarget(unitBase.getTargetBase());
						}
					}
					else if (enemyParams.isDefense())
					{
						unitBase.setTargetBase(enemyParams.targetNodes, enemyParams.targetRadius);
						if (null != activateEnemies_)
						{
							activateEnemies_.addTarget(unitBase.getTargetBase());
						}
					}
				}
			}
			return retObj;
		}

		// ステートマシン
		private class StateMachine : StateMachineBase.FSMBase { }
    }

	// 生成の際、有効化を最後に一斉に行うために情報を一旦パック
	private class ActivateEnemies
	{
		private GenerateEnemyInfo info_;
		private EnemyBase parent_;
		private List<EnemyBase> enemies_ = new List<EnemyBase>();
		private List<TargetBase> targets_ = new List<TargetBase>();

		/// <summary>
		/// Takes the root as the first enemy and, for enemy or defense categories, sets up its
		/// target bases and queues them.
		/// </summary>
		public ActivateEnemies(GenerateEnemyInfo info, EnemyBase e)
		{
			info_ = info;
			parent_ = e;
            EnemyParams enemyParams = e.enemyParams;
            addEnemy(e);
			if (enemyParams.isEnemy())
			{
				parent_.UnitBase.setTargetBase(enemyParams.targetNodes, enemyParams.targetRadius);
				targets_.AddRange(parent_.UnitBase.getTargetBase());
			}
			else if (enemyParams.isDefense())
			{
				parent_.UnitBase.setTargetBase(enemyParams.targetNodes, enemyParams.targetRadius);
				targets_.AddRange(parent_.UnitBase.getTargetBase());
			}
		}

		public void addEnemy(EnemyBase e)
		{
			enemies_.Add(e);
		}

		public void addTarget(TargetBase t)
		{
			targets_.Add(t);
		}

		public void addTarget(IEnumerable<TargetBase> ts)
		{
			targets_.AddRange(ts);
		}

		/// <summary>
		/// Activates the root, then enables and activates each queued enemy, the root included, and
		/// registers its unit under the type its own category maps to. The collected targets are
		/// registered under one type taken from the root: Enemy when the root is an enemy, Defense
		/// when it is defense, none otherwise.
		/// </summary>
		public void activate()
		{
			var um = UnitManager.Instance;
			var ep = parent_.enemyParams;
			parent_.activate();
			for (int i = 0; i < enemies_.Count; ++i)
			{
				var e = enemies_[i];
				e.gameObject.SetActive(true);
				e.Activate();
				// 配列に登録
				um.addEnemyUnitBase(e.enemyParams, e.UnitBase);
			}
			if (ep.isEnemy() || ep.isDefense())
			{
				UnitManager.Type utype = (UnitManager.Type)(ep.isEnemy() ?
									 UnitManager.Type.Enemy :
									 UnitManager.Type.Defense);
				for (int i = 0; i < targets_.Count; ++i)
				{
					var target = targets_[i];
					um.addTargetBase(utype, target);
				}
			}
		}
	}

	/// <summary>
	/// Spawns a wave group. stateCreateFormation instantiates the formation hidden and waits for
	/// the group's start time; stateCreateEnemies then queues one generateEnemy request per
	/// formation child and, once every request has called back, finishes the group and reports it.
	/// </summary>
	[System.Serializable]
	public class GenerateGroupCtrl
	{
        private UnitManager um_;
        private GenerateGroupInfo info_;
        private System.Action<WaveGroup> callback_;
		private StateMachine state_ = new StateMachine();

		private WaveGroup group_;

        private GameObject form_;
        private FormCtrl formCtrl_;
        private SplineWalker walker_;
        private EnemyBase[] enemies_;

		private float createTime_;
        private int counter_;
        private bool complete_;

        public GenerateGroupCtrl(GenerateGroupInfo info, System.Action<WaveGroup> callback)
        {
			um_ = UnitManager.instance_g;
            info_ = info;
            callback_ = callback;

			state_.transition(this.stateCreateFormation);
        }

		public bool update()
		{
			state_.update();
			return complete_;
		}

		private int stateCreateFormation(int signal)
		{
			switch (signal)
			{
				case SIGNAL_INITIALIZE:
					// The start time is the group's wait added to the current area time, so wait 3
					// at area time 20 gives 23.
					createTime_ = info_.wait + UnitManager.AreaTime;
					// Without an enemy id the state builds nothing and the update branch completes
					// the group with an empty WaveGroup.
					if (string.IsNullOrEmpty(info_.enemyId))					{						break;					}
					string fid = info_.formId;
					// An empty formation id falls back to the default formation.
					if (string.IsNullOrEmpty(info_.formId))					{						fid = "form_enemy_default";					}
					var data = Battle.Instance.WaveMan.getFormationData(fid);
                    if (null == data)					{						break;					}
					form_ = GameObject.Instantiate(data.go) as GameObject;
					form_.transform.SetParent(um_.transform, false);
					form_.transform.localScale = Vector3.one;
					// Without a spline the formation root itself is placed; with one, the spline
					// copy is placed instead and the walker moves the formation along it.
					if (null == info_.spline)					{
						um_.transformPlacement(form_.transform, info_.position, info_.angles, info_.placement);
					}

					walker_ = form_.GetComponent<SplineWalker>();
					if (null == walker_)					{						break;					}
					formCtrl_ = form_.getOrAddComponent<FormCtrl>();
					if (null == formCtrl_)
					{
						break;
					}
					
					formCtrl_.shotApproveNumber = info_.shotApproveNumber;
	
					// With a parent object, the walker traces the named attach node under it, or
					// the parent itself when no node name is given, using the group position and
					// angles as the offset.
					if (null != info_.parent)
					{
						GameObject attachNode = info_.parent;
						if (!string.IsNullOrEmpty(info_.formAttachNode))
						{
							attachNode = Util.FindChildObjectRecursive(info_.parent.transform, info_.formAttachNode);
						}
						walker_.SetTraceParent(attachNode, info_.position, Quaternion.Euler(info_.angles));
					}
					else															// 移動経路有りの時は子で動かさない
					{
						walker_.Interpolation = info_.interpolation;
						if (null != info_.spline)									// スプライン指定があるなら上書き
						{
							// スプライン複製して場所を分けて敵勢力を出現させる
							var spline = GameObject.Instantiate(info_.spline) as GameObject;
							um_.transformPlacement(spline.transform, info_.position, info_.angles, info_.placement);
							spline.transform.SetParent(um_.transform, false);
							walker_.Spline = spline.GetComponent<BezierSpline>();
						}
						walker_.Speed = info_.speed;
					}

					// Kept hidden until stateCreateEnemies starts.
					form_.SetActive(false);
					break;
				// Before the start time a group may start early only when time saving is enabled,
				// checkExistEnemy returns true, and no other group is in progress; the start time
				// is then moved to now. Example: a group due at 23, checked at 18 while every live
				// enemy holds a non-zero exclusions value, starts at 18.
				case SIGNAL_UPDATE:
					if (UnitManager.AreaTime < createTime_)
					{
						if (!Battle.Instance.ProgressMan.IsEnableTimeSaving)
						{
							break;
						}
						bool exist = Battle.Instance.UnitMan.checkExistEnemy(info_.groupId);
						if (!exist)
						{
							break;
						}
						if (um_.isTimeSaving_g)
						{
							break;
						}
						createTime_ = UnitManager.AreaTime;
					}

					// The shared flag is set on both paths below and cleared when the group
					// completes, in the empty branch at once or at the end of stateCreateEnemies.
					um_.isTimeSaving_g = true;
					if (string.IsNullOrEmpty(info_.enemyId))
					{
						if (null != callback_)
						{
							callback_(new WaveGroup(info_.groupId, 0));
						}
						state_.exit();
						complete_ = true;
						um_.isTimeSaving_g = false;
					}
					else
					{
						state_.transition(this.stateCreateEnemies);
					}
					break;
			}
			return RESULT_CONTINUE;
		}

		private int stateWaitEnemies(int signal)
		{
			switch (signal)
			{
				case SIGNAL_UPDATE:
					if (info_.demoType == EnemyDemoType.None ||
						!BattleUI.CutIn.UIPremonition.isPlaying_g)
					{
						state_.transition(this.stateCreateEnemies);
					}
					break;
			}
			return RESULT_CONTINUE;
		}

		// 敵を出現させる
		private int stateCreateEnemies(int signal)
		{
			switch (signal)
			{
				case SIGNAL_INITIALIZE:
					// Uses the group passed in through GenerateGroupInfo when there is one.
					group_ = (info_.group ?? new WaveGroup(info_.groupId, info_.hash));
					form_.SetActive(true);
					// The walker is advanced once before child positions are read into the spawn
					// requests.
					walker_.UpdateFrame();
					enemies_ = new EnemyBase[form_.transform.childCount];
					// DelayMax is the per-child delay times the child count: delay 0.2 over 5
					// children gives 1.0.
					walker_.DelayMax = info_.delay * form_.transform.childCount;
					for (int i = 0; i < form_.transform.childCount; ++i)
					{
						var child = form_.transform.GetChild(i);
						if (null == child)						{							continue;						}
						var param = new GenerateEnemyInfo();
						param.formCtrl = formCtrl_;
						param.enemyId = info_.enemyId;
						param.level = info_.level;
						param.round = info_.round;
						param.position = child.position;
						param.groupId = info_.groupId;
						// Each child gets a consecutive index from index1st and a create time
						// staggered by delay: with delay 0.2 and a start time of 12.0, child 3 is
						// created at 12.6.
						param.index = info_.index1st + i;
						param.traceNode = child;
						param.speed = info_.speed;
						param.wait = info_.delay * i;
						param.actions = info_.actions;
						param.overwriteActionNames = info_.overwriteActionName;
						param.logic = info_.logic;
						param.exclusions = info_.exclusions;
						param.legionId = info_.legionId;
						param.demoType = info_.demoType;
						param.createTime = info_.delay * i + createTime_;
						param.playSpawnFade = info_.playSpawnFade;
						param.playSpawnFadeSeconds = info_.playSpawnFadeSeconds;
						param.generateType = info_.generateType;
						// A spline makes children trace their formation node along the path; a
						// parent with a formation id makes them hold formation; otherwise the node
						// type stays None.
						if (null != info_.spline)
						{
							param.nodeType = EnemyBase.NodeType.Trace;
							param.onPath = true;
						}
						else if (null != info_.parent && !string.IsNullOrEmpty(info_.formId))
						{
							param.nodeType = EnemyBase.NodeType.Formation;
						}

	
						// Callbacks arrive in the order the enemy controllers finish, so enemies_
						// holds units in completion order, not child order, and counter_ counts
						// the completed children.
						um_.generateEnemy(param, (UnitBase unitBase) =>
						{
							unitBase.gameObject.name = param.enemyId + "_" + unitBase.objId.Id;
							var enemy_ = unitBase.EnemyBase;
							if (walker_.ManualRotation)
							{
								enemy_.TurnScale = 0.0f;
							}
							formCtrl_.add(unitBase, false);

							enemies_[counter_] = enemy_;
							group_.add(unitBase);
							++counter_;
						});
					}
					break;
				case SIGNAL_UPDATE:
					// The group completes only once every child has called back; until then the
					// state keeps waiting.
					if (counter_ < form_.transform.childCount)					{						break;					}
					group_.onCreatedAll();
					form_.SetActive(true);
					// 編成内の位置補正
					foreach (var e in enemies_)
					{
						// Each enemy is attached to its formation node now that all are in place.
						e.AttachParentNode();
					}
					if (null != callback_) { callback_(group_); }
					state_.exit();
					complete_ = true;
					um_.isTimeSaving_g = false;
					break;
			}
			return RESULT_CONTINUE;
		}

		// ステートマシン
		private class StateMachine : StateMachineBase.FSMBase { }
	}

	// 勢力生成の情報
	public class GenerateEnemyInfo
	{
		/// <summary>
		/// stateGenerate links the new unit to this owner when the enemy parameters name a link
		/// type.
		/// </summary>
		public UnitBase ownerUnit;
		public FormCtrl formCtrl;
		public string enemyId;
		public int level;
		public int round;
		public Vector3 position;
		public string groupId;
		public int index;
		public EnemyBase.NodeType nodeType;
		public Transform traceNode;
		public float speed;
		public float wait;
		public bool onPath;
		public int[] actions;
		public string[] overwriteActionNames;
		public int logic;
		public int exclusions;
		public int legionId;
		public EnemyDemoType demoType;
		/// <summary>
		/// An absolute area-clock time, compared with AreaTime, rather than a delay.
		/// </summary>
		public float createTime;
		public bool playSpawnFade;
		public float playSpawnFadeSeconds;
		public EnemyBase.GenerateType generateType;

		public GenerateEnemyInfo()
		{
			ownerUnit = null;
			formCtrl = null;
			level = 1;
			round = 1;
			groupId = "-1";
			index = -1;
			nodeType = EnemyBase.NodeType.None;
			traceNode = null;
			speed = 0.0f;
			wait = 0.0f;
			onPath = false;
			actions = new int[] { -1,-1,-1,-1 };
			overwriteActionNames = new string[] { string.Empty,string.Empty,string.Empty,string.Empty };
			logic = -1;
			exclusions = 0;
			legionId = 0;
			demoType = EnemyDemoType.None;
			createTime = 0.0f;
			playSpawnFade = true;
			playSpawnFadeSeconds = 2.5f;
			generateType = EnemyBase.GenerateType.Normal;
		}

		/// <summary>
		/// Builds a single-unit request from the wave table. With i fixed at 0 the index is
		/// index1st and the create time is the current area time. Fields not assigned here, such as
		/// overwriteActionNames and ownerUnit, stay null because the parameterless constructor is
		/// not run.
		/// </summary>
		public GenerateEnemyInfo(uint groupHash, int lv, int rd)
		{
			var gen_info = new GenerateGroupInfo(groupHash, lv, rd);

			var i = 0;
			formCtrl = null;
			enemyId = gen_info.enemyId;
			level = gen_info.level;
			round = gen_info.round;
			position = gen_info.position;
			groupId = gen_info.groupId;
			index = gen_info.index1st + i;
			traceNode = null;
			speed = gen_info.speed;
			wait = gen_info.delay * i;
			actions = gen_info.actions;
			logic = gen_info.logic;
			exclusions = gen_info.exclusions;
			legionId = gen_info.legionId;
			demoType = gen_info.demoType;
			createTime = gen_info.delay * i + UnitManager.AreaTime;
			playSpawnFade = gen_info.playSpawnFade;
			playSpawnFadeSeconds = gen_info.playSpawnFadeSeconds;
			this.generateType = gen_info.generateType;
			if (null != gen_info.spline)
			{
				nodeType = EnemyBase.NodeType.Trace;
				onPath = true;
			}
			else if (null != gen_info.parent && !string.IsNullOrEmpty(gen_info.formId))
			{
				nodeType = EnemyBase.NodeType.Formation;
			}
		}
	}

	public delegate void LoadCallback<T>(T result);

	/// <summary>
	/// Seeds the random generator, resets the attribute-set ids, and returns an observable that
	/// loads the base enemy prefab and the common disappear action together. Zip fires once both
	/// have produced a value; the prefab is stored hidden, one frame later the lock-on interest
	/// service is created and loaded, and the stream emits a frame after that.
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> setup()
	{
		// The signed random value is cast to uint, so negative results wrap to large seeds.
		rand_.Seed = (uint)UnityEngine.Random.Range(int.MinValue, int.MaxValue);
		BossAttributeSetID = 0;
		EnemyAttributeSetID = 0;
		string[] prefabNames = new string[] { "EnemyBase" };
		var streams = prefabNames.Select(name => SceneResources.loadAsync<GameObject>(name)).ToArray();
		return Observable.Create<UniRx.Unit>(obs =>
		{
			return Observable.Zip(getEnemyActionAsObservable("act_cmn_disappear"), Observable.WhenAll(streams), (UnitActionData action, GameObject[] prefabs) =>
			{
				enemyBasePrefab_ = prefabs[0];
				// The prefab is kept inactive, so instances made from it start inactive until
				// ActivateEnemies enables them.
				enemyBasePrefab_.SetActive(false);
				return UniRx.Unit.Default;
			}).Subscribe(obs);
		})
		.DelayFrame(0)
		.Do(_ =>
		{
			interestService_ = new BattleLockonInterestService();
			interestService_.loadAll();
		})
		.DelayFrame(0);
	}

	/// <summary>
	/// Reads lock-on and movement tuning from the battle defines when present. The default share is
	/// captured after that read, so setAreaMode restores the defines value, or 100 when there are
	/// no defines.
	/// </summary>
	private void Start()
	{
		BattleDefines defines = Battle.Instance.Defines;
		if (null != defines)
		{
			presentTargetCheckRadius_ = defines.getValue("lockprioTargetCheckRadius");
			nextEnemyCheckRadius_ = defines.getValue("lockprioEnemyCheckRadius");
			vpCenter_ = new Vector3(defines.getValue("lockprioViewportCenterX"), defines.getValue("lockprioViewportCenterY"));
			checkAngle_ = defines.getValue("lockprioCheckAngle");
			onDeadChangePlayerWait_ = defines.getValue("onDeadChangePlayerWait");
			DefenseInTargetListPercent = defines.getValue("defenseInTargetListPercent");
			heightLimitPlus_ = defines.getValue("fixedFieldLimitHeightPlus");
			radiusLimitPlus_ = defines.getValue("fixedFieldLimitRadiusPlus");
		}
		DefaultDefenseInTargetListPercent = DefenseInTargetListPercent;
		decoyManager_ = new DecoyManager();
		isTimeSaving_g = false;
	}

	/// <summary>
	/// Generation is skipped while the battle is missing or aborting, but removals, target lists
	/// and survival checks still run. Enemy controllers queued by a group during the first loop are
	/// appended to generateEnemyCtrls_ and reached by the second loop in the same frame.
	/// </summary>
	private void Update()
	{
		if (null != Battle.Instance && !Battle.Instance.IsAbort)
		{
			for (int i = 0; i < generateGroupCtrls_.Count; ++i)
			{
				var groupCtrl = generateGroupCtrls_[i];
				if (groupCtrl.update())
				{
					// RemoveAt(i--) steps the index back so the controller that moved into this
					// slot is not skipped.
					generateGroupCtrls_.RemoveAt(i--);
				}
			}
			for (int i = 0; i < generateEnemyCtrls_.Count; ++i)
			{
				var enemyCtrl = generateEnemyCtrls_[i];
				if (enemyCtrl.update())
				{
					generateEnemyCtrls_.RemoveAt(i--);
				}
			}
		}

		// リストの消去
		if (removeEnemies_)
		{
			removeEnemies_ = false;
			// Every registered enemy is queued for destruction below; enemies with an EnemyBase
			// are also told to remove themselves, and both enemy lists are emptied at once.
			removeList_.AddRange(deadOrAliveEnemyList_);
			foreach (var unit in deadOrAliveEnemyList_)
			{
				var enemyBase = unit.EnemyBase;
				if (null != enemyBase)
				{
					enemyBase.removeSelfForce();
				}
				else
				{
					removeUnit(unit);
				}
			}
			deadOrAliveEnemyList_.Clear();
			enemyList_.Clear();
		}
		if (removeGimmick_)
		{
			removeGimmick_ = false;
			removeList_.AddRange(gimmickList_);
			foreach (var unit in gimmickList_)
			{
				removeUnit(unit);
			}
			gimmickList_.Clear();
		}
		if (removeDefense_)
		{
			removeDefense_ = false;
			removeList_.AddRange(defenseList_);
			foreach (var unit in defenseList_)
			{
				removeUnit(unit);
			}
			defenseList_.Clear();
		}
		if (0 < removeList_.Count)
		{
			foreach (var unit in removeList_)
			{
				// Destroyed Unity objects compare equal to null, so units already gone are
				// skipped.
				if (null == unit || null == unit.gameObject)
				{
					continue;
				}
				UnityEngine.Object.Destroy(unit.gameObject);
			}
			removeList_.Clear();
		}

		updateTargetList();
		if (null != decoyManager_)
		{
			decoyManager_.sendDecoyPacket();
		}

		// Destroyed entries are dropped from deadOrAliveEnemyList_, enemyList_ receives its alive
		// entries, and dead gimmicks are removed; defenseList_ is not filtered here.
		ListHelper.filter<UnitBase>(deadOrAliveEnemyList_, (UnitBase t) => null != t);
		ListHelper.findAll<UnitBase>(deadOrAliveEnemyList_, enemyList_, (UnitBase t) => null != t && t.isAlive);
		ListHelper.filter<UnitBase>(gimmickList_, (UnitBase t) => null != t && t.isAlive);

		if (removeParams_)
		{
			removeParams_ = false;
			enemyParamList_.Clear();
		}
		removeGroup();

		// exit_ makes the all-dead finish condition fire once per wipe and re-arms when a player
		// is alive again. In offline play the check also requests a switch away from a dead
		// current player.
		if (isCheckAlivePlayer)
		{
			if (!checkAlivePlayer())
			{
				if (!exit_)
				{
					exit_ = true;
					Battle.Instance.AreaMan.FinishCondition.IsPlayerAllDead = true;
				}
			}
			else
			{
				exit_ = false;
			}
		}
	}

	// ターゲットリストの更新
	private void updateTargetList()
	{
		// Rebuilds the player, enemy, defense and player-side target lists and refreshes each kept
		// target's in-camera state. Players count only when alive, active and not in reserve;
		// decoys are appended to the player list. Enemy targets are not rebuilt from units: the
		// list only loses targets whose unit is gone or dead, and new ones arrive through
		// addTargetBase.
		Camera camera = BattleCameraCtrl.Instance.getCameraComponent();
		playerTargetList_.Clear();
		foreach (var p in playerList_)
		{
			UnitBase unit = p.Value;
			if (null == unit)
			{
				continue;
			}
			if (unit.isAlive && unit.gameObject.activeSelf && !unit.MainCtrl.Reserve)
			{
				foreach (TargetBase target in unit.getTargetBase())
				{
					target.updateInnerCamera(camera);
					playerTargetList_.Add(target);
				}
			}
		}
		if (null != decoyManager_)
		{
			decoyManager_.dumpDecoyTargets(playerTargetList_);
		}

		// The previous frame's list is reused as the destination; after filling, the two lists
		// swap so the old one becomes next frame's scratch.
		var aliveEnemyTargets = tmpEnemyTargetList_ ?? new List<TargetBase>();
		aliveEnemyTargets.Clear();
		for (int i = 0; i < enemyTargetList_.Count; ++i)
		{
			TargetBase target = enemyTargetList_[i];
			if (null == target.parentUnit || !target.parentUnit.isAlive)
			{
				continue;
			}
			target.updateInnerCamera(camera);
			aliveEnemyTargets.Add(target);
		}
		tmpEnemyTargetList_ = enemyTargetList_;
		enemyTargetList_ = aliveEnemyTargets;

		defenseTargetList_.Clear();
		for (int i = 0; i < defenseList_.Count; ++i)
		{
			UnitBase unit = defenseList_[i];
			if (null == unit)
			{
				continue;
			}
			if (unit.isAlive && unit.gameObject.activeSelf)
			{
				foreach (TargetBase target in unit.getTargetBase())
				{
					// A defense target already added this pass is not added twice.
					if (defenseTargetList_.Contains(target))
					{
						continue;
					}
					target.updateInnerCamera(camera);
					defenseTargetList_.Add(target);
				}
			}
		}

		playerSideTargetList_.Clear();
		// Player-side targets are the players followed by the defense targets.
		playerSideTargetList_.AddRange(playerTargetList_);
		playerSideTargetList_.AddRange(defenseTargetList_);
	}

	/// <summary>
	/// Enemy and Defense return the live lists; any other type, Gimmick included, returns a new
	/// copy of the player units.
	/// </summary>
	public List<UnitBase> getList(Type type)
	{
		switch (type)
		{
			case Type.Enemy: return enemyList_;
			case Type.Defense: return defenseList_;
			default: break;
		}
		return playerList_.Values.ToList<UnitBase>();
	}

	public List<UnitActionOrderParamCache> getActionOrderParamCaches(string actionName)
	{
		// Throws KeyNotFoundException when no cache is stored under that action name.
		return unitActionCacheList_[actionName];
	}

    public List<UnitBase> getEnemyList()
    {
        return enemyList_;
    }

    // 勢力数
    public int getEnemyListCount()
    {
        return enemyList_.Count;
    }

    public List<UnitBase> getGimmickList()
    {
        return gimmickList_;
    }

	/// <summary>
	/// Pops a cleared list from the pool when one is waiting, otherwise allocates.
	/// </summary>
	public List<TargetBase> allocTargetList()
    {
		if (0 < targetListPool_.Count)
        {
			return targetListPool_.Pop();
		}
		return new List<TargetBase>();
    }

	/// <summary>
	/// Clears the list before pooling it, so allocTargetList hands out empty lists.
	/// </summary>
	public void freeTargetList(List<TargetBase> list)
    {
		list.Clear();
		targetListPool_.Push(list);
	}

    // バトルに参加などする勢力数
    public int EnemyTargetCount
    {
        get { return enemyTargetList_.Count; }
    }

    public List<UnitBase> getDefenseList()
    {
        return defenseList_;
    }

	// 防衛数
	public int getDefenseListCount()
    {
		return defenseList_.Count;
    }

	/// <summary>
	/// Counts lockable targets the self type can aim at, stopping at two: 0 for none, 1 for exactly
	/// one, 2 for two or more. With isInnerCamera only on-screen targets count. Example: lockable
	/// A, unlockable B, lockable C sets match at A, skips B, and returns 2 at C.
	/// </summary>
	public int getAboutEnableLockTarget(Type selfType, Targetable targetable, bool isInnerCamera)
    {
		var list = getTargetList(selfType, targetable);
		bool match = false;

		for(int i=0; i<list.Count; ++i)
        {
			var target = list[i];
            if (null == target || null == target.parentUnit)
            {
                continue;
            }

            if (isInnerCamera)
			{
				if(match && target.isInnerCamera && target.parentUnit.EnableLock)
                {
					return 2;
                }

				match = (match || (target.isInnerCamera && target.parentUnit.EnableLock));
			}
			else
            {
				if(match && target.parentUnit.EnableLock)
                {
					return 2;
                }

				match = (match || target.parentUnit.EnableLock);
			}
		}
		return match ? 1 : 0;
	}

	public bool hasEnableLockEnemy()
    {
		var list = enemyTargetList_;
		for (int i = 0; i < list.Count; ++i)
		{
			var target = list[i];
            if (null == target || null == target.parentUnit)
            {
                continue;
            }

            if (target.parentUnit.EnableLock)
            {
				return true;
			}
		}
		return false;
    }

    /// <summary>
    /// Searches only the alive enemy list and returns the first unit whose id hash matches, or
    /// null.
    /// </summary>
    public UnitBase getEnemy(ObjId oid)
    {
        UnitBase ret = null;
		uint idhash = oid.IdHash;
		for (int i = 0; i < this.enemyList_.Count; ++i)
		{
			if (this.enemyList_[i].objId.IdHash != idhash)
            {
				continue;
            }
			ret = this.enemyList_[i];
			break;
		}
		return ret;
    }

    /// <summary>
    /// Refreshes the target's in-camera state before adding it, so it is usable before the next
    /// updateTargetList. Enemy targets also get a lock cursor when the battle UI exists; defense
    /// targets join the player-side list too.
    /// </summary>
    public void addTargetBase(Type addtype, TargetBase targetBase)
    {
        // カメラ情報の更新
        Camera camera = BattleCameraCtrl.Instance.getCameraComponent();
		targetBase.updateInnerCamera(camera);
        switch (addtype)
        {
            case Type.Player:
                playerTargetList_.Add(targetBase);
                playerSideTargetList_.Add(targetBase);
                break;
            case Type.Enemy:
                enemyTargetList_.Add(targetBase);
                if(BattleUI.BattleUICtrl.Instance != null)
                    BattleUI.BattleUICtrl.Instance.LockCtrl.createEnableLockCursor(targetBase);
                break;
            case Type.Defense:
                defenseTargetList_.Add(targetBase);
                playerSideTargetList_.Add(targetBase);
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// The list overload handles Player and Enemy; for other types the targets are only refreshed.
	/// </summary>
	public void addTargetBase(Type addtype, List<TargetBase> targetBaseList)
	{
		// カメラ情報の更新
		Camera camera = BattleCameraCtrl.Instance.getCameraComponent();
		for (int i = 0; i < targetBaseList.Count; ++i)
		{
			targetBaseList[i].updateInnerCamera(camera);
		}

		switch (addtype)
		{
			case Type.Player: playerTargetList_.AddRange(targetBaseList); playerSideTargetList_.AddRange(targetBaseList); break;
			case Type.Enemy: enemyTargetList_.AddRange(targetBaseList); BattleUI.BattleUICtrl.Instance.LockCtrl.createEnableLockCursor(targetBaseList); break;
			default: break;
		}
	}

    /// <summary>
    /// Enemy targets are removed from the player-side list as well; other types do nothing.
    /// </summary>
    public void removeTargetBase(Type removetype, TargetBase targetBase)
    {
        switch (removetype)
        {
            case Type.Player:
                playerTargetList_.Remove(targetBase);
                playerSideTargetList_.Remove(targetBase);
                break;
            case Type.Enemy:
                enemyTargetList_.Remove(targetBase);
                playerSideTargetList_.Remove(targetBase);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Filters candidates into the shared TemporaryTargetBaseList and returns it, so the result
    /// must be used before the next search; an empty input list is returned as is. Targets are
    /// dropped when ignored, inactive or dead, in a broken final stage, and, as the flags ask,
    /// non-primary, not lockable, off-screen or hidden.
    /// </summary>
    List<TargetBase> getSearchList(List<TargetBase> targetList, List<TargetBase> ignoreList, bool checkPrimary = true, bool checkLockable = false, bool checkInnerCamera = false, bool checkHide = false)
    {
        List<TargetBase> searchList = targetList;
        if (targetList.Count == 0)
        {
            return searchList;
        }

        List<TargetBase> tmpSearchList = TemporaryTargetBaseList;
        tmpSearchList.Clear();
        foreach (var target in searchList)
        {
            // 除外確認
            if (null != ignoreList && ignoreList.Contains(target))
            {
                continue;
            }
            UnitBase unitBase = target.getUnitBase();
            // 優先度
            if (null == unitBase || false == unitBase.gameObject.activeInHierarchy || false == unitBase.isAlive)
            {
                continue;
            }
            // 破壊可能体の内の最終破壊段階に入っていた場合は
            // 候補対象から除く
            if (null != unitBase.EnemyBase && unitBase.EnemyBase.isBroken)
            {
                continue;
            }
            // 主動チェック
            if (checkPrimary && false == unitBase.isPrimary)
            {
                continue;
            }
            // ロック対象外
            if (checkLockable && false == unitBase.EnableLock)
            {
                continue;
            }
            // 画面内外の判定
            if (checkInnerCamera && false == target.isInnerCamera)
            {
                continue;
            }
            // ロック対象隠れ
            if (checkHide && target.isHide)
            {
                continue;
            }
            tmpSearchList.Add(target);
        }
        return tmpSearchList;
    }

    // ターゲットを判定するのはプレイヤーのみ
    public TargetBase findTargetForPlayer(Camera camera,
                                          Type selftype, Targetable targetable,
                                          Vector3 position, Vector3 lockedPosition, float lockedDist, float limit,
                                          out float dist,
                                          List<TargetBase> ignoreList = null,
                                          bool checkPrimary = true, bool checkLockable = false, bool checkHide = false)
    {
        var searchList = getSearchList(getTargetList(selftype, targetable),
                                       ignoreList, checkPrimary: checkPrimary, checkLockable: checkLockable,
                                       checkInnerCamera: true, checkHide: checkHide);
        dist = float.PositiveInfinity;
        if (0 < searchList.Count)
        {
            var scoreList = getPriorityScoreList(searchList, camera, position, lockedPosition, lockedDist, limit);
            if (0 < scoreList.Count)
            {
                float lockedDistSqr = lockedDist * lockedDist;
                PriorityScore.Type prioType = getPriorityType(scoreList, currentPlayer_.LockCtrl.getLockTarget(), lockedDistSqr);
                PriorityScore res = getPriorityScoreResult(prioType, scoreList);
                if (null != res)
                {
                    dist = Mathf.Sqrt(res.playerDistSqr);
                    return res.targetBase;
                }
            }
        }
        return null;
    }

    public TargetBase findTargetNear(Type selftype, Targetable targetable,
                                     Vector3 position, float limit,
                                     out float dist,
                                     List<TargetBase> ignoreList = null,
                                     bool checkPrimary = true, bool checkLockable = true, bool checkCamera = false, bool checkHide = false)
    {
        // Packs the arguments into an owner info and leaves its interest unset.
        var selfInfo = new BattleLockonOwnerInfo()
        {
            unitType = selftype,
            position = position,
            limit = limit,
            targetable = targetable
        };
        return findTargetNear(selfInfo,
                              out dist,
                              ignoreList: ignoreList,
                              checkPrimary: checkPrimary, checkLockable: checkLockable, checkCamera: checkCamera, checkHide: checkHide);
    }

     /// <summary>
     /// Players and defense units take the nearest target; other searchers go through
     /// findTargetForEnemy's weighted pick. dist is infinite when the filtered list is empty or the
     /// enemy pick finds nothing.
     /// </summary>
     public TargetBase findTargetNear(BattleLockonOwnerInfo searchInfo,
                                     out float dist,
                                     List<TargetBase> ignoreList = null,
                                     bool checkPrimary = true, bool checkLockable = true, bool checkCamera = false, bool checkHide = false)
    {
        var searchList = getSearchList(getTargetList(searchInfo.unitType, searchInfo.targetable),
                                       ignoreList, checkPrimary: checkPrimary, checkLockable: checkLockable, checkInnerCamera: checkCamera, checkHide: checkHide);
        dist = float.PositiveInfinity;
        if(searchList.Count <= 0)
        {
            return null;
        }

        if(searchInfo.unitType == Type.Player || searchInfo.unitType == Type.Defense)
        {
            return findTargetNear(searchList,
                                  searchInfo.position, searchInfo.limit,
                                  out dist);
        }

        var searchResult = findTargetForEnemy(searchList, searchInfo);
        if(!searchResult.HasValue)
        {
            return null;
        }

        dist = Mathf.Sqrt(searchResult.Value.distanceSqr);
        return searchResult.Value.target;
    }


	/// <summary>
	/// Nearest active target strictly inside limit: the best distance starts at limit squared and
	/// must be beaten, so a target exactly at limit is not chosen. When nothing qualifies dist
	/// comes back as limit, not infinity; with limit 10 and a lone target at 10, the result is null
	/// and dist 10.
	/// </summary>
	TargetBase findTargetNear(IList<TargetBase> searchList, Vector3 position, float limit, out float dist)
	{
		TargetBase minTarget = null;
		float limitSqr = limit * limit;
		float minDistSqr = limitSqr;
        foreach(TargetBase target in searchList)
        {
			if(!target.gameObject.activeSelf)
            {
				continue;
            }
			float distSqr = calcSqrDist(position, target);
			if(distSqr <= limitSqr && distSqr < minDistSqr)
            {
				minDistSqr = distSqr;
				minTarget = target;
            }
        }
		dist = Mathf.Sqrt(minDistSqr);
		return minTarget;
	}

    /// <summary>
    /// Seeded in setup and drawn from by the enemy target picks.
    /// </summary>
    PMath.Xorshift rand_ = new PMath.Xorshift();

    public PMath.Xorshift Rand
    {
        get { return rand_; }
    }

    /// <summary>
    /// Without interest data the pick is the distance trend with trend 0.5. With it, each active
    /// target within limit is passed with its hit-point ratio to BattleTargetFindHelper; the shared
    /// buffer is cleared in finally so no entries outlive the call.
    /// </summary>
    BattleLockonTargetInfo? findTargetForEnemy(List<TargetBase> searchList, BattleLockonOwnerInfo searchInfo)
    {
        if(searchInfo.interest == null)
        {
           return findTargetTrend(searchList,
                                  searchInfo.position, searchInfo.limit,
                                  0.5f);
        }

        var tmpTargetList = targetBuffer_;
        try
        {
            tmpTargetList.Clear();
            float limitSqr = searchInfo.limit * searchInfo.limit;
            foreach(var target in searchList)
            {
                if(!target.gameObject.activeSelf)
                {
                    continue;
                }
                float distSqr = calcSqrDist(searchInfo.position, target);
                if(distSqr <= limitSqr)
                {
                    var targetInfo = new BattleLockonTargetInfo(target, distSqr);
                    targetInfo.hitPointRatio = target.getUnitBase().getHitPointRatio();
                    tmpTargetList.Add(targetInfo);
                }
            }

            return BattleTargetFindHelper.findTarget(searchInfo, tmpTargetList, rand_, BattleTargetFindHelper.calcWeightFunc_g);
        }
        finally
        {
            tmpTargetList.Clear();
        }
    }


    /// <summary>
    /// Collects active targets within limit into the shared buffer, sorts them with
    /// distanceCompareFunc_g, and draws an index from getTrendIndex; a draw of -1 falls back to the
    /// first entry. The result is copied out before the buffer is cleared.
    /// </summary>
    BattleLockonTargetInfo? findTargetTrend(List<TargetBase> searchList,
                               Vector3 position, float limit, float trend)
    {
        // 対象のリストアップ
        var tmpTargetList = targetBuffer_;
        tmpTargetList.Clear();
        float limitSqr = limit * limit;
        foreach (var target in searchList)
        {
            if (!target.gameObject.activeSelf)
            {
                continue;
            }
            float distSqr = calcSqrDist(position, target);
            if (distSqr <= limitSqr)
            {
                tmpTargetList.Add(new BattleLockonTargetInfo(target, distSqr));
            }
        }

        if(tmpTargetList.Count <= 0)
        {
            return null;
        }
        tmpTargetList.Sort(BattleLockonTargetInfo.distanceCompareFunc_g);

        int idx = getTrendIndex(tmpTargetList.Count, trend, rand_, evalBuffer_);
        BattleLockonTargetInfo result;
        if(idx != -1)
        {
            result = tmpTargetList[idx];
        }
        else
        {
            result = tmpTargetList[0];
        }
        tmpTargetList.Clear();
        return result;
    }
    public static bool enemyPause_g = false;
    public static bool enemyAttackDisable_g = false;

    /// <summary>
    /// Draws an index with weights that fall geometrically. t is |trend| clamped to 1; entry i
    /// weighs t(1−t)^i plus BASE_EVAL·(1−t). With trend 0.5 and three entries the weights are
    /// 0.5005, 0.2505 and 0.1255, about 57%, 29% and 14%. Trend 0 gives equal weights, trend 1 puts
    /// all weight on index 0, and a negative trend reverses the weights so later entries are
    /// favoured. Returns -1 when the draw lands in no interval.
    /// </summary>
    private static int getTrendIndex(int count, float trend, PMath.Xorshift rand, List<float> evalBuffer)
    {
        float t = (float)Math.Abs(Math.Max(-1.0f, Math.Min(trend, 1.0f)));
        float sum = 0.0f;
        float remain = 1.0f;
        evalBuffer.Clear();
        for(int i=0; i<count; ++i)
        {
            float score = remain * t;
            remain -= score;

            float baseEval = BASE_EVAL * (1.0f - t);
            float eval = (float)Math.Max(0.0f, score + baseEval);
            evalBuffer.Add(eval);
            sum += eval;
        }
        if(trend < 0.0f)
        {
            for(int i=0; i<(count / 2); ++i)
            {
                int i0 = i;
                int i1 = count - 1 - i;
                float tmp = evalBuffer[i0];
                evalBuffer[i0] = evalBuffer[i1];
                evalBuffer[i1] = tmp;
            }
        }

        // 確率の抽選
        float target = rand.range(0.0f, sum);
        float val = 0.0f;
        for(int i=0; i<count; ++i)
        {
            if(val <= target && (val + evalBuffer[i]) > target)
            {
                return i;
            }
            val += evalBuffer[i];
        }
        return -1;
    }

    /// 平面での角度を取得
	/// @param	from		基準位置
	/// @param	inverse		自機のローカル座標取得用逆行列
	/// @return	からの角度
	private static float calcPlaneAngle(Vector3 basePos, Vector3 from, Quaternion inverse)
    {
		basePos = inverse * (basePos - from);

		Vector2 from2D = new Vector2(basePos.x, basePos.z);
        float ang = Vector2.Angle(Vector2.up, from2D);

        if (0.0f > basePos.x)
        {
            ang *= -1.0f;
        }
        return ang;
    }

    /// <summary>
    /// Squared radii, so they compare directly with the squared distances in PriorityScore.
    /// </summary>
    public float PresentTargetCheckSqr
    {
        get { return presentTargetCheckRadius_ * presentTargetCheckRadius_; }
    }

    public float NextEnemyCheckSqr
    {
        get { return nextEnemyCheckRadius_ * nextEnemyCheckRadius_; }
    }

    /// <summary>
    /// Candidates that calculate rejects, off-screen or beyond limit, are left out.
    /// </summary>
    private List<PriorityScore> getPriorityScoreList(IList<TargetBase> targetList, Camera camera, Vector3 position, Vector3 lockedPosition, float lockedDist, float limit)
    {
        List<PriorityScore> scoreList = new List<PriorityScore>();
        foreach (TargetBase target in targetList)
        {
            PriorityScore score = PriorityScore.calculate(camera, target, position, lockedPosition, lockedDist, limit);
            if (null != score)
            {
                scoreList.Add(score);
            }
        }

        return scoreList;
    }

    /// <summary>
    /// Screen picks the highest screenScore, the target nearest the viewport aim point. PDist and
    /// TDist keep targets whose angleScore is under checkAngle_ and take the one nearest the player
    /// or nearest the locked position; if none is within the angle, the smallest angleScore wins.
    /// </summary>
    private PriorityScore getPriorityScoreResult(PriorityScore.Type prioType, List<PriorityScore> scoreList)
    {
        switch (prioType)
        {
            case PriorityScore.Type.Screen:
                return scoreList.OrderBy(a => a.screenScore).Last();
            case PriorityScore.Type.PDist:
            {
                var enableAngleScoreList = scoreList.Where(a => a.angleScore < checkAngle_);
                if (0 < enableAngleScoreList.Count())
                    return enableAngleScoreList.OrderBy(a => a.playerDistScore).First();
                else // 角度内にいていないなら対象次点はどっか遠いとこへ
                    return scoreList.OrderBy(a => a.angleScore).First();
            }
            case PriorityScore.Type.TDist:
            {
                var enableAngleScoreList = scoreList.Where(a => a.angleScore < checkAngle_);
                if (0 < enableAngleScoreList.Count())
                    return enableAngleScoreList.OrderBy(a => a.targetDistScore).First();
                else // 角度内にいていないなら対象次点はどっか遠いとこへ
                    return scoreList.OrderBy(a => a.angleScore).First();
            }
            default:
                break;
        }

        return null;
    }

    /// <summary>
    /// Chooses the scoring rule. If some target other than the current lock is within the
    /// next-enemy radius, the rule is TDist when the lock is within the present-target radius and
    /// PDist when it is not; otherwise Screen. Example with both radii 12 (144 squared): lock at 10
    /// and another target at 11 gives TDist; no other target within 12 gives Screen.
    /// </summary>
    private PriorityScore.Type getPriorityType(List<PriorityScore> scoreList, TargetBase currentTarget, float lockedDistSqr)
    {
        float presentTargetCheckSqr = PresentTargetCheckSqr;
        bool isOnCamera = false;
        // ロック対象がQ圏内に居るかどうか
        if (lockedDistSqr <= presentTargetCheckSqr)
        {
            isOnCamera = true;
        }

        // ロック対象の次点がQ圏内に居るかどうか
        float nextEnemyCheckSqr = NextEnemyCheckSqr;
        bool canCatchNextTarget = scoreList.Any(a => (currentTarget != a.targetBase && a.playerDistSqr <= nextEnemyCheckSqr));

        PriorityScore.Type prioType = PriorityScore.Type.Screen;
        if (canCatchNextTarget)
        {
            if (isOnCamera) prioType = PriorityScore.Type.TDist;
            else prioType = PriorityScore.Type.PDist;
        }
        else
        {
            prioType = PriorityScore.Type.Screen;
        }

        return prioType;
    }

    /// <summary>
    /// An empty id returns null without searching; otherwise the first player target with that id,
    /// or null.
    /// </summary>
    public TargetBase findPlayerTarget(string targetId)
    {
        if (string.Empty != targetId)
        {
            TargetBase target = playerTargetList_.Find(t => t.id == targetId);
            if (null != target)
            {
                return target;
            }
        }
        return null;
    }

    public TargetBase findEnemyTarget(string targetId)
    {
        if (string.Empty != targetId)
        {
            TargetBase target = enemyTargetList_.Find(t => t.id == targetId);
            if (null != target)
            {
                return target;
            }
        }
        return null;
    }

    // 範囲内の勢力数
    public int countEnemyInRange(Vector3 center, float range)
    {
        int count = 0;
        float rangeSqr = range * range;
        foreach (var unit in enemyList_)
        {
            if (null != unit && unit.isAlive)
            {
                float distSqr = (unit.getCenter() - center).sqrMagnitude;
                if (distSqr <= rangeSqr)
                {
                    ++count;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// One candidate's scores for player lock-on. Distances are squared, screenScore grows toward
    /// the aim point, and angleScore is in degrees.
    /// </summary>
    public class PriorityScore
    {
        public enum Type
        {
            Screen,
            PDist,
            TDist,
        }

        public TargetBase targetBase = null;
        public float playerDistSqr;

        public float screenScore;
        public float playerDistScore;
        public float targetDistScore;
        public float angleScore;

        /// <summary>
        /// Returns null for off-screen targets or those at or beyond limit (2500 by default,
        /// 6,250,000 squared). screenScore is 1 minus the squared viewport distance from vpCenter_:
        /// a target at (0.8, 0.3) against (0.5, 0.7) scores 1 − 0.25 = 0.75. angleScore measures,
        /// from the current player or else the camera, the angle between forward and the direction
        /// to the target with its sideways part removed.
        /// </summary>
        public static PriorityScore calculate(Camera camera, TargetBase target, Vector3 center, Vector3 lockedPosition, float lockedDist, float limit = 2500.0f)
        {
            if (!target.isInnerCamera)
            {
                return null;
            }
            float dist = calcSqrDist(center, target);
            float limitSqr = limit * limit;
            if (dist < limitSqr)
            {
                Transform trans = camera.transform;
                UnitBase ub = UnitManager.Instance.getCurrentPlayer();
                if (null != ub)
                {
                    trans = ub.transform;
                }

                Vector3 viewportPoint = target.viewportPoint;
                viewportPoint.z = 0.0f;
                PriorityScore score = new PriorityScore();
                score.targetBase = target;
                score.playerDistSqr = dist;
                score.playerDistScore = dist;
                score.targetDistScore = calcSqrDist(lockedPosition, target.transform.position);
                score.screenScore = 1.0f - (viewportPoint - UnitManager.Instance.vpCenter_).sqrMagnitude;
                score.angleScore = Vector3.Angle(trans.forward, Vector3.ProjectOnPlane(target.transform.position - trans.position, trans.right));
                return score;
            }
            return null;
        }
    }

    public static UnitManager Instance
    {
        get { return instance_g; }
    }

    /// <summary>
    /// The first instance to wake becomes the shared instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (null == instance_g)
        {
            instance_g = this;
        }
    }

    /// <summary>
    /// Returns player avatar builders to the cache, drops the interest service and decoy manager,
    /// and clears the shared instance.
    /// </summary>
    private void OnDestroy()
    {
		UnitBadStatusCtrl.clearCache();
		disposePlayerAvatar();
		interestService_ = null;
        decoyManager_ = null;

        if (null != instance_g)
        {
            instance_g = null;
        }
    }

    /// <summary>
    /// Resets knockback and actions of every registered player, then frees all bullets through
    /// BulletManager.
    /// </summary>
    public void abortPlayerUnitAction()
    {
        foreach (var p in playerList_)
        {
            p.Value.resetKnockBackParams();
            PlayerActionCtrl act = p.Value.ActionCtrl;
            if (null == act)
            {
                continue;
            }
            act.reset(true);
        }
        BulletManager.Instance.freeAll();
    }

	public void enableCtrlPlayerUnit()
    {
		foreach (var p in playerList_)
        {
			var mainCtrl = p.Value.MainCtrl;
			if (null != mainCtrl)
            {
				mainCtrl.enableCtrl();
            }
		}
    }

	public void disableCtrlPlayerUnit()
    {
		foreach (var p in playerList_)
        {
			var mainCtrl = p.Value.MainCtrl;
			if (null != mainCtrl)
            {
				mainCtrl.disableCtrl();
            }
		}
	}

	public void onClearAreaPlayerUnit()
    {
		foreach (var p in playerList_)
        {
			var mainCtrl = p.Value.MainCtrl;
			if (null != mainCtrl)
			{
				mainCtrl.onClearArea();
			}
		}
	}

	public void startBattle()
    {
		foreach (var p in playerList_)
        {
			var avatarCtrl = p.Value.AvatarCtrl;
			avatarCtrl.battleOptionChange();
		}
    }

	public void onFinishAreaEnd()
    {
		foreach (var p in playerList_)
        {
			var mainCtrl = p.Value.MainCtrl;
			if (null != mainCtrl)
            {
				mainCtrl.onFinishAreaEnd();
            }
        }
    }

	public void onSingleModeContinue()
	{
		foreach (var p in playerList_)
		{
			var mainCtrl = p.Value.MainCtrl;
			if (null != mainCtrl)
			{
				mainCtrl.resetGameContinue();
			}
		}
	}

    public void resetAreaChangePlayerUnit()
    {
        foreach (var p in playerList_)
        {
            var mainCtrl = p.Value.MainCtrl;
            if (null != mainCtrl)
            {
                mainCtrl.resetAreaChange();
            }
        }
    }

    // リトライ時にはカレントプレイヤーをインデックス０に切り替える
	public void resetGameRetryPlayerUnit()
    {
		// オンライン時は最後のスロットを基準にする
		int retPlayerIndex = 0;
		if (Battle.Instance.IsOnlineMode)
		{
			retPlayerIndex = Synchronizer2.BattlePlayerSlotNum - 1;
		}
		// When the target slot is not already current, the leaving player's skills are told it is
		// exiting and its visuals are aborted before an immediate switch. Every player then gets
		// its retry reset.
		if (!isCurrentPlayer(getPlayer(retPlayerIndex)))
        {
            if (null != currentPlayer_)
            {
                currentPlayer_.SkillCtrl.onCurrentPlayerExit();
				var avatarCtrl = currentPlayer_.AvatarCtrl;
                if (null != avatarCtrl)
                {
					var visualCtrl = avatarCtrl.VisualCtrl;
                    if (null != visualCtrl)
                    {
						visualCtrl.abort();
                    }
                }
            }
            changePlayer(retPlayerIndex, true, false);
        }

        foreach (var p in playerList_)
        {
            var mainCtrl = p.Value.MainCtrl;
            if (null != mainCtrl)
            {
                mainCtrl.resetGameRetry();
            }
        }
	}

	/// <summary>
	/// Hands each player's avatar builder to AvatarInstanceCache, which caches or disposes it.
	/// </summary>
	public void disposePlayerAvatar()
    {
		foreach (var p in playerList_)
        {
			var avatarCtrl = p.Value.AvatarCtrl;
			if (null != avatarCtrl)
            {
				var builder = avatarCtrl.getBuilder();
                if (null != builder)
                {
					AvatarInstanceCache.addCacheOrDispose(builder);
				}
            }
        }
    }

	public void enableSupportUnit()
    {
        if (null != supportUnit_)
        {
            var mainCtrl = supportUnit_.MainCtrl;
            if (null != mainCtrl)
            {
                var supCtrl = mainCtrl.getSupportCtrl();
                if (null != supCtrl)
                {
                    supCtrl.start();
                }
            }
        }
    }

	public void registSupportUnit(UnitBase unit)
    {
		supportUnit_ = unit;
	}

	public bool isResidentSupport()
    {
		return (null != supportUnit_ && null != supportUnit_.MainCtrl && supportUnit_.MainCtrl.getSupportCtrl().isResident);
    }

	/// <summary>
	/// Returns null when there is no support unit or it lacks the controllers.
	/// </summary>
	public UnitSupportCtrl.SupportInfo getSupportInfo()
    {
        if (null != supportUnit_ && null != supportUnit_.MainCtrl)
        {
            var supCtrl = supportUnit_.MainCtrl.getSupportCtrl();
            if (null != supCtrl)
            {
                return supCtrl.getSupportInfo();
            }
        }

        return null;
    }

    DecoyManager decoyManager_;
    public DecoyManager DecoyMan
    {
        get { return decoyManager_; }
    }

    /// <summary>
    /// Returns 0 when no decoy manager exists, otherwise the id the manager assigns.
    /// </summary>
    public byte addDecoy(UnitBase owner, TargetBase targetBase)
    {
        if(decoyManager_ == null)
        {
            return 0;
        }
        return decoyManager_.addDecoy(owner, targetBase);
    }

    public void removeDecoy(UnitBase owner, byte decoyId, TargetBase targetBase)
    {
        if(decoyManager_ == null)
        {
            return;
        }
        decoyManager_.removeDecoy(owner, decoyId, targetBase);
    }

    public TargetBase findDecoy(UnitBase owner)
    {
        if(decoyManager_ == null)
        {
            return null;
        }
        return decoyManager_.findDecoy(owner);
    }

    /// <summary>
    /// Keeps the newest 20 ids: adding a 21st removes the oldest one.
    /// </summary>
    public void addDeadunitLog(string objid)
    {
		deadunitLog_.Add(objid);
		int remain = 20;
		if (remain < deadunitLog_.Count) { deadunitLog_.RemoveRange(0, deadunitLog_.Count - remain); }
	}

	private List<string> deadunitLog_ = new List<string>();

    /// <summary>
    /// Returns false as soon as a live enemy has exclusions 0, and true when the enemy list is
    /// empty or every enemy has a non-zero value; the group time-saving check starts a group early
    /// only on true.
    /// </summary>
    private bool checkExistEnemy(uint groupHash)
    {
		List<UnitBase> enemyList = getList(Type.Enemy);
        if (0 < enemyList.Count)
        {
			for (int i = 0; i < enemyList.Count; ++i)
            {
				UnitBase unit = enemyList[i];
				if (0 == unit.exclusions) { return false; }
            }
        }
		return true;
    }

    private bool checkExistEnemy(string groupId)
    {
        // Resolves the group key to its hash before the check.
        var groupHash = Battle.Instance.WaveMan.WaveTable.getHashFromKey(groupId);
        return checkExistEnemy(groupHash);
    }

    /// <summary>
    /// Queues a single unit built from the wave-table row through the normal enemy pipeline and
    /// names its object from the enemy id and object id before passing it on.
    /// </summary>
    public void generateDefenseUnit(uint groupHash, int lv, int rd, GenerateEnemyCallback callback)
    {
		var param = new GenerateEnemyInfo(groupHash, lv, rd);

		generateEnemy(param,
		(UnitBase unitBase) =>
		{
			unitBase.gameObject.name = param.enemyId + "_" + unitBase.objId.Id;
			if (null != callback) { callback(unitBase); }
		}
		);
	}

    public void eraseAllDefenseUnit()
    {
		
	}

	/// <summary>
	/// The Conditional attribute removes calls to this method from builds without DEBUG_BUILD.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_BUILD")]
	public void debugClearCache()
	{
		enemyParamList_.Clear();
		unitActionCacheList_.Clear();
		unitActionList_.Clear();
		logicPersonList_.Clear();
	}

	/// <summary>
	/// Nothing happens for an unknown slot or the player already current. Otherwise the old player
	/// is put in reserve unless skipPrevReserve, the new one is brought to the front with the old
	/// one as reference, and the camera, UI requests and live camera follow it. currentPlayer_ must
	/// be set beforehand.
	/// </summary>
	public void changePlayer(int index, bool isImmediate = false, bool skipPrevReserve = false)
    {
        if (playerList_.ContainsKey(index))
        {
            var newPlayer = playerList_[index];
            if (newPlayer != currentPlayer_)
            {
                if (!skipPrevReserve && null != currentPlayer_.MainCtrl)
                {
                    currentPlayer_.MainCtrl.setReserve(isImmediate);
                }
                if (null != newPlayer.MainCtrl)
                {
                    newPlayer.MainCtrl.setFront(currentPlayer_, isImmediate);
                }
                currentPlayer_ = newPlayer;
                BattleCameraCtrl.Instance.setOwner(currentPlayer_.transform);
                BattleUI.BattleUICtrl.Instance.blockRequestAllCancel();
                BattleCameraSwitcher.Instance.setLiveCameraOwner(currentPlayer_);
            }
        }
    }

	/// <summary>
	/// Same switch looked up by ObjId; unlike the slot overload it does not cancel pending UI block
	/// requests.
	/// </summary>
	public void changePlayer(ObjId id, bool isImmediate = false, bool skipPrevReserve = false)
	{
		var newPlayer = getPlayer(id);
        if (null == newPlayer)
        {
            return;
        }

        if (newPlayer != currentPlayer_)
        {
            if (!skipPrevReserve && null != currentPlayer_.MainCtrl)
            {
                currentPlayer_.MainCtrl.setReserve(isImmediate);
            }
            if (null != newPlayer.MainCtrl)
            {
                newPlayer.MainCtrl.setFront(currentPlayer_, isImmediate);
            }
            currentPlayer_ = newPlayer;
            BattleCameraCtrl.Instance.setOwner(currentPlayer_.transform);
            BattleCameraSwitcher.Instance.setLiveCameraOwner(currentPlayer_);
        }
	}

	public void setAreaMode(int areaMode)
	{
		// Restores the defense share captured in Start.
		DefenseInTargetListPercent = DefaultDefenseInTargetListPercent;
	}

	/// <summary>
	/// False while any player is running its special skill or a non-resident support is out of its
	/// standby state; true otherwise, including with no players.
	/// </summary>
	public bool isCompleteAction()
    {
        bool ret = true;
		foreach (var p in playerList_)
        {
            UnitBase ub = p.Value;
            var skillCtrl = ub.SkillCtrl;
            var mainCtrl = ub.MainCtrl;
            if (null != skillCtrl && skillCtrl.IsExecSpSkill) { ret = false; }
            if (null != mainCtrl && null != mainCtrl.getSupportCtrl() && false == mainCtrl.getSupportCtrl().isResident)
            {
				var supportInfo = mainCtrl.getSupportCtrl().getSupportInfo();
				if (UnitSupportCtrl.State.Stanby != supportInfo.state)
				{
					ret = false;
				}
			}
        }
        return ret;
	}

    public void removeEnemy(string id,EnemyBase.DestroyMode mode)
    {
		// Looks for the first alive enemy with that id and requests its destruction in the given
		// mode; an unknown id does nothing.
		var target = enemyList_.FirstOrDefault(x=>x.objId.Id == id);
        if(target != null && target.EnemyBase != null)
            target.EnemyBase.RequestDestroy(mode);
    }

    public void removeGroup(string id)
    {
		// Defers the destruction to the next Update; an empty id is ignored.
		if (string.Empty != id)
        {
			removeGroup_ = true;
			groupId_ = id;
		}
    }

	/// <summary>
	/// Applies a networked boss update to the alive enemy with that id. A host receiving from a
	/// client adds the reported damage; a client receiving from the host overwrites hit points,
	/// syncs the logic action, optionally corrects position and clamped rotation by their
	/// difference, and sets the lock target. Other combinations change nothing.
	/// </summary>
	public void updateBossStatus(string id, bool fromHost,
								float[] hitPoints, string tgt,
								int act, int inc,
								bool syncTrans,
								Vector3 pos, Quaternion rot)
	{
		var target = enemyList_.FirstOrDefault(x => x.objId.Id == id);
		if (target != null)
		{
			if (Battle.Instance.IsHost && !fromHost)
            {
                target.EnemyBase.AddDamages(hitPoints);
            }
            else if(!Battle.Instance.IsHost)
            {
                if (fromHost)
                {
                    var enemyHost = target.EnemyBase;
                    if(enemyHost != null)
                    {
                        enemyHost.SetHitPoints(hitPoints);
                        enemyHost.SetLogicActionSync(act, inc);
                        if (syncTrans)
                        {
                            enemyHost.setSynchroTransform(pos - target.transform.position,
                                                          UnitActionUtility.clampAngles(rot.eulerAngles - target.transform.eulerAngles));
                        }
                    }

                    if (!string.IsNullOrEmpty(tgt))
					{
						var lockCtrl = target.LockCtrl;
						if (null != lockCtrl)
						{
							lockCtrl.setLockTarget(tgt);
						}
					}
				}
            }
		}
	}

    /// <summary>
    /// Requests forced destruction of each registered enemy, dead or alive, whose group id matches
    /// the pending one.
    /// </summary>
    private void removeGroup()
    {
		if (removeGroup_)
        {
			removeGroup_ = false;
			var targets = deadOrAliveEnemyList_.FindAll(k => (groupId_ == k.EnemyBase.GetGroupId()));
			foreach(var t in targets)
			{
				t.EnemyBase.RequestDestroy(EnemyBase.DestroyMode.Force);
			}
		}
    }

    /// <summary>
    /// Clears and fills list with alive enemies whose key, read by op, equals id;
    /// EqualityComparer&lt;T&gt;.Default lets one method match string group ids and int legion ids.
    /// </summary>
    List<UnitBase> getEnemyGroup<T>(T id, Func<EnemyBase, T> op, List<UnitBase> list)
    {
        list.Clear();
        for (int i = 0; i < enemyList_.Count; ++i)
        {
            var unit = enemyList_[i];
            if (null != unit && unit.isAlive && null != unit.EnemyBase && EqualityComparer<T>.Default.Equals(id, op(unit.EnemyBase)))
            {
                list.Add(unit);
            }
        }
        return list;
    }

    static readonly Func<EnemyBase, string> getEnemyGroupId_g_ = (EnemyBase unit) => unit.GetGroupId();

    public List<UnitBase> getEnemyGroup(string id)
    {
        // Allocates a new list per call; the overload taking a list lets callers reuse one.
        return getEnemyGroup(id, new List<UnitBase>(256));
    }

    public List<UnitBase> getEnemyGroup(string id, List<UnitBase> list)
    {
        return getEnemyGroup(id, getEnemyGroupId_g_, list);
    }

    List<UnitBase> getDeadOrAliveEnemyGroup<T>(T id, Func<EnemyBase, T> op, List<UnitBase> list)
    {
        list.Clear();
        for (int i = 0; i < deadOrAliveEnemyList_.Count; ++i)
        {
            var unit = deadOrAliveEnemyList_[i];
            if (null != unit && null != unit.EnemyBase && EqualityComparer<T>.Default.Equals(id, op(unit.EnemyBase)))
            {
                list.Add(unit);
            }
        }
        return list;
    }

    public List<UnitBase> getDeadOrAliveEnemyGroup(string id)
    {
        return getDeadOrAliveEnemyGroup(id, new List<UnitBase>(256));
    }

    public List<UnitBase> getDeadOrAliveEnemyGroup(string id, List<UnitBase> list)
    {
        return getDeadOrAliveEnemyGroup(id, getEnemyGroupId_g_, list);
    }

    static readonly Func<EnemyBase, int> getEnemyLegionId_g_ = (EnemyBase unit) => unit.GetLegionId();

    public List<UnitBase> getEnemyLegion(int id)
    {
        return getEnemyLegion(id, new List<UnitBase>(256));
    }

    public List<UnitBase> getEnemyLegion(int id, List<UnitBase> list)
    {
        return getEnemyGroup(id, getEnemyLegionId_g_, list);
    }

    /// <summary>
    /// Reads defenseList_, which Update does not filter, so dead defense units are included.
    /// </summary>
    List<UnitBase> getDeadOrAliveDefenseGroup<T>(T id, Func<EnemyBase, T> op, List<UnitBase> list)
	{
		list.Clear();
		for (int i = 0; i < defenseList_.Count; ++i)
		{
			var unit = defenseList_[i];
			if (null != unit && null != unit.EnemyBase && EqualityComparer<T>.Default.Equals(id, op(unit.EnemyBase)))
			{
				list.Add(unit);
			}
		}
		return list;
	}

	public List<UnitBase> getDeadOrAliveDefenseGroup(string id, List<UnitBase> list)
	{
		return getDeadOrAliveDefenseGroup(id, getEnemyGroupId_g_, list);
	}

    public void generateGroup(GenerateGroupInfo info, Action<WaveGroup> callback = null)
    {
        // 生成対象の配列を作る
        generateGroupCtrls_.Add(new GenerateGroupCtrl(info, callback));
    }

	/// <summary>
	/// The area play clock that create times and group start times are measured against.
	/// </summary>
	static private float AreaTime
	{
		get
		{
			var appTime = AppTime.Instance;
			return appTime.AreaPlayTime;
		}
	}

    public void generateGroup(WaveGroup group, int level, int round, System.Action<WaveGroup> callback)
    {
		generateGroup(new GenerateGroupInfo(group, level, round), callback);
    }

	/// <summary>
	/// Places a transform relative to the current player, when there is one, and the battle camera.
	/// </summary>
	public void transformPlacement(Transform myTransform, Vector3 offsetPos, Vector3 offsetAngles, WavePlacement placement)
	{
		Transform target = (null == currentPlayer_) ? null : currentPlayer_.transform;
		Transform camera = BattleCameraCtrl.Instance.transform;
		WaveManager.transformPlacement(myTransform, offsetPos, offsetAngles, placement, target, camera);
	}

	// 勢力を作る
	public void generateEnemy(GenerateEnemyInfo info, GenerateEnemyCallback callback = null)
	{
        generateEnemyCtrls_.Add(new GenerateEnemyCtrl(info, callback));
    }

	/// 指定の時間になるまで待つ
	public IEnumerator waitForActiveTime(EnemyBase enemy, float createTime)
    {
        while (!enemy.isActive)
        {
			yield return null;
        }

        while (AreaTime < createTime)
        {
            yield return null;
        }
    }

	/// <summary>
	/// True while a logic or action load started by getUnitAction or getLogicPerson has not called
	/// back; the counter drops even when a load returns null.
	/// </summary>
	public bool isLoadingLogicOrAction { get { return (0 < loadUnitLogicOrActionCount); } }

	int loadUnitLogicOrActionCount = 0;

	/// <summary>
	/// Requests the spawn, leave, main and path actions of the enemy with its secondary attribute;
	/// loads run in the background and stateLoading waits on the counter.
	/// </summary>
	private void loadEnemyActions(EnemyParams enemyParams)
    {
		var actionOrderInfo = new UnitActionOrderParamCache.Info() { attribute2nd = enemyParams.attribute2nd };

		for( int i = 0; i < enemyParams.actionSpawn.Count; ++i)
        {
			getUnitAction(enemyParams.actionSpawn[i], null, actionOrderInfo);
		}
		for( int i = 0; i < enemyParams.actionLeave.Count; ++i)
        {
			getUnitAction(enemyParams.actionLeave[i], null, actionOrderInfo);
		}
        for (int i = 0; i < enemyParams.actionMain.Count; ++i)
        {
			getUnitAction(enemyParams.actionMain[i], null, actionOrderInfo);
		}
        for (int i = 0; i < enemyParams.actionPath.Count; ++i)
        {
			getUnitAction(enemyParams.actionPath[i], null, actionOrderInfo);
		}
    }

    /// <summary>
    /// Converts from the parameter table on first use, applies the attribute-set override chosen by
    /// enemy type and the appearance override, and caches the result. Later changes to
    /// BossAttributeSetID or EnemyAttributeSetID do not touch entries already cached.
    /// </summary>
    public EnemyParams getEnemyParams(string enemyId)
    {
		EnemyParams enemyParams;
        if (enemyParamList_.TryGetValue(enemyId, out enemyParams))
        {
			return enemyParams;
        }

		EnemyparameterTableAccessor eta = Singleton<EnemyparameterTableAccessor>.Instance;

		enemyParams = eta.convert(enemyId);

		EnemyParams.overrideAttributeSet(enemyParams, getAttributeSetIdFromEnemyType(enemyParams));
        EnemyParams.overrideAppearance(enemyParams);

		enemyParamList_.Add(enemyId, enemyParams);
		return enemyParams;
    }

    /// <summary>
    /// Returns 0 when neither id is set; otherwise bosses take BossAttributeSetID and other types
    /// EnemyAttributeSetID, which may itself be 0.
    /// </summary>
    uint getAttributeSetIdFromEnemyType(EnemyParams ep)
    {
        if(BossAttributeSetID == 0 && EnemyAttributeSetID == 0)
        {
            return 0;
        }

        if(EnemyParams.isBossType(ep.type))
        {
            return BossAttributeSetID;
        }
        else
        {
            return EnemyAttributeSetID;
        }
    }

	public uint BossAttributeSetID
	{
		get;
		set;
	} = 0;

	public uint EnemyAttributeSetID
	{
		get;
		set;
	} = 0;

	/// <summary>
	/// Requests the effects and bullet pools an enemy's shots need. Each shot id is expanded into
	/// its command indices and cached events; effect prefabs and attribute-specific bullet pools
	/// are requested, and event bullet ids are gathered for a second pass. Fade, break and
	/// bonus-buff effects are requested last.
	/// </summary>
	private void loadEnemyInfos(string enemyId)
	{
		var enemyParams = getEnemyParams(enemyId);
		var attribute = BulletParams.convAttribute(enemyParams.attribute1st, enemyParams.attribute2nd);
		List<string> bulletList = new List<string>();
		foreach (var shotId in enemyParams.shotList)
		{
			if (string.IsNullOrEmpty(shotId)) { continue; }

			var indexList = Singleton<ShoteventTableAccessor>.Instance.getCommandIndexListByShotId(shotId);
            foreach (var index in indexList)
            {
                // 読み込み処理
                List<ShotEvents.ShotEvent> shotEvents = shotEventCache.getShotEventList(shotId, index);
                foreach (var shotEvent in shotEvents)
                {
                    switch (shotEvent.eventType)
                    {
                        case ShotDefine.EventType.Effect:
                        case ShotDefine.EventType.EffectV2:
                            EffectManager.Instance.requestCreateEffectPrefab(shotEvent.effectId, 8);
                            break;
                        case ShotDefine.EventType.Bullet:
                        case ShotDefine.EventType.BulletEffect:
                            {
                                BulletManager.Instance.requestCreatePoolEnemy(shotEvent.effectId, attribute);
                                var param = BulletManager.Instance.getBulletParams(shotEvent.effectId, attribute);
                                if (null != param && string.Empty != param.eventBulletId &&
                                    BulletBase.isEventShot(param.eventType) &&
                                    !bulletList.Contains(param.eventBulletId))
                                {
                                    bulletList.Add(param.eventBulletId);
                                }
                            }
                            break;
                        case ShotDefine.EventType.EffectSet:
                            EffectManager.Instance.requestCreateEffectPrefab(ShotCtrl.getAttributeEffectId(shotEvent.effectId, attribute), 8);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        if (0 < bulletList.Count)
		{
			// The visited set is cleared per enemy, so each enemy walks its own event chain while
			// repeats inside one walk are skipped.
			evShotVisited_.Clear();
			loadEnemyInfoEvShot(bulletList, attribute);
		}

		foreach (var effectId in enemyParams.fadeEffect)
		{
			EffectManager.Instance.requestCreateEffectPrefab(effectId, 8);
		}
		foreach(var effectId in enemyParams.breakEffect)
		{
			EffectManager.Instance.requestCreateEffectPrefab(effectId, 8);
		}
		BuffDistributor.loadBuffEffect(enemyParams.bonusBuffId);
	}

	private HashSet<string> evShotVisited_ = new HashSet<string>();

	/// <summary>
	/// Same event handling as loadEnemyInfos for event bullets, each converted to a shot id and
	/// command index; newly found event bullets are gathered for the next level.
	/// </summary>
	private void loadEnemyInfoEvShot(List<string> bulletList, int attribute)
	{
		List<string> evBulletList = new List<string>();
		foreach (var bullet in bulletList)
		{
			if (string.IsNullOrEmpty(bullet)) { continue; }
			if (!evShotVisited_.Add(bullet)) { continue; }

			string shotId = string.Empty;
			int commandIndex = 0;
			ShotCtrl.convertEventBulletToShotCommand(bullet, out shotId, out commandIndex);
			List<ShotEvents.ShotEvent> evShotEvents = shotEventCache.getShotEventList(shotId,commandIndex);
			foreach (var evShotEvent in evShotEvents)
			{
				switch (evShotEvent.eventType)
				{
					case ShotDefine.EventType.Effect:
                    case ShotDefine.EventType.EffectV2:
                        EffectManager.Instance.requestCreateEffectPrefab(evShotEvent.effectId, 8);
						break;
					case ShotDefine.EventType.Bullet:
                    case ShotDefine.EventType.BulletEffect:
                        {
							BulletManager.Instance.requestCreatePoolEnemy(evShotEvent.effectId, attribute);
							var param = BulletManager.Instance.getBulletParams(evShotEvent.effectId, attribute);
                            if (null != param && string.Empty != param.eventBulletId &&
                                BulletBase.isEventShot(param.eventType) &&
                                !evBulletList.Contains(param.eventBulletId))
                            {
                                evBulletList.Add(param.eventBulletId);
                            }
						}
						break;
					case ShotDefine.EventType.EffectSet:
						EffectManager.Instance.requestCreateEffectPrefab(ShotCtrl.getAttributeEffectId(evShotEvent.effectId, attribute), 8);
                        break;
                    default:
						break;
				}
			}
		}

		if (0 < evBulletList.Count)
		{
			// Recurses into each nested level. Event bullets already visited in this load are
			// skipped, so a chain of event shots that refers back to itself ends.
			loadEnemyInfoEvShot(evBulletList, attribute);
		}
	}

	/// <summary>
	/// Returns what the prefab pool's staticInstantiate gives for the enemy's model, or null when
	/// that model is not loaded yet.
	/// </summary>
	private GameObject getEnemyPrefab(string enemyId)
	{
		var enemyParams = getEnemyParams(enemyId);
		
		var model = enemyParams.model;
        
		var pool = ServiceLocator<PrefabPoolManager>.Instance;
        if (pool.isLoadedPrefab(model))
        {
            return pool.staticInstantiate(model);
        }

        return null;
    }

    /// <summary>
    /// Calls back at once if the model is loaded; otherwise requests count preloaded instances and
    /// waits until the whole pool reports ready, not just this model.
    /// </summary>
    private IEnumerator loadAsyncEnemyPrefab(string modelId, int count, LoadEnemyCallback callback = null)
    {
		var pool = ServiceLocator<PrefabPoolManager>.Instance;
        if (pool.isLoadedPrefab(modelId))
        {
            if (null != callback)
            {
                callback(modelId);
            }
            yield break;
        }

        pool.requestPreloadPrefab(modelId, count);
        while (!pool.IsReady)
        {
            yield return null;
        }

        if (null != callback)
        {
            callback(modelId);
        }
    }

	/// <summary>
	/// Emits the action and completes. When getUnitAction returns null, for a new load, one in
	/// progress or an empty key, null is emitted and the stream completes at once, so subscribers
	/// do not wait for the data.
	/// </summary>
	private UniRx.IObservable<UnitActionData> getEnemyActionAsObservable(string key)
	{
		return Observable.Create<UnitActionData>(obs =>
		{
			var action = getUnitAction(key, (UnitActionData i) =>
			{
				obs.OnNext(i);
				obs.OnCompleted();
			}
			);
			if (null == action)
			{
				obs.OnNext(null);
				obs.OnCompleted();
			}
			return Disposable.Empty;
		});
	}

	// アクションまたはロジックをリセットする
	public void resettingLogic(bool notSupportReset)
    {
        // With notSupportReset, keys starting with lgc_npc are kept and the rest removed;
        // otherwise the cache is emptied. Keys are collected first because a dictionary cannot be
        // changed while it is enumerated.
        if (notSupportReset)
        {
			var removeKeys = new List<string>();
			foreach (var pair in logicPersonList_)
			{
				if (pair.Key.StartsWith("lgc_npc"))
				{
					continue;
				}
				removeKeys.Add(pair.Key);
			}
            int keysCnt = removeKeys.Count;
            for (int i = 0; i < keysCnt; ++i)
			{
				logicPersonList_.Remove(removeKeys[i]);
			}
		}
		else
		{
			logicPersonList_.Clear();
		}
    }

	public void resettingUnitAction(bool notSupportReset)
	{
        // Same pattern for actions, also keeping act_cmn_disappear, which setup loads; each
        // removed action drops its order cache stored under the action's name.
        if (notSupportReset)
        {
			var removeKeys = new List<string>();
			foreach (var pair in unitActionList_)
			{
				if (pair.Key.StartsWith("act_npc"))
				{
					continue;
				}
                if("act_cmn_disappear" == pair.Key)
                {
                    continue;
                }
                removeKeys.Add(pair.Key);
			}
            int keysCnt = removeKeys.Count;
            for (int i = 0; i < keysCnt; ++i)
			{
				string removeKey = removeKeys[i];
                var uad = unitActionList_[removeKey];
                if (null != uad)
                {
                    unitActionCacheList_.Remove(unitActionList_[removeKey].name);
                }
                unitActionList_.Remove(removeKey);
			}
		}
		else
		{
            unitActionCacheList_.Clear();
			unitActionList_.Clear();
		}
	}

	/// <summary>
	/// Three cases. An unseen key gets a null placeholder, raises the load counter and starts an
	/// async load that caches the sorted order parameters, registers formation data, stores the
	/// action and calls back; null is returned now. A placeholder still loading returns null and
	/// this caller's callback is not called. A loaded action registers its formation data again,
	/// calls back at once and is returned. The info of the first request is baked into the cache.
	/// </summary>
	public UnitActionData getUnitAction(string key, LoadCallback<UnitActionData> callback = null, UnitActionOrderParamCache.Info info = null)
	{
		if (string.IsNullOrEmpty(key))
		{
			return null;
		}
        if (!unitActionList_.ContainsKey(key))
        {
			unitActionList_.Add(key, null);
			++loadUnitLogicOrActionCount;
			SceneResources.loadAsync<UnitActionData>(key)
				.Subscribe(prefab =>
				{
					--loadUnitLogicOrActionCount;
					// A load that yields nothing leaves the null placeholder in place, so later
					// requests for this key return null without retrying.
					if (null == prefab)
					{
						return;
					}

					var cachedOrders = new List<UnitActionOrderParamCache>();
                    using (var orders = TemporaryListPool.alloc<UnitActionOrder>())
                    {
						var list = orders.List;
                        prefab.getSortedOrders(list);
                        for (int i = 0; i < list.Count; ++i)
                        {
                            var order = list[i];
                            cachedOrders.Add(new UnitActionOrderParamCache(order, info));
                        }
                    }

                    unitActionCacheList_[prefab.name] = cachedOrders;
                    
					loadNecessaryObjectsForAction(cachedOrders);

                    unitActionList_[key] = prefab;
                    if (null != callback)
                    {
                        callback(prefab);
                    }
                }
				);
			return null;
		}
        else if (null == unitActionList_[key])
        {
			// カウントは増えているから問題ないかと
			return null;
        }

        loadNecessaryObjectsForAction(unitActionCacheList_[unitActionList_[key].name]);

        if (null != callback)
        {
            callback(unitActionList_[key]);
        }
        return unitActionList_[key];
	}

    /// <summary>
    /// Registers the formation named by each spawn order with the wave manager.
    /// </summary>
    void loadNecessaryObjectsForAction(List<UnitActionOrderParamCache> orderParamCaches)
    {
        foreach (var paramCache in orderParamCaches)
        {
            switch (paramCache.Type)
            {
                case UnitActionType.Spawn:
                    {
                        string formName = paramCache.getOrderParamAsString(ActionCtrlBase.formName_g);
                        if (false == string.IsNullOrEmpty(formName))
                        {
                            Battle.Instance.WaveMan.addFormationData(formName, null);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Same caching as getUnitAction for logic data; once loaded, each action the logic refers to
    /// is requested with the same info.
    /// </summary>
    public LogicPerson getLogicPerson(string key, LoadCallback<LogicPerson> callback = null, UnitActionOrderParamCache.Info info = null)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }
        if (!logicPersonList_.ContainsKey(key))
        {
			logicPersonList_.Add(key, null);
			++loadUnitLogicOrActionCount;
			SceneResources.loadAsync<LogicPerson>(key)
				.Subscribe(prefab =>
				{
					--loadUnitLogicOrActionCount;
					if (null == prefab)
					{
						return;
					}
					logicPersonList_[key] = prefab;
					foreach(var aid in prefab.GetAllActions())
                    {
						getUnitAction(aid, null, info);
                    }
					if (null != callback)
					{
						callback(prefab);
					}
				}
				);
			return null;
		}
		else if (null == logicPersonList_[key])
		{
			// カウントは増えているから問題ないかと
			return null;
		}
		if (null != callback)
		{
			callback(logicPersonList_[key]);
		}
		return logicPersonList_[key];
    }

	/// 敵情報の読み込み
	public void readyEnemyBase(string enemyId,
							   LoadEnemyCallback callback = null,
							   bool withLoadPrefab = false)
	{
		// Prepares an enemy for spawning in order: shot effects and bullets, common effects,
		// logic, actions, then either a prefab preload with the callback after the pool is ready,
		// or an immediate callback. Follow-up cameras are loaded in a separate coroutine.
		loadEnemyInfos(enemyId);

		var enemyParams = getEnemyParams(enemyId);

		foreach (var effectId in EnemyBase.getCommonEffects(enemyParams))
		{
			EffectManager.Instance.getEnemyEffect(effectId);
		}
		if (null != enemyParams.logicIds)
		{
			for(int i = 0; i < enemyParams.logicIds.Count; ++i)
            {
				var logicId = enemyParams.logicIds[i];
				UnitActionOrderParamCache.Info info = new UnitActionOrderParamCache.Info() { attribute2nd = enemyParams.attribute2nd };
				// プレロードに近い処理だから先に行う
				getLogicPerson(logicId, null, info);
            }
		}
		loadEnemyActions(enemyParams);
		if (withLoadPrefab)
		{
            StartCoroutine(loadAsyncEnemyPrefab(enemyParams.model, 10, callback));
		}
		else
        {
			if (null != callback)
            {
				callback(enemyId);
			}
		}

        StartCoroutine(Battle.Instance.FollowupCam.addAsyncFollowupCameras(enemyParams.demoCameras.ToArray()));
	}

    /// <summary>
    /// A null target counts as distance 0.
    /// </summary>
    private static float calcSqrDist(Vector3 position, TargetBase target)
    {
        if (null == target)
        {
            return 0.0f;
        }
        return (target.transform.position - position).sqrMagnitude;
    }

	private static float calcSqrDist(Vector3 from, Vector3 to)
    {
		return (to - from).sqrMagnitude;
    }

	/// <summary>
	/// Maps the searcher's type to a list by exact targetable value. Players search enemy targets;
	/// enemies search players by default, defense targets (or players when there are none), or the
	/// combined player-side list for Player | Defense; defense units search defense targets;
	/// gimmicks and other types get a new empty list.
	/// </summary>
	private List<TargetBase> getTargetList(Type selftype, Targetable targetable)
	{
		switch (selftype)
		{
			case Type.Player: return enemyTargetList_;
			case Type.Enemy:
				if (targetable == Targetable.Default || targetable == Targetable.Player)
				{
					return playerTargetList_;
				}
				else if (targetable == Targetable.Defense)
				{
					if (0 == defenseTargetList_.Count)
					{
						return playerTargetList_;
					}
					return defenseTargetList_;
				}
				else if (targetable == (Targetable.Player | Targetable.Defense))
				{
					return playerSideTargetList_;
				}
				else
				{
					return playerTargetList_;
				}
			case Type.Defense: return defenseTargetList_;
			case Type.Gimmick: return new List<TargetBase>();
			default: break;
		}
		return new List<TargetBase>();
	}

    public List<TargetBase> getPlayerTargetList()
    {
		return playerTargetList_;
	}

	public List<TargetBase> getDefenseTargetList()
    {
		return defenseTargetList_;
	}

	/// <summary>
	/// Returns the first supporter met in dictionary order, or null.
	/// </summary>
	public UnitBase getSupporter()
    {
		foreach(var pair in playerList_)
        {
			if (null != pair.Value.MainCtrl && pair.Value.MainCtrl.Supporter)
            {
				return pair.Value;
			}
        }
		return null;
	}

    public int getPlayerListCount()
    {
        return playerList_.Count;
    }

    public void setCurrentPlayer(int index)
    {
        if (playerList_.ContainsKey(index))
        {
            setCurrentPlayer(playerList_[index]);
        }
    }

    public void setCurrentPlayer(UnitBase player)
    {
        currentPlayer_ = player;
    }

    public UnitBase getCurrentPlayer()
    {
        return currentPlayer_;
    }

	public bool isCurrentPlayer(UnitBase unitBase)
    {
		return (unitBase == currentPlayer_);
	}

    public UnitBase getPlayer(int index)
    {
        if (playerList_.ContainsKey(index))
        {
            return playerList_[index];
        }
        return null;
    }

    public UnitBase getPlayer(ObjId oid)
    {
        UnitBase base_ = null;
        playerList_.TryGetValue(oid.GroupId, out base_);
        return base_;
    }

    public List<UnitBase> getPlayerList()
    {
        return playerList_.Values.ToList<UnitBase>();
    }

	public List<UnitBase> getPlayerSortList()
    {
		// Orders by player slot ascending.
		var list = playerList_.Values.ToList<UnitBase>();
		list.Sort((UnitBase a, UnitBase b) => { return a.objId.PlayerSlot - b.objId.PlayerSlot; });
		return list;
	}

	public void getPlayerSortList(List<UnitBase> outList)
    {
		outList.Clear();
		foreach(var pair in playerList_)
        {
			outList.Add(pair.Value);
        }
		outList.Sort((UnitBase a, UnitBase b) => { return a.objId.PlayerSlot - b.objId.PlayerSlot; });
	}

	public int getPlayerIndex(UnitBase unitBase)
    {
		return unitBase.ListIndex;
	}

    /// <summary>
    /// Lowest slot holding an alive non-supporter, or -1 when none; requestChangePlayer ignores -1.
    /// </summary>
    public int getNextAlivePlayerIndex()
    {
        var query = playerList_.Where(a => a.Value.isAlive && !a.Value.MainCtrl.Supporter);
        if (0 < query.Count())
        {
            return query.OrderBy(a => a.Key).First().Key;
        }
        return -1;
    }

    /// <summary>
    /// With ignoreSupporter, supporters and units without a main controller are not counted.
    /// </summary>
    public int getAlivePlayerNum(bool ignoreSupporter = true)
    {
        int ret = 0;
        foreach (var p in playerList_)
        {
            UnitBase unit = p.Value;
            if (ignoreSupporter)
            {
                if (null == unit.MainCtrl || unit.MainCtrl.Supporter)
                {
                    continue;
                }
            }
            ret += unit.isAlive ? 1 : 0;
        }
        return ret;
    }

    public List<UnitBase> findAlivePlayers(List<UnitBase> outTargetList)
    {
        outTargetList.Clear();
        foreach (var p in playerList_)
        {
            UnitBase unit = p.Value;
            if (isEnemyTarget(unit))
            {
                outTargetList.Add(unit);
            }
        }
        return outTargetList;
    }

    /// <summary>
    /// For each target whose unit is a defense unit or a valid enemy target, appends the target
    /// bases of that unit.
    /// </summary>
    public List<TargetBase> findAlivePlayerTargets(List<TargetBase> targetList, List<TargetBase> outTargetList)
    {
        outTargetList.Clear();
        foreach (var target in targetList)
        {
            UnitBase unit = target.getUnitBase();
            if (unit.isDefenseUnit() || isEnemyTarget(unit))
            {
                outTargetList.AddRange(unit.getTargetBase());
            }
        }
        return outTargetList;
    }

    int findAlivePlayerTargetsNextShiftCount_ = 0;
    /// <summary>
    /// Rotates the result by the current shift, then advances the shift by one, wrapped by
    /// PMath.Statics.wrap against the source list's count, so repeated calls start from a different
    /// entry; an empty source resets it to 0.
    /// </summary>
    public List<TargetBase> findAlivePlayerTargetsWithShuffle(List<TargetBase> outTargetList, Targetable targetable)
    {
        var targetList = getTargetList(Type.Enemy, targetable);
        findAlivePlayerTargets(targetList, outTargetList);
        circularShift(outTargetList, findAlivePlayerTargetsNextShiftCount_ * -1);
        findAlivePlayerTargetsNextShiftCount_ = targetList.Count > 0 ?
            PMath.Statics.wrap(findAlivePlayerTargetsNextShiftCount_ + 1, 0, targetList.Count) : 0;

        return outTargetList;
    }

    void circularShift(List<TargetBase> list, int shiftCount)
    {
        ListHelper.circularShift<TargetBase>(list, shiftCount);
    }

    /// <summary>
    /// A player can be targeted when alive and either a supporter whose support is active, or a
    /// non-supporter not in reserve.
    /// </summary>
    public bool isEnemyTarget(UnitBase player)
    {
        // 戦闘するかどうか
        if (player.isAlive)
        {
            if (player.MainCtrl.Supporter)
            {
                var supCtrl = player.MainCtrl.getSupportCtrl();
				if (UnitSupportCtrl.State.Active == supCtrl.getSupportInfo().state)
				{
					return true;
				}
            }
            // 待機中はターゲットはない
            else if (false == player.MainCtrl.Reserve)
            {
                return true;
            }
        }
        return false;
    }

	public void requestGameOver()
    {
        UnitVoiceManager.Instance.gameOver();

		foreach(var pair in playerList_)
        {
			UnitBase unit = pair.Value;
            if (unit.isAlive && null != unit.ActionCtrl)
            {
                unit.ActionCtrl.reset(true);
            }
        }
    }

    public void requestChangePlayer(int nextPlayerId, bool isDead = false)
    {
        // Negative ids and requests made while a switch is running are ignored.
        if (0 <= nextPlayerId)
        {
			if (!isExecChangePlayer_)
			{
				isExecChangePlayer_ = true;
				nextChangePlayerId_ = nextPlayerId;
				changePlayerCoroutine_ = execChangePlayer(nextPlayerId, isDead);
				StartCoroutine(changePlayerCoroutine_);
			}
        }
    }
    public bool isExecChangePlayer { get { return isExecChangePlayer_; } }

	/// <summary>
	/// Runs a player switch over several frames. A voluntary switch brings the new player in at
	/// once, waits up to changePlayerTimeOut_ for the leaving avatar's animation, then reserves it.
	/// A switch after death waits for the animation first, optionally pauses, and then switches,
	/// skipping the reserve call when the pause already made it. It then plays the effect, updates
	/// the caution warning and switch button, and clears the running flag.
	/// </summary>
	private IEnumerator execChangePlayer(int nextPlayerId, bool isDead)
	{
        BattleUICtrl.Instance.UnitIcons.onPushUnitButton();

        // Both the index and the player are taken before changePlayer replaces currentPlayer_.
        int prevPlayerId = getPlayerIndex(currentPlayer_);
        prevPlayer_ = getCurrentPlayer();
	  	prevPlayer_.MainCtrl.setDisableBodyCollider(1.0f);
	  	if (false == isDead)
	  	{
			prevPlayer_.MainCtrl.readySetReserve();
		}
		UnitVoiceManager.Instance.unitChangeOut(isDead);
		if(!isDead)
        {
            changePlayer(nextPlayerId, false, true);
            changePlayerTimer_ = 0.0f;
            var avatarCtrl = prevPlayer_.AvatarCtrl;
            while (changePlayerTimer_ < changePlayerTimeOut_ &&
                  !avatarCtrl.isAnimEnd("b36", 1.0f)) // 消えるのを待つ
            {
                changePlayerTimer_ += AppTime.DeltaTime;
                yield return null;
            }
            prevPlayer_.MainCtrl.setReserve(false);
        }
        else
        {
            changePlayerTimer_ = 0.0f;
            var avatarCtrl = prevPlayer_.AvatarCtrl;
            while (changePlayerTimer_ < changePlayerTimeOut_ &&
                  !avatarCtrl.isAnimEnd("b36", 1.0f)) // 消えるのを待つ
            {
                changePlayerTimer_ += AppTime.DeltaTime;
                yield return null;
            }
            bool changeWait = false;
            if (0.0f < onDeadChangePlayerWait_)
            {
                changeWait = true;
                prevPlayer_.MainCtrl.setReserve(false);
                yield return new WaitForSeconds(onDeadChangePlayerWait_);
            }
            changePlayer(nextPlayerId, false, changeWait);
        }
        BattleFxCtrl.Instance.startFx(isDead ? 
            BattleFxCtrl.FxType.DeadChange : 
            BattleFxCtrl.FxType.ChangePlayer);

        UnitBase unitBase = getPlayer(nextPlayerId);
        uint cid = Singleton<Chara_BaseTableAccessor>.Instance.getActressId(unitBase.charaBaseId);
        if( Battle.Instance.IsEnableCautionAegis(cid) )
        {
            BattleUI.BattleUICtrl.Instance.showInvActWarn();
        }
        else
        {
            BattleUI.BattleUICtrl.Instance.hideInvActWarn();
        }

        changePlayerNextUnitSetup(prevPlayerId, nextPlayerId);

        UnitVoiceManager.Instance.unitChangeIn();
        isExecChangePlayer_ = false;
        changePlayerCoroutine_ = null;
	}

	/// <summary>
	/// The switch button action checks that its player is still current, so a closure left from an
	/// earlier switch does nothing.
	/// </summary>
	private void changePlayerNextUnitSetup(int prevPlayerId, int nextPlayerId)
	{
		var baseUi = BattleUICtrl.Instance;
		if (null == baseUi)
		{
			return;
		}

		baseUi.onPlayerChange(nextPlayerId, prevPlayerId);
		var nextPlayer = getCurrentPlayer();
		// スキルボタンの初期化
		UnitSkillCtrl usc = nextPlayer.SkillCtrl;
		if (null != usc)
		{
			usc.applySkillButton();
		}

		// 切り替えボタンにアクションが紐付いていれば
		var playerActCtrl = nextPlayer.ActionCtrl;
		if (null != playerActCtrl)
		{
			baseUi.setSwitchTarget(() => { if (Instance.isCurrentPlayer(nextPlayer)) { playerActCtrl.attack(true); } });
		}
	}

	/// <summary>
	/// Stops a running switch and completes it immediately with an immediate reserve of the
	/// previous player, then force-ends either switch effect and finishes the current player's
	/// switch.
	/// </summary>
	public void instantlyChangePlayer()
	{
		if (isExecChangePlayer_)
        {
			if (null != changePlayerCoroutine_)
			{
				StopCoroutine(changePlayerCoroutine_);
				changePlayerCoroutine_ = null;
			}
			int prevPlayerId = getPlayerIndex(prevPlayer_);
			changePlayer(nextChangePlayerId_, true);
			prevPlayer_.MainCtrl.setReserve(true);
			changePlayerNextUnitSetup(prevPlayerId, nextChangePlayerId_);
			isExecChangePlayer_ = false;
        }

		BattleFxBase deadChangeFx = BattleFxCtrl.Instance.getFxBase(BattleFxCtrl.FxType.DeadChange);
		BattleFxBase changePlayerFx = BattleFxCtrl.Instance.getFxBase(BattleFxCtrl.FxType.ChangePlayer);
		if (null != deadChangeFx && deadChangeFx.IsActive)
		{
			deadChangeFx.forceEnd();
		}
		if (null != changePlayerFx && changePlayerFx.IsActive)
		{
			changePlayerFx.forceEnd();
		}

        UnitBase avatar = getCurrentPlayer();

        avatar.MainCtrl?.instantlyChangePlayer();
    }

	public void setActivePlayerObjects(bool active)
    {
		foreach(var p in playerList_)
        {
			p.Value.gameObject.SetActive(active);
        }
    }

    // unitのプレイヤー設定をPlayer初期化時に並行化する為
    public void startupPlayerUnits()
    {
		// Control is disabled before the startup settings run.
		disableCtrlPlayerUnit();
		foreach(var pair in playerList_)
        {
			var mainCtrl = pair.Value.MainCtrl;
			if (null != mainCtrl)
            {
				mainCtrl.startupSetting();
			}
		}
    }

	/// <summary>
	/// Starts player creation for a non-null setting. The first callback, run mid-setup, decides
	/// control: a local player is in reserve unless current or AI-controlled, a remote one cannot
	/// die, take input or move and receives network state online. The second, run at the end, sets
	/// up sync, name, assist mode, tutorial parts and mouse control, then calls the caller's
	/// callback.
	/// </summary>
	public void generatePlayer(UserData.Unit playerSetting,
                               Vector3 position, Quaternion rotation,
                               bool isCurrent, bool isLocal,
                               bool isTutorial, bool isAssistance, ObjId objid,
                               GeneratePlayerCallback callback = null)
    {
        if (null != playerSetting)
        {
            StartCoroutine(execGeneratePlayer(playerSetting, position, rotation, objid, (UnitBase unitBase) =>
            {
                var mainCtrl = unitBase.MainCtrl;
                if(isLocal)
                {
                    if (null != mainCtrl)
                    {
                        if (false == isCurrent && false == playerSetting.IsAi)
                        {
                            mainCtrl.Reserve = true;
                        }
                        else
                        {
                            mainCtrl.Reserve = false;
						}
                    }
                }
                else
                {
                    unitBase.EnableDead = false;
                    if (null != mainCtrl)
                    {
                        mainCtrl.IsInput = false;
                        if (Battle.Instance.IsOnlineMode)
                        {
                            mainCtrl.Receiver = true;
                        }
                    }
                    UnitMoveCtrl move = unitBase.MoveCtrl;
                    if (null != move)
                    {
                        move.EnableMove = false;
                    }
                }
            },
            (UnitBase unitBase) =>
            {
                var sync = unitBase.GetComponent<SynchronizedObject2>();
                if (null != sync)
                {
                    sync.setup(isLocal, objid, playerSetting.Character.CharaBaseId, true);
                }
                unitBase.gameObject.name = "Player_" + objid.Id;
                var mainCtrl = unitBase.MainCtrl;
                if (null != mainCtrl)
                {
                    mainCtrl.setAssistMode(isAssistance);
                }
                if (isTutorial)
                {
                    unitBase.setupTutorialComponent();
                }
                var mouseCtrl = unitBase.gameObject.AddComponent<MouseCtrl>();
                if (null != mouseCtrl)
                {
                    mouseCtrl.setParentUnit(unitBase);
                    unitBase.setMouseCtrl(mouseCtrl);
                }
                if (null != callback)
                {
                    callback(unitBase);
                }
            }));
        }
    }

    /// <summary>
    /// Waits for the base prefab, instantiates it and waits one frame before configuring. After the
    /// avatar finishes loading it sets layers, battle stats, supporter data, weapons, skills,
    /// colliders and targets, registers the player under its slot, hides the object and sets up
    /// barrier effects and visuals. A duplicate slot makes the dictionary add throw.
    /// </summary>
    public IEnumerator execGeneratePlayer(UserData.Unit playerSetting, 
                                          Vector3 position, Quaternion rotation,
                                          ObjId objid,
                                          AvatarSetupCallback avatarSetupCallback = null,
                                          GeneratePlayerCallback callback = null)
    {
        GameObject basePrefab = null;
        SceneResources.loadAsync<GameObject>("PlayerBase")
                    .Subscribe(r => {
                                    basePrefab = r;
                                });
        while (null == basePrefab)
        {
            yield return null;
        }

        GameObject obj = GameObject.Instantiate(basePrefab, position, rotation) as GameObject;
        if (null != obj)
        {
            yield return null;

            obj.transform.SetParent(transform, false);

            var unitBase = obj.GetComponent<UnitBase>();
            unitBase.charaBaseId = playerSetting.Character.Id;
            unitBase.setLevel(playerSetting.Character.LvData.Lv);
            unitBase.objId = objid;
            unitBase.MainCtrl.ActressId = playerSetting.Character.ActressId;
            unitBase.MainCtrl.ExActressId = playerSetting.Character.ExActressId;
            unitBase.EnableDestroy = false;
            var avatarCtrl = unitBase.AvatarCtrl;
            if (null != avatarCtrl)
            {
				bool setupComplete = false;
				avatarCtrl.setup(playerSetting, objid, () => { setupComplete = true; });
				while (!setupComplete)
				{
					yield return null;
				}

                Util.ChangeLayer(obj,
                                 UnityEngine.LayerMask.NameToLayer("Player"),
                                 UnityEngine.LayerMask.GetMask("Player",
                                                               "PlayerBullet",
                                                               "PlayerGimmic",
                                                               "PlayerPushBack"));

                var battleParam = playerSetting.GetBattleParam();

                unitBase.setBattleParam(battleParam);
				unitBase.setHitPoint(battleParam.maxHitPoint);
                unitBase.MainCtrl.resetResurrectParams();
                var charaBase = Singleton<Chara_BaseTableAccessor>.Instance;
                var skillActive = Singleton<SkillactiveTableAccessor>.Instance;
                var npcAI = Singleton<Npc_AiTableAccessor>.Instance;
                if (playerSetting.IsAi)
                {
                    // サポートはパラメータが特殊だから設定する
                    uint spSkillId = playerSetting.Character.SpSklId;
                    string npcKey = skillActive.getNpcAI(spSkillId);
                    var pos = npcAI.getAiPos(npcKey);
                    unitBase.MainCtrl.setSupporter(npcAI.getAiType(npcKey),
                                                   charaBase.getAiTime(playerSetting.Character.Id), new Vector3(pos[0], pos[1], pos[2]));
                }

				if (null != avatarSetupCallback)
				{
					avatarSetupCallback.Invoke(unitBase);
				}

                Weapon_BaseTableAccessor weaponBase = Singleton<Weapon_BaseTableAccessor>.Instance;

                uint longWeaponId = playerSetting.Character.WepLong.Id;
                unitBase.setLongWepAttribute(weaponBase.getAttribute1st(longWeaponId), weaponBase.getAttribute2nd(longWeaponId));
                // A weapon counts as a favourite when the character's preferred type is non-zero
                // and equals the weapon's type.
                bool isGoodLongWeapon = false;
                byte goodLWeapon = charaBase.getGoodLWeapon(playerSetting.Character.Id);
                if (0 != goodLWeapon && goodLWeapon == weaponBase.getType(longWeaponId))
                {
                    isGoodLongWeapon = true;
                }

                uint shortWeaponId = playerSetting.Character.WepShort.Id;
                unitBase.setShortWepAttribute(weaponBase.getAttribute1st(shortWeaponId), weaponBase.getAttribute2nd(shortWeaponId));
                bool isGoodShortWeapon = false;
                byte goodSWeapon = charaBase.getGoodSWeapon(playerSetting.Character.Id);
                if (0 != goodSWeapon && goodSWeapon == weaponBase.getType(shortWeaponId))
                {
                    isGoodShortWeapon = true;
                }

                PlayerActionCtrl actionCtrl = unitBase.ActionCtrl;
                if (null != actionCtrl)
                {
                    actionCtrl.setupShotEvents(weaponBase.getShotId(longWeaponId));
                    actionCtrl.setupAttackCtrl(unitBase);
                    actionCtrl.getAttackCtrl().setupNormal(weaponBase.getAttackId(shortWeaponId), weaponBase.getComboId(shortWeaponId), weaponBase.getType(shortWeaponId));
                    actionCtrl.setEquipGoodWeaponFlag(isGoodLongWeapon, isGoodShortWeapon); // 得意武器フラグを渡す
                }

				var equipBase = Singleton<Equipment_BaseTableAccessor>.Instance;
				byte legTypeId = equipBase.getType(playerSetting.Character.LegEquip.Id);
				BattleDivisionSetting divSetting = BattleDivisionSetting.getDivisionSetting(legTypeId);

                var activeSkill = Singleton<SkillactiveTableAccessor>.Instance;
                int legArmaListIndex = Collabo.getLegListIndex(playerSetting.Character.LegEquip.Id);
                unitBase.MoveCtrl.setupDivisionSetting(divSetting, weaponBase.getType(shortWeaponId), legTypeId, legArmaListIndex);
				unitBase.MainCtrl.setupDivisionSetting(divSetting);
				unitBase.MainCtrl.setGoodAttribute(charaBase.getGoodAttr(playerSetting.Character.Id));
                UnitSkillCtrl skillCtrl = unitBase.SkillCtrl;
                if (null != skillCtrl)
                {
					skillCtrl.initialize();
					skillCtrl.setupSkills(playerSetting.Character, activeSkill.getId(playerSetting.Character.SpSklId),
                                          playerSetting.Character.ArmEquip, playerSetting.Character.LegEquip,
                                          playerSetting.Character.WepLong, playerSetting.Character.WepShort);
                }
                UnitChargeCtrl chargeCtrl = unitBase.ChargeCtrl;
                if (null != chargeCtrl)
                {
                    chargeCtrl.setup();
                }

				var node = avatarCtrl.getCollectNode("Body_3_bust");
                unitBase.setBodyCollider(node, 0.5f);				
				unitBase.setPushCollider(unitBase.transform, 0.5f);
				// The player's targets sit at the bust node and are added to the player target
				// list straight away, before the next rebuild.
				unitBase.setTargetBase(node);
				foreach (var target in unitBase.getTargetBase())
				{
					playerTargetList_.Add(target);
				}
                int index = objid.PlayerSlot;
                addUnitBase(Type.Player, unitBase, index);
                unitBase.gameObject.SetActive(false);

				var effMan = EffectManager.Instance;
				var mainCtrl = unitBase.MainCtrl;
				string[] circlebarrierEffs = Collabo.hitBarrierEffectLoadRequest(playerSetting);
				if (null != mainCtrl)
                {
					// When Collabo.hitBarrierEffectLoadRequest returns null, the two default
					// effects are cloned into the barrier controller and the created originals are
					// released.
					if (null == circlebarrierEffs)
					{
						var hitBarEff = effMan.create("eff1_0146_01", unitBase.getCenterTransform(), Vector3.zero, Quaternion.identity, Vector3.one * 0.5f);
						var destBarEff = effMan.create("eff1_0199_01", unitBase.getCenterTransform(), Vector3.zero, Quaternion.identity, Vector3.one * 0.5f);
						mainCtrl.Barrier = new UnitCtrl.BarrierEffectCtrl();
						mainCtrl.Barrier.setup(hitBarEff.cloneInstantiate(), destBarEff.cloneInstantiate(), 0.6f, 0.2f, 0.3f);
						hitBarEff.release();
						destBarEff.release();
					}
					else
                    {
						mainCtrl.CircleEff = new UnitCtrl.CircleHitEffectCtrl();
						mainCtrl.CircleEff.setup(circlebarrierEffs);
					}
                }

                var visualCtrl = avatarCtrl.VisualCtrl;
                if (null != visualCtrl)
                {
                    visualCtrl.setup(unitBase);
					visualCtrl.requestEffectPlayerData(playerSetting);
                }
                if (null != callback)
                {
                    callback(unitBase);
                }
            }
        }
    }

    // アバター生成後にビジュアルのセットアップ
    public void visualSetup()
    {
        // Requests skill effects, finalizes loading and tries battle-timing activation for each
        // player's visuals.
        foreach (var p in playerList_)
        {
            var visualCtrl = p.Value.AvatarCtrl.VisualCtrl;
            if(null != visualCtrl)
            {
                visualCtrl.requestEffectSkill(p.Value.SkillCtrl);
                visualCtrl.fixLoadEffect();
                visualCtrl.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Battle);
            }
        }
    }

    private void addEnemyUnitBase(EnemyParams param, UnitBase unit)
    {
        // The category decides the list, so a unit spawned through the enemy pipeline can be
        // registered as gimmick or defense.
        addUnitBase(EnemyParams.calcType(param.category), unit);
    }

	// ゲーム内に登録するのとは別に実際にゲーム内にある項目を削除できるようにすること
    public void addUnitBase(Type type, UnitBase unit, int index = -1)
    {
        switch (type)
        {
            case Type.Player:
                if (-1 == index)
                {
                    throw new Exception("playerIndexが不正です");
                }
                playerList_.Add(index, unit);
                break;
            case Type.Enemy:
                unit.ListIndex = enemyList_.Count;
                deadOrAliveEnemyList_.Add(unit);
                enemyList_.Add(unit);
                break;
            case Type.Gimmick:
                gimmickList_.Add(unit);
                break;
            case Type.Defense:
                defenseList_.Add(unit);
                break;
            default:
                break;
        }

        if (null != unit && Type.Player == type)
        {
            AIComponent ai = unit.gameObject.getOrAddComponent<AIComponent>();
            ai.setup(unit);
        }
    }

    public void removeUnitList(Type type)
    {
        // Only sets flags; Update performs the removal.
        switch (type)
        {
            case Type.Player:
                removePlayers_ = true;
                break;
            case Type.Enemy:
                removeEnemies_ = true;
                break;
            case Type.Gimmick:
                removeGimmick_ = true;
                break;
            case Type.Defense:
                removeDefense_ = true;
                break;
            default:
                break;
        }
    }

    /// 配列に残っている要素を後に開放
    public void removeUnit(UnitBase unit)
    {
		// Queues a unit for destruction on the next Update, once.
		if (!removeList_.Contains(unit))
        {
			removeList_.Add(unit);
		}
	}

    /// 残っているすべてのキャラクターを開放
    public void removeAllUnit()
    {
        // Sets the player, enemy, gimmick and defense removal flags and clears the shared
        // time-saving flag so pending groups can start early again.
        removePlayers_ = true;
        removeEnemies_ = true;
        removeGimmick_ = true;
        removeDefense_ = true;
		isTimeSaving_g = false;
    }

    // 生きているかどうか
    private bool checkAlivePlayer()
    {
        if (Battle.Instance.IsOnlineMode)
        {
            return checkAlivePlayerOnline();
        }

        return checkAlivePlayerOffline();
    }

    private bool checkAlivePlayerOnline()
    {
        bool ret = isAllDeadPlayerUnit();
        return !ret;
    }

    /// <summary>
    /// While someone is alive but the current player is dead, a switch to the lowest alive slot is
    /// requested; repeated requests during a running switch are ignored.
    /// </summary>
    private bool checkAlivePlayerOffline()
    {
        bool ret = isAllDeadPlayerUnit();
        if (!ret)
        {
            if (!currentPlayer_.isAlive)
            {
                requestChangePlayer(getNextAlivePlayerIndex(), isDead: true);
            }
        }
        return !ret;
    }

	/// <summary>
	/// True unless an alive player is an escort client.
	/// </summary>
	public bool isAllDeadPlayerEscortClient()
    {
		bool ret = true;
		foreach (KeyValuePair<int, UnitBase> p in playerList_)
		{
			UnitBase unit = p.Value;
			if (false == unit.isAlive) { continue; }

			if (unit.MainCtrl.EscortClient)
			{
				ret = false;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// True when no alive non-supporter exists, including an empty list.
	/// </summary>
	public bool isAllDeadPlayerUnit()
    {
        bool ret = true;
        foreach (KeyValuePair<int, UnitBase> p in playerList_)
        {
            UnitBase unit = p.Value;
            if (!unit.isAlive)
            {
                continue;
            }
            if (unit.MainCtrl.Supporter)
            {
                continue;
            }

            ret = false;
            break;
        }
        return ret;
    }

    // プレイヤーの復活
	public void resurrectPlayer(int playerIndex = -1)
	{
		// A negative index revives every player, otherwise one slot; the HP bar is then reset from
		// the current player.
		if (playerIndex < 0 )
		{
			foreach (KeyValuePair<int, UnitBase> p in playerList_)
			{
				UnitBase unit = p.Value;
				unit.resurrection();
			}
		}
		else
        {
			var unit = getPlayer(playerIndex);
			unit.resurrection();
        }
        {
            UnitBase target = getCurrentPlayer();
            BattleUI.BattleUICtrl.Instance.HpBar.reset(target.getHitPoint(), target.getHitPointRatio());
        }
    }
    
    /// <summary>
    /// Sets every defense unit to full hit points, dead ones included.
    /// </summary>
    public void resurrectDefense()
    {
        foreach (UnitBase unit in defenseList_)
        {
            unit.setHitPoint(unit.getMaxHitPoint());
        }
    }

	[SerializeField]
	private float movableHeight_ = 10.0f;
    public float MovableHeight
    {
        get { return movableHeight_; }
        set { movableHeight_ = value; }
    }
	[SerializeField]
	private float movableRadius_ = 50.0f;
    public float MovableRadius
    {
        get { return movableRadius_; }
        set { movableRadius_ = value; }
    }
    [SerializeField]
    private float enemyMovableRadius_ = 50.0f;
    public float EnemyMovableRadius
    {
        get { return enemyMovableRadius_; }
        set { enemyMovableRadius_ = value; }
    }
	[SerializeField]
	private float heightLimitPlus_ = 200.0f;
	[SerializeField]
	private float radiusLimitPlus_ = 200.0f;

	/// <summary>
	/// Movable limits plus the fixed-field margins: with inspector defaults, 10 + 200 = 210 and 50
	/// + 200 = 250; Start may replace the margins from the defines.
	/// </summary>
	public float FixedMovableHeight { get { return (movableHeight_ + heightLimitPlus_); } }
	public float FixedMovableRadius { get { return (movableRadius_ + radiusLimitPlus_); } }

    /// <summary>
    /// Floor weight in getTrendIndex, scaled by 1 − t so weights stay above zero for trends below
    /// 1.
    /// </summary>
    const float BASE_EVAL = 0.001f;
    private List<float> evalBuffer_ = new List<float>();
    /// <summary>
    /// Shared by findTargetForEnemy and findTargetTrend, which clear it before returning a result.
    /// </summary>
    private List<BattleLockonTargetInfo> targetBuffer_ = new List<BattleLockonTargetInfo>();

    private List<uint> playerUnitsBuff_;
    private uint[] enemyUnitsBuff_;

    /// <summary>
    /// Latch for the all-dead finish condition in Update.
    /// </summary>
    private bool exit_ = false;

    // ロック対象表示範囲
    [SerializeField]
    private float presentTargetCheckRadius_ = 12;
    // ロック対象次候補表示範囲
    [SerializeField]
    private float nextEnemyCheckRadius_ = 12;

    [SerializeField]
    private Vector3 vpCenter_ = new Vector3(0.5f, 0.7f);
    [SerializeField]
    private float checkAngle_ = 10.0f;

    /// <summary>
    /// Guards against starting a second switch coroutine while one runs.
    /// </summary>
    private bool isExecChangePlayer_ = false;

	public List<UnitBase> TemporaryUnitBaseList
    {
        get { return temporaryUnitBaseList_; }
    }
    public List<TargetBase> TemporaryTargetBaseList
    {
        get { return temporaryTargetBaseList_; }
    }

	private BattleLockonInterestService interestService_ = null;
	public BattleLockonInterestService InterestService { get { return interestService_; } }

	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy.
	/// </summary>
	private static UnitManager instance_g = null;
}
