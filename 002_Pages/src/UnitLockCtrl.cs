/*
 * Per-unit lock-on controller. On each update that is not skipped, it drops a target that has
 * stayed hidden too long, picks or keeps a primary target according to its control mode, gathers
 * extra multi-lock targets around that target, pushes the current player's unit back when the
 * target is too close, and swaps the target for a decoy when one is found. setLockTarget only
 * stores a request, and the next updateTarget applies it; getLockTarget can report that request
 * earlier. Receiver units skip searching and take whatever setReceiveTarget last resolved.
 * Multi-lock entries are keyed by target hash code and count repeated locks, while a separate
 * count dictionary holds targets claimed by immediate searches until finishMutliTargetImmediate
 * releases them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnitCtrl.Skill;

public sealed class UnitLockCtrl : MonoBehaviourEx
{
	private static readonly string[] maskTable = new string[] { "Enemy", "EnemyGimmick" };
	/// <summary>
	/// When true, units that are not in Player mode and already hold a target run update only on
	/// frames whose low bits match their group.
	/// </summary>
	public static bool debugDispersalUpdateEnabled_g = false;
	/// <summary>
	/// Number of low frame-count bits compared. A value of 3 gives mask 7, so each affected unit
	/// updates once every 8 frames.
	/// </summary>
	public static int dispersalLevel_g = 3;
	/// <summary>
	/// Next group number handed out. The &amp; 0x7F keeps it within 0 to 127.
	/// </summary>
	private static byte dispersalGroupCounter_g_ = (byte)(0);
	/// <summary>
	/// 255 means no group has been assigned yet; the first dispersed update assigns one.
	/// </summary>
	private byte dispersalGroup_ = (byte)(255);

	// ----- public -----
	public enum CtrlMode
	{
		Player, //!< PlayerをTargetしてる
		Friend, //!< Friendを探してる
		Enemy,  //!< Enemyを探してる
		Defense = 3,
	}
	[SerializeField]
	private CtrlMode ctrlMode_;

	[SerializeField]
	private bool isEnableLock_ = true;
	[SerializeField]
	private bool isEnableSearch_ = true;
	[SerializeField]
	private float findDistLimit_ = float.PositiveInfinity;

	[SerializeField]
	private string targetObjId_ = string.Empty;
	[SerializeField]
	private float overlapLimitRange_ = 0.125f;

	/// <summary>
	/// ロックオン関心度.
	/// </summary>
	private BattleLockonInterest lockonInterest_;
	/// <summary>
	/// モデルからの距離が短い状態で敵を倒したときの、次のロックオンが敵モデルに覆われてしまう問題への対応
	/// </summary>
	List<TargetBase> ignoreTargetList_ = new List<TargetBase>();

	public bool EnableLock { get { return isEnableLock_; } set { isEnableLock_ = value; } }

	public bool EnableSearch { get { return isEnableSearch_; } set { isEnableSearch_ = value; } }


	public BattleLockonInterest LockonInterest
	{
		get
		{
			return lockonInterest_;
		}

		set
		{
			// The Defense flag is recomputed from the new value, so searchTargetEnemy can read the
			// cached bool instead of inspecting the interest on every search.
			lockonInterest_ = value;

			// Defenseを検索しに来る場合がなければ、初回の検索コストを 0N にしたい
			hasLockOnInterestDefense_ = BattleTargetFindHelper.hasDefense(lockonInterest_);
		}
	}

	
	public bool IsEnableAutoRetarget { get { return isEnableAutoRetarget_; } set { isEnableAutoRetarget_ = value; } }

	/// <summary>
	/// Set by setTargetDelay. updateBuffParams recomputes targetDelay_ only while this is true,
	/// then clears it.
	/// </summary>
	public bool IsBuffParamDirty { get; set; }

	/// <summary>
	/// ロック対象を取得.
	/// </summary>
	public TargetBase getLockTarget()
	{
		// A pending request wins when there is no primary target or the request is immediate.
		// Example: primary A with non-immediate request B returns A until the next updateTarget
		// makes B primary.
		if ((null == primaryTarget_) || (IsImmediateTarget))
		{
			if (null != requestTarget_)
			{
				return requestTarget_;
			}
		}

		return primaryTarget_;
	}

	/// <summary>
	/// trueの場合、即変更
	/// </summary>
	public bool IsImmediateTarget { get; private set; }

	/// <summary>
	/// ロック対象を設定.
	/// </summary>
	public void setLockTarget(TargetBase target, bool isImmediate = false)
	{
		// Only stored here; updateTarget or the receiver path applies it later. Passing null
		// cancels a pending request.
		requestTarget_ = target;
		IsImmediateTarget = isImmediate;
	}

	/// <summary>
	/// 対象までの距離を取得
	/// </summary>
	public float getTargetDist()
	{
		return targetDist_;
	}

	/// <summary>
	/// 自動追尾用
	/// </summary>
	public void setLastTarget(Vector3 position, float radius) { lastTargetPosition_ = position; lastTargetRadius_ = radius; }
	public Vector3 getLastTargetPosition() { return lastTargetPosition_; }
	public float getLastTargetRadius() { return lastTargetRadius_; }

	//! ロックフラグ.
	public bool isLockOn()
	{
		// A pending request counts as locked, because getLockTarget may return it.
		return (null != this.getLockTarget());
	}

	public float getNoLockTime()
	{
		return noLockTime_;
	}


	// ----- private -----
	//! 親.
	private UnitBase parentUnit_;

	/// <summary>
	/// Replaced by requests, searches, decoys or the receive target, and cleared by a cover timeout
	/// or forceChangeNoLock.
	/// </summary>
	private TargetBase primaryTarget_;

	/// <summary>
	/// 最終ロックオンしていない時間.
	/// </summary>
	private float noLockTime_;

	/// <summary>
	/// 視認性 Defense持ちの視認性は最大値に留められるのでキャッシュ.
	/// </summary>
	private bool hasLockOnInterestDefense_;

	/// <summary>
	/// ターゲットを見失ったか.
	/// </summary>
	private bool hasLostTarget_;

	/// <summary>
	/// 前フレームのターゲット
	/// </summary>
	private TargetBase prevTarget_;

	/// <summary>
	/// リクエストターゲット
	/// </summary>
	private TargetBase requestTarget_;

	/// <summary>
	/// ターゲットまでの距離
	/// </summary>
	private float targetDist_;

	/// <summary>
	/// 対象の最終座標を保存
	/// </summary>
	public bool isEnableAutoRetarget_ = true;
	/// <summary>
	/// Also used as a reference point by the camera-based player search.
	/// </summary>
	private Vector3 lastTargetPosition_ = Vector3.zero;
	private float lastTargetRadius_;

	/// <summary>
	/// 壁に隠れた時に移行するまでの時間
	/// </summary>
	public float coverChangeTime = 1f;

	/// <summary>
	/// 壁判定時間
	/// </summary>
	private float coverTime_;

	/// <summary>
	/// 一時的なターゲット先
	/// </summary>
	private TargetBase receiveTarget_;


	//! マルチロックオン.
	[SerializeField]
	private bool enableMultiLock_ = false;
	[SerializeField]
	private bool keepMultiLock_ = false;

	private int maxTargetCount_ = 12;
	/// <summary>
	/// Time accumulated toward the next multi-lock attempt; it is zeroed after every attempt.
	/// </summary>
	private float targetTime_;
	/// <summary>
	/// Effective delay between attempts, derived from baseTargetDelay_ by updateBuffParams.
	/// </summary>
	private float targetDelay_ = 0.1f;
	/// <summary>
	/// Search radius around the primary target for extra multi-lock targets.
	/// </summary>
	private float targetRange_ = 10.0f;

	private float baseTargetDelay_ = 0.1f;

	public enum MultiLockType
	{
		Normal,  //!< 同じ対象にロックオンを繰り替えさない。
		Overlap, //!< 同じ対象にロックオンを繰り替えす。
	};
	[SerializeField]
	private MultiLockType multiLockType_ = MultiLockType.Normal;


	/// <summary>
	/// Keyed by the target's GetHashCode. Each value counts how many times that target has been
	/// locked.
	/// </summary>
	private Dictionary<int, MultiTarget> multiTargetList_ = new Dictionary<int, MultiTarget>();
	/// <summary>
	/// Reference counts per target hash. They are raised during immediate multi-lock searches and
	/// lowered by finishMutliTargetImmediate, and containsMultiLockTarget consults them too.
	/// </summary>
	private Dictionary<int, int> tmpMultiTargetList_ = new Dictionary<int, int>();
	public sealed class MultiTarget
	{
		public TargetBase target;
		/// <summary>
		/// Starts at 0, so callers increment once right after creating an entry to record the first
		/// lock.
		/// </summary>
		public int count;

		public MultiTarget(TargetBase targetBase)
		{
			target = targetBase;
			count = 0;
		}

		public void inc()
		{
			++count;
		}
	}

	//! ロックキャンセルフラグ.
	[SerializeField]
	private bool forceChangeNoLock = false;

	// エイリアスコード
	private TargetBase primaryTargetAlias_;
	private Vector3 lastTargetAliasPosition_;
	private float lastTargetAliasRadius_;
	private float targetDistAlias_;



	/// <summary>
	/// ロックオン.
	/// </summary>
	public bool UseMultiLock { get; set; }

	//! 初期化
	private void Start()
	{
		parentUnit_ = GetComponent<UnitBase>();

		BattleDefines defines = Battle.Instance.Defines;
		if (null != defines)
		{
			// Without defines, coverChangeTime keeps its 1 second default.
			coverChangeTime = defines.getValue("lockChangeCoverTargetTime");
		}
	}

	//! 更新.
	private void Update()
	{
		// With manual updating enabled, another caller must invoke update() directly.
		if(UnitBase.debugUpdateComponentManual_g == true){ return; }
		update();
	}

	/// <summary>
	/// Runs the steps in order: cover check, buff recompute, cancel, target selection, multi-lock,
	/// push-back, decoy swap, id record, and the no-lock timer.
	/// </summary>
	public void update()
	{
		if(enabled == false)
		{ return; }

		if(Battle.Instance.IsExit)
		{ return; }

		if (Battle.Instance.IsDemo)
		{
			return;
		}

		//強制ポーズ中では処理しない。
		if(Common.AppTime.Instance.IsPause)
		{ return; }

		// ロック処理定周期化
		if (UnitLockCtrl.debugDispersalUpdateEnabled_g == true)
		{
			if (this.dispersalGroup_ == 0xFF)
			{
				this.dispersalGroup_ = UnitLockCtrl.dispersalGroupCounter_g_;
				UnitLockCtrl.dispersalGroupCounter_g_ = (byte)((UnitLockCtrl.dispersalGroupCounter_g_ + 1) & 0x7F);
			}
			// Example: group 5 at level 3 gives mask 7 and phase 5, so the unit runs on frames 13,
			// 21, 29 and so on. Player-mode units and units without a target are never skipped, so
			// searching is not delayed.
			if ((this.ctrlMode_ != CtrlMode.Player) && (this.primaryTarget_ != null))
			{
				int mask = (1 << UnitLockCtrl.dispersalLevel_g) - 1;
				int timerValue = UnityEngine.Time.frameCount & mask;
				int phase = this.dispersalGroup_ & mask;

				if (timerValue != phase)
				{ return; }
			}
		}

		// 毎フレーム呼び出し処理
		updateRaycast();

		// バフの再計算.
		updateBuffParams();

		// キャンセルがかかっている場合は
		if (forceChangeNoLock == true)
		{
			forceChangeNoLock = false;
			primaryTarget_ = null;
			isEnableSearch_ = false;
		}
		// ターゲット設定
		if((parentUnit_ != null) &&
		   (parentUnit_.MainCtrl != null) &&
		   parentUnit_.MainCtrl.Receiver)
		{ updateTargetReceiver(); }
		else
		{ updateTarget(); }

		// マルチターゲット設定
		updateMultiTarget();

		// あと少し近づけたいねん
		if((null != this.parentUnit_) &&
		   (null != this.parentUnit_.MainCtrl) &&
		   (!this.parentUnit_.MainCtrl.isExecuteCharaChange))
		{ updateOverlapPosition(); }

		// デコイが存在する場合はターゲットをデコイに差し替える
		if ((primaryTarget_ != null) && (UnitManager.Instance != null))
		{
			// The swap happens after the multi-lock and push-back steps, so those steps used the
			// target chosen before the decoy replaced it.
			TargetBase defenseCtrlOwner = UnitManager.Instance.findDecoy(primaryTarget_.getUnitBase());
			if (defenseCtrlOwner != null)
			{
				primaryTarget_ = defenseCtrlOwner;
			}
		}	
		
		// ターゲットのオブジェクトIDを保存しておく。
		if(null != primaryTarget_)
		{
			targetObjId_ = primaryTarget_.getUnitBase().objId.Id;
		}

		// ロックしていない時間を設定
		if(null != getLockTarget())
		{
			//ロックしていない時間は０
			noLockTime_ = 0f;
		}
		else
		{
			// Any lock, including a pending request, resets this to zero.
			noLockTime_ += Common.AppTime.DeltaTime;
		}
	}

	//! 終了
	private void OnDestroy()
	{
		// Releases references to other units and the collections this component holds.
		parentUnit_ = null;
		ignoreTargetList_.Clear();
		ignoreTargetList_ = null;

		multiTargetList_.Clear();
		multiTargetList_ = null;

		lockonInterest_ = null;
		primaryTarget_ = null;
		prevTarget_ = null;
		requestTarget_ = null;
		receiveTarget_ = null;
	}

	//! リセット.
	public void reset()
	{
		// requestTarget_ and the temporary multi-lock counts are left untouched, so a pending
		// request still applies on the next update.
		this.IsImmediateTarget = false;
		primaryTarget_ = null;
		ignoreTargetList_.Clear();

		multiTargetList_.Clear();
		hasLostTarget_ = false;
	}

	/// <summary>
	/// Has the same effect as chargeRetarget.
	/// </summary>
	public void clearMultiTarget()
	{
		multiTargetList_.Clear();
	}

	//! ロックオンの更新処理.
	private void updateTarget()
	{
		// ロックオン更新
		if(isEnableLock_ == false)
		{ return; }

		Vector3 center = Vector3.zero;
		if(null != parentUnit_)
		{
			// Search centre for the mode searches. Distances to a kept target are measured from
			// this transform instead.
			center = parentUnit_.getCenter();
		}

		// キャラ死んでたら
		if(parentUnit_.isAlive == false)
    { return; }

		//!< ターゲットの状態を取得.
		bool isTargetting = (null != primaryTarget_);

		// 前回の状態保存
		prevTarget_ = primaryTarget_;

		//!< ロックオンリクエストがあれば、ロックオン対象をリクエスト先に変更する.
		if(null != requestTarget_)
		{
			primaryTarget_ = requestTarget_;

			// prevTarget_ is cleared too, so the UI treats an applied request as a change even
			// when it names the current target.
			prevTarget_ = requestTarget_ = null;
		}

		// 自動再ロックを禁止しているけどもロストしちゃった場合
		if(this.hasLostTarget_ == true)
		{
			// 以前ロストしていたけど .isEnableAutoRetarget == falseだった場合は、そのまま特に処理無し.
			if(isEnableAutoRetarget_ == true)
			{
				// .isEnableAutoRetarget が true に戻されたら
				hasLostTarget_ = false; // 前回捜索を試みて、対象不在だったので、再度検索を試みる.
			}
		}

		// ロック対象検索
		if((EnableSearch == true) && (this.hasLostTarget_ == false))
		{
			bool needSearch = true;

			// 現在ターゲットが存在しているならチェックする.
			if(null != primaryTarget_)
			{
				UnitBase tg = primaryTarget_.getUnitBase();
				// A target is kept only while it is alive, lockable and its GameObject is active;
				// otherwise a search replaces it if auto-retarget is on.
				bool isAliveTarget = (tg.isAlive &&
									  tg.EnableLock &&
									  tg.gameObject.activeSelf);

				// 生存&非表示でなければ
				if(isAliveTarget)
				{
					// ターゲットに対する距離を取る.
					targetDist_ = (primaryTarget_.transform.position - this.transform.position).magnitude;

					if (null != primaryTargetAlias_)
					{
						targetDistAlias_ = (primaryTargetAlias_.transform.position - this.transform.position).magnitude;
					}

					needSearch = false;
				}
				
				// 対象がいないor消滅or隠れステートなどの場合
				if(!isAliveTarget)
				{
					if (isEnableAutoRetarget_ == false)
					{
						// 不在で、かつ isEnableAutoRetarget == false という場合は空にして再検索を停止しておく
						reset();

						// The latch set on the next line keeps later updates from searching until
						// auto-retarget is re-enabled.
						needSearch = false; // reset において、primaryTarget_ が null になるので、このフラグを立てておかねば Serach が走ってしまう.
						this.hasLostTarget_ = true;
					}
				}
			}

			// ターゲット未検出or失った時
			if(needSearch && (UnitManager.Instance != null))
			{
				// A search may overwrite primaryTarget_ and targetDist_ through its out parameter,
				// and it can set the target to null.
				switch(ctrlMode_)
				{
				case CtrlMode.Player:
					{
						searchTargetPlayer(center);
					}
					break;

				case CtrlMode.Friend:
					{
						searchTargetFriend(center);
					}
					break;

				case CtrlMode.Enemy:
					{
						searchTargetEnemy(center);
					}
					break;

				case CtrlMode.Defense:
					{
						searchTargetDefense(center);
					}
					break;

				default:
					return;
				}
			}
		}

		// ターゲット終了

		// ターゲットが存在するならパラメータを設定
		if ((primaryTarget_ != null) && primaryTarget_.parentUnit.isAlive)
		{
			//ターゲットの座標（とサイズ）を保存しておく
			setLastTarget(primaryTarget_.transform.position, primaryTarget_.radius);

			// エイリアス対象の有無を確認し、エイリアスのデータを取得する
			primaryTargetAlias_ = primaryTarget_.aliasTarget_;
			// The alias position takes x and z from the alias but y from the primary target.
			// Example: alias (4,0,9) with primary y 2 gives (4,2,9).
			if (primaryTargetAlias_ != null && primaryTargetAlias_.parentUnit.isAlive)
			{
				Vector3 pos = new Vector3(primaryTargetAlias_.transform.position.x,
										  primaryTarget_.transform.position.y,	// エイリアスの場合はy軸を廃した方向へ補正
										  primaryTargetAlias_.transform.position.z);
				//ターゲットの座標（とサイズ）を保存しておく
				setLastTargetAlias(pos, primaryTargetAlias_.radius);
			}
		}

		// The UI is refreshed only when a non-null target differs from the previous one, or when a
		// target held at the start of this update is now gone.
		if (parentUnit_.isCurrentPlayer() && BattleUI.BattleUICtrl.Instance != null)
		{
			if(null != primaryTarget_)
			{
				if(prevTarget_ != primaryTarget_) 
				{ changePlayerTarget(); }
			}
			else if(isTargetting)
			{
				changePlayerTarget();
			}
		}
	}
	// ターゲットの設定と生成
	public void changePlayerTarget()
	{
		// Passes null to the UI when nothing is locked, after creating a cursor only for a real
		// target.
		if(parentUnit_.isCurrentPlayer())
		{
			// ターゲットがある場合は、カーソルを生成
			if(primaryTarget_ != null) { createTargetCursor(); }

			// ターゲットをUIに設定
			BattleUI.BattleUICtrl.Instance.changePlayerTarget(parentUnit_, primaryTarget_);
		}
	}
	// ロックオンカーソルを生成
	private void createTargetCursor()
	{
		// The flag from isDestructibleSignTarget is passed through to the main cursor.
		BattleUI.BattleUICtrl.Instance.LockCtrl.createMainLockCursor(parentUnit_, primaryTarget_, isDestructibleSignTarget(primaryTarget_.parentUnit));
	}

	// ターゲットの再設定
	public void resetPlayerTarget()
	{
		// copyTargetにてプレイヤーの変更
		if (parentUnit_.isCurrentPlayer())
		{
			// The UI target is reset first and then rebuilt exactly as changePlayerTarget does.
			BattleUI.BattleUICtrl.Instance.resetPlayerTarget();

			// ターゲットがある場合は、カーソルを生成
			if (primaryTarget_ != null) { createTargetCursor(); }

			// ターゲットをUIに設定
			BattleUI.BattleUICtrl.Instance.changePlayerTarget(parentUnit_, primaryTarget_);
		}
	}


	/// <summary>
	/// Returns false only when the parent has a MainCtrl, the target has an EnemyBase, the actress
	/// is not in the exclusion set, and the enemy id is in the indestructible-sign set. Any other
	/// case returns true.
	/// </summary>
	private bool isDestructibleSignTarget(UnitBase tg)
	{
		if (null == parentUnit_ || null == parentUnit_.MainCtrl)			return true;
		if (null == tg || null == tg.EnemyBase)								return true;

		AreaManager man = Battle.Instance.AreaMan;

		if (man.isIndestructibleSignExcludeActress(parentUnit_.MainCtrl.ActressId))	return true;
		if (!man.isIndestructibleSignEnemy(tg.EnemyBase.GetEnemyId()))				return true;

		return false;
	}

	private void updateTargetReceiver()
	{
		// ロックオン更新
		if (isEnableLock_ == false)
		{
			return;
		}

		Vector3 center = Vector3.zero;
		if (null != parentUnit_)
		{
			center = parentUnit_.getCenter();
		}

		// キャラ死んでたら
		if (parentUnit_.isAlive == false)
			return;

		// Both fields mirror the received target, so getLockTarget returns it whichever branch
		// applies.
		primaryTarget_ = receiveTarget_;
		requestTarget_ = receiveTarget_;


		if ((primaryTarget_ != null) && primaryTarget_.parentUnit.isAlive)
		{
			//ターゲットの座標（とサイズ）を保存しておく
			setLastTarget(primaryTarget_.transform.position, primaryTarget_.radius);
		}

		//ターゲットまでの距離を算出
		targetDist_ = (lastTargetPosition_ - this.transform.position).magnitude;
	}

	//!< ターゲット対象の捜索処理.
	private void searchTargetPlayer(Vector3 center)
	{
		// Receivers and non-supporter units leave the target unchanged here. When there are no
		// enemies, the target is cleared.
		if (null != parentUnit_.MainCtrl)
		{
			if(0 < UnitManager.Instance.getEnemyListCount())
			{
				if(parentUnit_.isCurrentPlayer())
				{
					Camera targettingCamera = BattleCameraCtrl.Instance.getCameraComponent();

					// The first search excludes targets dropped for staying hidden. The list is
					// then cleared, so the retry and later searches consider them again. Example:
					// if the only enemy is hidden and listed, the first search finds nothing and
					// the retry finds it.
					primaryTarget_ = searchTargetPlayer(targettingCamera, center);
					IsImmediateTarget = false;

					ignoreTargetList_.Clear();
					if (null == primaryTarget_)
					{
						primaryTarget_ = searchTargetPlayer(targettingCamera, center);
						IsImmediateTarget = false;
					}
				}
				else
				{
					if(!parentUnit_.MainCtrl.Receiver)
					{
						if (parentUnit_.MainCtrl.Supporter)
						{
							primaryTarget_ = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
																				 // player: Player | Defence
																				 UnitManager.Targetable.Default,
																				 center,
																				 findDistLimit_,
																				 out targetDist_,
																				 null,
																				 true, true, true, true);
							IsImmediateTarget = false;
						}
					}
				}
			}
			else
			{
				primaryTarget_ = null;
				IsImmediateTarget = false;
			}
		}
		
	}
	private TargetBase searchTargetPlayer(Camera camera, Vector3 center)
	{
		// Passes the last target position and its distance from the centre, together with the
		// ignore list; the distance to the result is written to targetDist_.
		return UnitManager.Instance.findTargetForPlayer(camera,
														UnitManager.Type.Player,
														// player: Player | Defense
														UnitManager.Targetable.Default,
														center,
														lastTargetPosition_,
														(lastTargetPosition_ - center).magnitude,
														findDistLimit_,
														out targetDist_,
														ignoreTargetList_,
														true, true, true);
	}

	private void searchTargetFriend(Vector3 center)
	{
		if(0 < UnitManager.Instance.getEnemyListCount())
		{
			// Returns null immediately when no enemy is listed; otherwise it takes the nearest
			// match within findDistLimit_.
			primaryTarget_ = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
																 // player: Player | Defense
																 UnitManager.Targetable.Default,
																 center,
																 findDistLimit_,
																 out targetDist_,
																 null,
																 true, true, false, false);
		}
		else
		{
			primaryTarget_ = null;
		}

		IsImmediateTarget = false;
	}

	private void searchTargetEnemy(Vector3 center)
	{
		if (0 < UnitManager.Instance.getPlayerListCount())
		{
			UnitManager.Targetable targetable = UnitManager.Targetable.Player;

			// lockonInterest_ が Defense を検索しにくるならば、Defense 抽選をスキップする.
			if ((true == hasLockOnInterestDefense_) ||
				(UnitManager.Instance.DefenseInTargetListPercent == 100.0f) ||
				(UnitManager.Instance.Rand.range(0.0f, 100.0f) < UnitManager.Instance.DefenseInTargetListPercent))
					targetable |= UnitManager.Targetable.Defense;

			var targetInfo = new BattleLockonOwnerInfo();
			targetInfo.unitType = UnitManager.Type.Enemy;
			targetInfo.position = center;
			targetInfo.limit = findDistLimit_;
			// Assumes an Enemy-mode unit has an EnemyBase whose second attribute fits in a byte.
			targetInfo.attribute2nd = (Common.Attribute.Second)(byte)parentUnit_.EnemyBase.enemyParams.attribute2nd;
			targetInfo.interest = this.LockonInterest;
			targetInfo.targetable = targetable;

			primaryTarget_ = UnitManager.Instance.findTargetNear(targetInfo, out targetDist_, null, true, true, false, false);
		}
		else
		{
			primaryTarget_ = null;
		}

		IsImmediateTarget = false;
	}

	private void searchTargetDefense(Vector3 center)
	{

		// Cleared before the empty check, so an empty Defense list also leaves the immediate flag
		// off.
		IsImmediateTarget = false;

		UnitManager man = UnitManager.Instance;

		if(man.getDefenseListCount() <= 0)
		{
			primaryTarget_ = null;
			return;
		}
		else
		{
			var targetInfo = new BattleLockonOwnerInfo();
			targetInfo.unitType = UnitManager.Type.Defense;
			targetInfo.position = center;
			targetInfo.limit = findDistLimit_;
			targetInfo.interest = this.LockonInterest;
			targetInfo.targetable = UnitManager.Targetable.Default;

			primaryTarget_ = UnitManager.Instance.findTargetNear(targetInfo, out targetDist_, null, true, true, false, false);
		}
	}

	//!< 前方プレイヤー探索
	public void findPlayerTargetImmediate()
	{
		// Uses the unit's position and a fixed limit of 999 instead of the centre and
		// findDistLimit_. IsImmediateTarget is left as it was.
		primaryTarget_ = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
															 // player: Player | Defense
															 UnitManager.Targetable.Default,
															 parentUnit_.transform.position,
															 999.0f,
															 out targetDist_,
															 null,
															 true, true, false, false);
	}

	//繋ぎでターゲットを設定
	public void setReceiveTarget(string targetId)
	{
		// ターゲットをreceiveTarget_にして処理を進める。
		receiveTarget_ = UnitManager.Instance.findEnemyTarget(targetId);
		// Resolved now among enemies only. Receiver units apply it on their next update.
		IsImmediateTarget = false;
	}
	private void updateRaycast()
	{
		if(parentUnit_ != null && parentUnit_.isCurrentPlayer())
		{
			if(primaryTarget_ != null && primaryTarget_.isHide)
			{
				// Example: with a coverChangeTime of 1 and 60 updates per second, a target hidden
				// for about 61 consecutive updates is dropped and its multi-lock list is cleared.
				coverTime_ += Common.AppTime.DeltaTime;
				if(coverChangeTime < coverTime_)
				{
					coverTime_ = 0;
					ignoreTargetList_.Add(primaryTarget_);
					primaryTarget_ = null;
					chargeRetarget();
				}
			}
			else
			{
				coverTime_ = 0;
			}
		}
	}

	// matchコントローラのロックオンをコピー
	public void copyTarget(UnitLockCtrl src)
	{
		// Copies only the target and its last position and radius; distance, alias and multi-lock
		// state stay as they were.
		primaryTarget_ = src.primaryTarget_;
		setLastTarget(src.lastTargetPosition_, src.lastTargetRadius_);
	}

	// ロックオンタイプ設定
	public void setMultiLockType(MultiLockType multiLockType)
	{
		multiLockType_ = multiLockType;
	}
	public MultiLockType getMultiLockType()
	{
		return multiLockType_;
	}

	public void setMultiLock(bool enable)
	{
		enableMultiLock_ = enable;
	}

	public void setMultiLockKeep(bool enable)
	{
		keepMultiLock_ = enable;
	}

	public void setMultiTargetRange(float range)
	{
		targetRange_ = range;
	}
	public int getMaxTargetCount()
	{
		return UseMultiLock ? maxTargetCount_ : 0;
	}
	public void setMaxTargetCount(int count)
	{
		maxTargetCount_ = count;
	}

	public void setTargetDelay(float delay)
	{
		// Takes effect on the next update, once updateBuffParams derives targetDelay_ from it.
		baseTargetDelay_ = delay;

		IsBuffParamDirty = true;
	}

	public Dictionary<int, MultiTarget> getMultiTargetList()
	{
		// Returns the live dictionary, so changes made by a caller affect this controller.
		return multiTargetList_;
	}

	// マルチロックのリストに含まれるか
	public bool containsMultiLockTarget(TargetBase target)
	{
		// Temporary claims from immediate searches are checked before the persistent list.
		int key = target.GetHashCode();

		if(tmpMultiTargetList_.ContainsKey(key) == true)
		{return true;}

		return (multiTargetList_.ContainsKey(key) == true);
	}

	//! マルチロックのリストをクリーン.
	private Dictionary<int, MultiTarget> updateMultiTargetList()
	{
		List<int> targetList=new List<int>();

		//forech内だと、リストの中身が削除されているので後で処理.
		foreach (KeyValuePair<int, MultiTarget> data in multiTargetList_)
		{
			MultiTarget multiData = data.Value;

			// Drops entries whose target is missing, dead, or inactive or disabled.
			if(multiData.target == null ||
			  !multiData.target.getUnitBase().isAlive ||
			  !multiData.target.isActiveAndEnabled)
			{
				targetList.Add(data.Key);
			}
		}

		//リストから削除.
		foreach(var data in targetList)
		{
			multiTargetList_.Remove(data);
		}




		return multiTargetList_;
	}

	//! マルチロックのリスト内のカウント配信
	public int countMultiTarget()
	{
		// Sums the lock counts rather than the entries. Example: A with 2 and B with 1 gives 3.
		int count = 0;

		foreach (KeyValuePair<int, MultiTarget> data in multiTargetList_)
		{
			MultiTarget multiData = data.Value;
			count += multiData.count;
		}

		return count;
	}

	//! 指定リスト内のカウント合計
	public static int countMultiTarget(Dictionary<int, MultiTarget> targetList)
	{
		int count = 0;

		foreach (KeyValuePair<int, MultiTarget> data in targetList)
		{
			count += data.Value.count;
		}

		return count;
	}

	//! マルチロックのTargetにーシングルロックのTargetに。
	public static Dictionary<int, TargetBase> convertTargetBaseList(MultiLockType multiLockType, Dictionary<int, MultiTarget> targetList)
	{
		Dictionary<int, TargetBase> infoList = new Dictionary<int, TargetBase>();

		int key = 0;
		// Normal mode emits one entry per target, in dictionary order, with keys 0 to n-1.
		if (multiLockType == MultiLockType.Normal)
		{
			foreach (KeyValuePair<int, MultiTarget> data in targetList)
			{
				infoList.Add(key,data.Value.target);
				++key;
			}
		}
		else if (multiLockType == MultiLockType.Overlap)
		{
			// Overlapの場合はマルチターゲットにあるロックオン数分ロックオン判定を出す
			int count = 0;

			// 最大カウント数を取得
			foreach (KeyValuePair<int, MultiTarget> data in targetList)
			{
				if (count < data.Value.count)
				{
					count = data.Value.count;
				}
			}
			// Overlap mode emits targets round-robin, one pass per count. Example: A with 2 and B
			// with 1 gives 0:A, 1:B, 2:A.
			for (int i = 0; i < count; ++i)
			{
				foreach (KeyValuePair<int, MultiTarget> data in targetList)
				{
					if (i < data.Value.count)
					{
						infoList.Add(key, data.Value.target);
						++key;
					}
				}
			}
		}
		
		return infoList;
	}

	//!< マルチターゲット対象の捜索処理.
	private List<TargetBase> getIgnoreMultiList()
	{
		List<TargetBase> ignoreList = new List<TargetBase>();

		// Normal mode never re-locks a target, so every listed target is excluded from the search.
		if (multiLockType_ == MultiLockType.Normal)
		{
			foreach (KeyValuePair<int, MultiTarget> data in multiTargetList_)
			{
				TargetBase target = data.Value.target;
				if (!ignoreList.Contains(target))
				{
					ignoreList.Add(target);
				}
			}
		}
		else if(multiLockType_ == MultiLockType.Overlap)
		{
			// Overlapの場合はマルチターゲットにあるロックオン数分ロックオン判定を出す
			int count = 0;

			// 最大カウント数を取得
			foreach (KeyValuePair<int, MultiTarget> data in multiTargetList_)
			{
				if (count < data.Value.count)
				{
					count = data.Value.count;
				}
			}

			// 最大カウント数に逹しているターゲットは除外
			foreach (KeyValuePair<int, MultiTarget> data in multiTargetList_)
			{
				// Overlap mode excludes only targets at the highest count. Example: A with 2 and B
				// with 1 excludes A only; if every target is at 1, all are excluded and new
				// targets come first.
				if (count <= data.Value.count)
				{
					ignoreList.Add(data.Value.target);
				}
			}
		}

		return ignoreList;
	}

	//! ターゲットリストの追加用
	private void addMultiTarget(TargetBase target)
	{
		int key = target.GetHashCode();
		if (!multiTargetList_.ContainsKey(key))
		{
			multiTargetList_.Add(key, new MultiTarget(target));
		}
		// The increment runs for new entries too, so a first lock is recorded as 1.
		multiTargetList_[key].inc();
	}

	//! マルチロックオン更新
	//! シングルロックオン対象orマルチロックオンに所属している対象を、重複しない形で設定
	private void updateMultiTarget()
	{
		if (enableMultiLock_)
		{
			UnitMainCtrl mainCtrl = parentUnit_.MainCtrl;
			if (null != mainCtrl)
			{
				bool enableTargetReset = false;
				int count = this.countMultiTarget();

				// マルチターゲットのリストを更新
				updateMultiTargetList();

				// マルチターゲットのリストにカウント1以上のターゲットがいない時はシングルターゲットをリセット
				if ((null == primaryTarget_) && (this.countMultiTarget() == 0))
				{
					enableTargetReset = true;
					chargeRetarget();
				}

				// 主力ターゲットがいる状態でロックオンカウントが最大カウントに逹していないならターゲットを毎時探す
				if ((null != primaryTarget_) && (this.countMultiTarget() < maxTargetCount_))
				{
					if (keepMultiLock_ == false)
					{
						// With keepMultiLock_ set, the timer stops, so no new attempt happens
						// until the flag is cleared.
						targetTime_ += Common.AppTime.DeltaTime;
					}

					if (targetDelay_ <= targetTime_)
					{
						// Zeroed even when nothing is found. Example: a delay of 0.1 at 60 updates
						// per second gives about one attempt every six or seven updates.
						targetTime_ = 0f;

						// マルチロックオン対象を探す
						float _targetDist = 0f;		// いらない距離が出来ちゃうのは仕様

						// Centred on the primary target and limited to targetRange_; the primary
						// target itself can be returned and counted.
						TargetBase target = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
																				// player: Player | Defense
																				UnitManager.Targetable.Default,
																				primaryTarget_.transform.position,
																				targetRange_,
																				out _targetDist,
																				getIgnoreMultiList(),
																				true, true, false, true);

						if (null != target)
						{
							addMultiTarget(target);

							if (UnitManager.Instance.isCurrentPlayer(parentUnit_))
							{
								// プライマリターゲットじゃない時はカーソルを生成
								if (target != primaryTarget_)
								{
									BattleUI.BattleUICtrl.Instance.LockCtrl.createSubLockCursor(parentUnit_, target);
								}

								// Plays one sound while the count is still below the maximum and
								// the other when this lock reaches it.
								parentUnit_.playSE((maxTargetCount_ > this.countMultiTarget()) ? "se_0021" : "se_lockon_complete_01", false);
							}
						}
						// ダブルロックオンの場合はオーバーラップ設定を行う。
						else if (multiLockType_ == MultiLockType.Overlap)
						{
							// The retry passes an empty ignore list, so when every nearby target
							// is excluded, an already-locked target receives another count.
							target = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
																		 // player: Player | Defense
																		 UnitManager.Targetable.Default,
																		 primaryTarget_.transform.position,
																		 targetRange_,
																		 out _targetDist,
																		 new List<TargetBase>(),
																		 true, true, false, true);

							// Overlapの場合、リストにないものは初めての判定を出す
							if (null != target)
							{
								addMultiTarget(target);

								if (UnitManager.Instance.isCurrentPlayer(parentUnit_))
								{
									// プライマリターゲットじゃない時はカーソルを生成
									if (target != primaryTarget_)
									{
										BattleUI.BattleUICtrl.Instance.LockCtrl.createSubLockCursor(parentUnit_, target);
									}

									parentUnit_.playSE((maxTargetCount_ > this.countMultiTarget()) ? "se_0021" : "se_lockon_complete_01", false);
								}
							}
						}
					}
				}
			}
		}
	}

	//! 座標補正
	//! あと少し近づけたいねん。
	private void updateOverlapPosition()
	{
		// Uses targetDist_ from the last search or distance check.
		if(UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
		{
			// プライマリターゲットが存在しており、ターゲット距離がオーバーラップ距離制限より小さい場合のみ動く
			if (null != this.primaryTarget_ && this.targetDist_ < overlapLimitRange_)
			{
				// Moves the unit backward by overlapLimitRange_. Example: a distance of 0.1 below
				// 0.125 moves the unit 0.125 back. This repeats on every update while the distance
				// stays under the limit.
				this.parentUnit_.transform.position = parentUnit_.transform.position + (parentUnit_.transform.forward * (overlapLimitRange_ * -1f));
			}
		}
	}



	//!< マルチターゲット対象の即時捜索処理.
	public Dictionary<int, MultiTarget> updateMultiTargeImmediate(int maxTargetCount, float targetRange, Vector3 offset, string id)
	{
	  // Fills a new dictionary and leaves multiTargetList_ untouched. It returns empty when there
	  // is no MainCtrl or primary target, or when the primary target is dead.
	  Dictionary<int, MultiTarget> targetList = new Dictionary<int, MultiTarget>();

		UnitMainCtrl mainCtrl = parentUnit_.MainCtrl;
		if (null != mainCtrl)
		{
			if (null != primaryTarget_)
			{
				//ターゲットが生きていることを確認する。
				if (primaryTarget_.getUnitBase().isAlive == false)
				{
					return targetList;
				}

				//普通は、lockしているターゲットを中心にターゲットを探す。
				Vector3 tmpTargetCenter = Vector3.zero;
				// 前方予測先を中心にロックする場合は、lockしているターゲットをプレイヤーに射影した位置から見たときのforwardがlockのサーチの中心になるように補正をかける。
				if (0.0f < offset.sqrMagnitude)
				{
					Vector3 diff = primaryTarget_.transform.position - parentUnit_.transform.position;

					Quaternion quaternion = Quaternion.FromToRotation (Vector3.forward, diff);
					// The offset is rotated from world forward to the direction toward the primary
					// target. Example: offset (0,0,2) with the target straight along +x gives a
					// search centre shifted by (2,0,0).
					tmpTargetCenter = quaternion * offset;
				}

				List<TargetBase> ignoreList =new List<TargetBase>();

				// The loop ends when the returned targetList is full or no new target is found. It
				// fills only that list, and the ignore list built from it keeps each pass finding
				// a new target.
				while(targetList.Count < maxTargetCount)
				{
					float targetDist = 0;
                    ignoreList.Clear();

					//無視リストを作成.
					foreach (var data in targetList)
					{
						if(ignoreList.Contains(data.Value.target) == false)
						{
							ignoreList.Add(data.Value.target);
						}
					}

					TargetBase target = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
																			// player: Player | Defense
																			UnitManager.Targetable.Default,
																			primaryTarget_.transform.position+tmpTargetCenter,
																			targetRange,
																			out targetDist,
																			ignoreList,
																			true, true, false, true);

					// 範囲内にターゲットがいれば
					if(null != target)
					{
						int key = target.GetHashCode();

						// マルチターゲットのリスト検索.
						if(!targetList.ContainsKey(key))
						{
							// Each found target is excluded on the next pass, so every entry ends
							// with a count of 1.
							targetList.Add(key, new MultiTarget(target));
						}
						targetList[key].inc();

						if (target != primaryTarget_)
						{
							// A cursor is created only when no other immediate search already
							// holds this target. The claim is raised through the parent unit's
							// LockCtrl.
							if (tmpMultiTargetList_.ContainsKey(key) == false)
							{
								BattleUI.BattleUICtrl.Instance.LockCtrl.createSubLockCursor(parentUnit_, target);	

							}
							parentUnit_.LockCtrl.addTmpMultiTarget (key);
						}
					}
					else 
					{ break; }
				}
			}	
		}

		return targetList;
	}

	/// <summary>
	/// Releases the claims from one updateMultiTargeImmediate result. Keys that were never added
	/// are ignored by removeTmpMultiTarget.
	/// </summary>
	public void finishMutliTargetImmediate(Dictionary<int, MultiTarget> targetList)
	{
		foreach (var data in targetList)
		{
			removeTmpMultiTarget (data.Key);
		}
	}

	/// <summary>
	/// Fills the persistent list around the primary target until it holds maxTargetCount distinct
	/// targets or a search finds nothing. It creates a cursor for each non-primary target, with no
	/// current-player check and no sound.
	/// </summary>
	public void updateMultiTargetRT(int maxTargetCount, float targetRange)
	{
		UnitMainCtrl mainCtrl = parentUnit_.MainCtrl;
		if (null != mainCtrl)
		{
			if (null != primaryTarget_)
			{
				//ターゲットが生きていることを確認する。
				if (primaryTarget_.getUnitBase().isAlive == false)
				{
					return;
				}

				//普通は、lockしているターゲットを中心にターゲットを探す。
				Vector3 tmpTargetCenter = Vector3.zero;

				while (multiTargetList_.Count < maxTargetCount)
				{
					float targetDist = 0;
					TargetBase target = UnitManager.Instance.findTargetNear(UnitManager.Type.Player,
																			// player: Player | Defense
																			UnitManager.Targetable.Default,
																			primaryTarget_.transform.position + tmpTargetCenter,
																			targetRange,
																			out targetDist,
																			getIgnoreMultiList(),
																			true, true, false, true);

					// 範囲内にターゲットがいれば
					if (null != target)
					{
						addMultiTarget(target);
						// プライマリターゲットじゃない時はカーソルを生成
						if (target != primaryTarget_)
						{
							BattleUI.BattleUICtrl.Instance.LockCtrl.createSubLockCursor(parentUnit_, target);
						}
					}
					else
					{
						break;
					}
				}
			}
		}
	}

	//!< ターゲット再ロックオン（リセット）.
	public void chargeRetarget()
	{
		// Only the multi-lock entries are cleared; the primary target is kept.
		multiTargetList_.Clear();
	}

	public void setLockTarget(string targetId, bool searchFromPlayers = false)
	{
		// Resolved now; a lookup that finds nothing cancels any pending request. The request is
		// never immediate.
		setLockTarget(searchFromPlayers ? UnitManager.Instance.findPlayerTarget(targetId) : UnitManager.Instance.findEnemyTarget(targetId), false);
	}

	public string getLockTargetId()
	{
		// May return the id of a pending request instead of the primary target.
		TargetBase primaryTarget = getLockTarget();

		if(null != primaryTarget)
		{
			return primaryTarget.id;
		}

		return string.Empty;
	}

	private void updateBuffParams()
	{
		if(IsBuffParamDirty == false) { return; }
		IsBuffParamDirty = false;

		// Runs only while the dirty flag is set, so buff changes apply only after something marks
		// it.
		var buffParams = this.parentUnit_.getBattleParam().buffParams;
		var bonus = buffParams.multiLockDelayPct;

		//------- 通常射撃連射中に SpAlt になった場合の特殊処理
		if ((null != this.parentUnit_.ActionCtrl) &&
			(this.parentUnit_.ActionCtrl.getShotCtrl().IsExecSpAltShot == true))
		{
			// While a SpAlt shot runs during normal rapid fire, the delay bonus is ignored and the
			// base delay is used.
			bonus = 0.0f;
		}
		//-------

		this.targetDelay_ = SkillDetail.calcTotalPercentAdding(this.baseTargetDelay_, bonus, 0.0f);
		// Clamps the result so the delay is never negative.
		this.targetDelay_ = Mathf.Max(0.0f, this.targetDelay_);
	}


	//! bestTarget取得関数
	public TargetBase getLockTargetAlias()
	{
		//! String攻撃用にエイリアス切り替え用の対象が存在する場合はそちらを返却
		if (null != primaryTargetAlias_)
		{
			return primaryTargetAlias_;
		}

		//! エイリアス用の対象がいない場合は通常のロック対象を返却
		return getLockTarget();
	}

	//! bestTarget座標＆ターゲットサイズを、クラスにもセットする。
	public void setLastTargetAlias(Vector3 position, float radius)
	{
		lastTargetAliasPosition_ = position;
		lastTargetAliasRadius_ = radius;
	}

	//! 最終ターゲットの位置を取得.
	public Vector3 getLastTargetPositionAlias()
	{
		//! String攻撃用にエイリアス切り替え用の対象が存在する場合はそちらを返却
		if (null != primaryTargetAlias_)
		{
			return lastTargetAliasPosition_;
		}

		//! エイリアス用の対象がいない場合は通常のロック対象を返却
		return getLastTargetPosition();
	}

	//! ターゲットまでの距離を取得
	public float getTargetDistAlias()
	{
		//! String攻撃用にエイリアス切り替え用の対象が存在する場合はそちらを返却
		if (null != primaryTargetAlias_)
		{
			return targetDistAlias_;
		}

		//! エイリアス用の対象がいない場合は通常のロック対象を返却
		return getTargetDist();
	}





	/// <summary>
	/// Each call adds one claim per hash; removeTmpMultiTarget removes the entry once its claims
	/// drop to zero.
	/// </summary>
	public void addTmpMultiTarget(int hash)
	{
		if(tmpMultiTargetList_.ContainsKey(hash))
		{ tmpMultiTargetList_[hash] += 1; }
		else
		{ tmpMultiTargetList_.Add(hash, 1); }
	}

	/// <summary>
	/// Hashes that are not present are ignored.
	/// </summary>
	public void removeTmpMultiTarget(int hash)
	{
		if(tmpMultiTargetList_.ContainsKey(hash))
		{
			tmpMultiTargetList_[hash] -= 1;
			if(tmpMultiTargetList_[hash] <= 0)
			{ tmpMultiTargetList_.Remove(hash); }
		}
	}

	public void clearTmpMultiTarget()
	{
		// Drops every temporary claim, whatever its count.
		tmpMultiTargetList_.Clear();
	}
}
