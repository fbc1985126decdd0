/*
 * Tracks one unit's status effects, from build-up gauges to active statuses. Hits add table
 * values, scaled by resistance, to a per-status gauge. Each frame, a gauge at or over its
 * threshold activates the status unless an SP skill delays it, and gauges below it decay.
 * Activation weighs priority against active statuses of the same category and type, builds the
 * matching BadStatusBase subclass, syncs it to other clients unless it came from the network, and
 * raises that status's threshold. Active statuses are updated every frame and removed with reset
 * then remove once inactive. Static caches hold table rows shared by all units.
 */
using BattleUI;

using Common;
using Common.Network;

using ParameterTable;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステータス異常制御.
/// </summary>
public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and keyed by table hash; cleared only by clearCache.
	/// </summary>
	private static Dictionary<uint, BadStatusParam> badStatusParamsCache_ = new Dictionary<uint, BadStatusParam>();
	/// <summary>
	/// Shared cache of resist lists; the same List objects are returned to every caller.
	/// </summary>
	private static Dictionary<uint, List<KeyValuePair<int, float>>> resistKeyValueListCache_ = new Dictionary<uint, List<KeyValuePair<int, float>>>();

    public delegate void ActivateCallback( string statusId );
	public delegate void DisactivateCallback( string statusId );

	/// <summary>
	/// Blow parameters handed to BlowOut.setup and sent with player sync packets.
	/// </summary>
	public struct ExParam
	{
		public float blowTime;
		public float blowForce;
		public Vector3 blowVector;

		public ExParam( float bt, float bf, ref Vector3 bv )
		{
			blowTime = bt;
			blowForce = bf;
			blowVector = bv;
		}
	}

	/// <summary>
	/// Taken from the same GameObject in Start; methods that use it need Start to have run.
	/// </summary>
	private UnitBase parentUnit_;
	/// <summary>
	/// Build-up gauge per statusId; reaching getActivateThreshold triggers the status.
	/// </summary>
	private Dictionary<string, float> wreakValueList_ = new Dictionary<string, float>();
	/// <summary>
	/// At most one active status per statusId.
	/// </summary>
	private Dictionary<string, BadStatusBase> activeBadStatusList_ = new Dictionary<string, BadStatusBase>();
	/// <summary>
	/// Id hash of the last unit whose bullet added to each status gauge.
	/// </summary>
	private Dictionary<string, uint> lastGivenObjIdHash_ = new Dictionary<string, uint>();

	/// <summary>
	/// Threshold used until a status has fired; replaced from BattleDefines in Start.
	/// </summary>
	private float defaultActivateThreshold_ = 100.0f;
	/// <summary>
	/// Per-status threshold, raised after each activation; absent entries use the default.
	/// </summary>
	private Dictionary<string, float> activateThresholdList_ = new Dictionary<string, float>();

	/// <summary>
	/// Reused scratch lists for loops that must not change a dictionary while enumerating it.
	/// </summary>
	private Container.ObjectPool<List<string>> tmpStrListPool_;

	/// <summary>
	/// Last captured blow values; only calcWreakValue and receiveBadStatus set them, and they are
	/// read when any status activates.
	/// </summary>
	private Vector3 blowVector_ = Vector3.zero;
	private float blowTime_;
	private float blowForce_;

	/// <summary>
	/// Scratch list of active entries under the two action keys, rebuilt each updateBadStatus.
	/// </summary>
	private List<BadStatusBase> actionBadList_ = new List<BadStatusBase>();

	// staticだとDB.iReloadDataによって過去への参照が残ってしまうのでnormalに修正.
	private UIStatusIconCtrl statusIconCtrl_;

	/// <summary>
	/// Read from BattleDefines; when true, action statuses also cancel executing skills.
	/// </summary>
	private bool badstatusSkillReset_ = false;

	public bool BadStatusSkillReset { get { return badstatusSkillReset_; } }

	/// <summary>
	/// The pool is built in Awake, so it is ready before Start or any damage call.
	/// </summary>
	void Awake()
	{
		// Pool sized 4; its factory makes string lists with room for 32 entries.
		tmpStrListPool_ = new Container.ObjectPool<List<string>>( 4, null, ( i ) => { return new List<string>( 32 ); } );
	}

	// Use this for initialization
	void Start()
	{
		// Defines may be missing, in which case the default threshold of 100 and the false
		// skill-reset flag stay.
		this.parentUnit_ = this.GetComponent<UnitBase>();

		BattleDefines defines = Battle.Instance.Defines;

		if( null != defines )
		{
			defaultActivateThreshold_ = defines.getValue( "badStatusActivateThreshold" );

			// Any non-zero value turns skill reset on.
			badstatusSkillReset_ = ( 0 == (int)defines.getValue( "badStatusSkillReset" ) ) ? false : true;
		}
	}

	public bool EnableUpdate { get; set; } = true;

	/// <summary>
	/// Picks whose battle params supply resistances: the hit child unit for link types that ask for
	/// it, else the parent.
	/// </summary>
	public static UnitBattleParam getBattleParam( UnitBase parentUnit, CollisionManager.AdditionalInfo additionalInfo )
	{
		CollisionManager.HitResponseObject hrObj = additionalInfo.hrObj;

		EnemyLinkType linkType = hrObj.getLinkType();

		// Falls back to the parent when the link type does not read from the child or the hit
		// object is not a UnitBase.
		if( !EnemyLinkTypeHelepr.isGetBattleParamFromChild( linkType ) )
		{
			return parentUnit.getBattleParam();
		}

		UnitBase unit = ( additionalInfo.hrObj as UnitBase );

		if( null == unit )
		{
			return parentUnit.getBattleParam();
		}

		return unit.getBattleParam();
	}

	/// <summary>
	/// 攻撃を受けた時の処理
	/// </summary>
	public void onDamage( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
	{
		// In online play, a unit whose MainCtrl is a receiver builds no gauge; the status arrives
		// through receiveBadStatus instead.
		if( Battle.Instance.IsOnlineMode && null != parentUnit_ && null != parentUnit_.MainCtrl && parentUnit_.MainCtrl.Receiver )
		{
			return;
		}

		if( null == bullet )
		{
			return;
		}

		// Table values for the bullet's wreak id, scaled by the link damage ratio; an unknown id
		// gives an empty list.
		Dictionary<string, float> wreak = createWreakList( bullet.BadStatusWreak, additionalInfo.linkDamageRatio );

		// リンク攻撃と本体で耐性値が変わらないため、最初のパラメータのみを編集して使用する
		// そのあと減少ステータスログ書き出しに耐性値が欲しいためgetBattleParam().getBadStatusResistList()したままにしている
		Dictionary<int, float> resist = getBattleParam( parentUnit_, additionalInfo ).getBadStatusResistList();

		// スキルで状態異常ランクが変動する場合を考慮する.
		addSkillWreakValue( wreak, bullet.BadstatusWreakListAdd, 1.0f );
		// The damage-ratio list is scaled by the bullet's damage ratio before merging; the first
		// list is added unscaled.
		addSkillWreakValue( wreak, bullet.BadstatusWreakListDamageRatioAdd, bullet.getDamageRatio() );

		// Runs only after both skill lists are merged, so resistance applies to the total.
		calcWreakValue( wreak, resist, bullet );
	}

	/// <summary>
	/// Adds each status's value, after decay and resistance, to its gauge and records who applied
	/// it.
	/// </summary>
	private void calcWreakValue( Dictionary<string, float> wreakList, Dictionary<int, float> resistList, BulletBase bullet )
	{
		foreach( var i in wreakList )
		{
			string statusId = i.Key;

			// すでに状態異常になっていたら加算しない.
			if( activeBadStatusList_.ContainsKey( statusId ) )
			{
				// Statuses already active gain nothing, so a gauge cannot rise during its own
				// status.
				continue;
			}

			float wreakValue = i.Value;

			// Falls further with the bullet's decay ratio.
			wreakValue *= bullet.calcDecayBadstatusRatio();

			float resistValue = 0.0f;

			int badstatusCategoryValue = getCategoryTypeValueFromStatusId( statusId );

			// The resistance table is keyed by the combined category-type value; an absent key
			// leaves 0.
			resistList.TryGetValue( badstatusCategoryValue, out resistValue );

			// Skill buffs add to the table resistance; 40 raw with 0.25 resistance adds 30, and
			// resistance of 1 or more adds 0.
			resistValue += getSkillResistValue( badstatusCategoryValue );

			// 積算する.
			addWreakValue( statusId, Mathf.Max( 0.0f, ( wreakValue - ( wreakValue * resistValue ) ) ) );

			// Recorded even when the added value is 0.
			setLastGivenBadstatusObjIdHash( statusId, bullet.getOwnerUnit() );

			// 吹き飛ばし情報の考慮.
			BadStatusParam param = getBadStatusParam( statusId );
            // Blow values are captured only for category 0 statuses with blowOut set, and stay
            // until the next capture.
            if ( null != param && 0 == param.category && param.blowOut )
            {
                blowTime_ = bullet.getBlowOutTime();

                blowForce_ = bullet.getBlowOutForce();

                blowVector_ = parentUnit_.getKnockBackVector();
            }
		}
	}

	/// <summary>
	/// Merges skillValue into baseValue, each entry times damageRatio, adding to an existing key or
	/// creating it.
	/// </summary>
	private static void addSkillWreakValue( Dictionary<string, float> baseValue, Dictionary<string, float> skillValue, float damageRatio = 1.0f )
	{
		if( null == skillValue || 0 == skillValue.Count )
		{
			return;
		}

		if( null == baseValue )
		{
			return;
		}

		float val;

		foreach( var i in skillValue )
		{
			// Existing key: 10 plus a skill value of 4 at ratio 0.5 gives 12.
			if( baseValue.TryGetValue( i.Key, out val ) )
			{
				( baseValue )[ i.Key ] = val + i.Value * damageRatio;
			}
			else
			{
				baseValue.Add( i.Key, i.Value * damageRatio );
			}
		}
	}

	/// <summary>
	/// Adds to the gauge and, while activation is locked, holds it just below its threshold.
	/// </summary>
	public void addWreakValue( string statusId, float value )
	{
		if( 0.0f == value )
		{
			return;
		}

		if( wreakValueList_.ContainsKey( statusId ) )
		{
			( wreakValueList_ )[ statusId ] = wreakValueList_[ statusId ] + value;
		}
		else
		{
			wreakValueList_.Add( statusId, value );
		}

		// threshold - 0.01 keeps the gauge below the threshold, so updateActivate will not fire
		// while the lock holds.
		float threshold = getActivateThreshold( statusId );

		// 発動が確定している状態異常はここにBreakしても発動しないように制限
		if( threshold <= wreakValueList_[ statusId ] && activateLockedValue( statusId ) )
		{
			( wreakValueList_ )[ statusId ] = threshold - 0.01f;
		}
	}

	/// <summary>
	/// Sets the gauge straight to a share of its threshold; percent 0.5 with threshold 100 gives
	/// 50.
	/// </summary>
	public void debugSetWreakValueByPercent( string statusId, float percent )
	{
		float threshold = getActivateThreshold( statusId );
		
		( wreakValueList_ )[ statusId ] = threshold * percent;
	}

	/// <summary>
	/// マスタースキルに設定された状態異常ランク値を取得する.
	/// </summary>
	protected float getSkillResistValue( int categoryType )
	{
		// The invalid combined value returns 0 with no lookup.
		if( -1 == categoryType )
		{
			return 0.0f;
		}

		// Reads the parent's own battle param, not a linked child's.
		UnitBattleParam battleParam = this.parentUnit_.getBattleParam();
		if( null == battleParam )
		{
			return 0.0f;
		}

		float resistValue = 0.0f;

		// 取得に成功したら返却する.
		if( battleParam.buffParams.badStatusResistList.TryGetValue( categoryType, out resistValue ) )
		{
			return resistValue;
		}

		return 0.0f;
	}

	/// <summary>
	/// マスタースキルに設定された状態異常ランク値を取得する.
	/// </summary>
	protected float getSkillResistValue( string statusId )
	{
		int categoryType = this.getCategoryTypeValueFromStatusId( statusId );

		return this.getSkillResistValue( categoryType );
	}

	/// <summary>
	/// Builds the combined category-type key from the status table row for statusId; an empty id
	/// gives -1.
	/// </summary>
	protected int getCategoryTypeValueFromStatusId( string statusId )
	{
		// statusIdの確認.
		if( string.IsNullOrEmpty( statusId ) )
		{
			return -1;
		}

		// 状態異常テーブルを取得する.
		string badStatusId = convertStatusIDToBadstatusId( statusId );
		// Looks the row up under the bst_-prefixed id that convertStatusIDToBadstatusId builds.
		BadstatusTableAccessor badstatusTableAccessor = Singleton<BadstatusTableAccessor>.Instance;

		// 該当の状態異常を構成する数値で計算した値を取得する.
		return combineBadstatusCategoryType( badstatusTableAccessor.getCategory( badStatusId ), badstatusTableAccessor.getType( badStatusId ) );
	}

    /// <summary>
    /// reset runs first, while parentUnit_ is still set, because the statuses' reset calls use it.
    /// </summary>
    private void OnDestroy()
    {
		this.reset();

		this.parentUnit_ = null;

		if( null != this.wreakValueList_ )
		{
			this.wreakValueList_.Clear();
		}

		this.wreakValueList_ = null;

		this.lastGivenObjIdHash_.Clear();
		this.lastGivenObjIdHash_ = null;

		if( null != this.activeBadStatusList_ )
		{
			// reset has already cleared this dictionary, so this loop only matters if reset did
			// not.
			foreach( var i in this.activeBadStatusList_ )
			{
				i.Value.onDestroy();
			}
			this.activeBadStatusList_.Clear();
		}

		this.activeBadStatusList_ = null;

		if( null != this.tmpStrListPool_ )
		{
			this.tmpStrListPool_.freeAll();
		}

		this.statusIconCtrl_ = null;

		if( null != activateThresholdList_ )
		{
			activateThresholdList_.Clear();
		}
		activateThresholdList_ = null;
	}

	/// <summary>
	/// 状態異常をぶつけた最後のオブジェクトIDハッシュ値をステータスIDに紐づけて更新.
	/// </summary>
	private void setLastGivenBadstatusObjIdHash( string statusId, UnitBase lastUnit )
	{
		// A bullet with no owner leaves the previous record in place.
		if( null == lastUnit )
		{
			return;
		}

	    this.lastGivenObjIdHash_[ statusId ] = lastUnit.objId.IdHash;
	}

	/// <summary>
	/// Skipped when units are updated by hand through the static debug flag; update must then be
	/// called directly.
	/// </summary>
	void Update()
	{
		if( UnitBase.debugUpdateComponentManual_g ) { return; }

		update();
	}

	/// <summary>
	/// Public so it can be called by hand; it does nothing while the component is disabled.
	/// </summary>
	public void update()
	{
		if( !enabled ) { return; }

		// Effect visibility syncs even when EnableUpdate is off.
		this.updateBadStatusEffect();

		// With EnableUpdate off, gauges neither fire nor decay and active statuses stop counting
		// down.
		if( EnableUpdate )
		{
			this.updateActivate();

			this.updateBadStatus();
		}
	}

	/// <summary>
	/// 状態異常の発動を管理する関数.
	/// </summary>
	private void updateActivate()
	{
		// With no gauges there is nothing to fire or decay.
		if( 0 == wreakValueList_.Count )
		{
			return;
		}

		// While the fast SP-skill check holds, full gauges are held back and capped below their
		// threshold.
		bool isSpSkillTimeActive = ( null != parentUnit_.SkillCtrl && parentUnit_.SkillCtrl.IsExecSpSkillFast ); // SPスキル中は直ちに図6びれない

		bool isActivated = false;

		// OnUpdate内でそのままwreakValueを操作するとエラーを起こすのでキャッシュして操作する.
		List<string> activateList = tmpStrListPool_.alloc();
		// Both lists come from the pool and are cleared, since a reused list may still hold old
		// keys.
		List<string> waitingList = tmpStrListPool_.alloc(); // SPスキル中は発動を待つ

		// Keys are gathered first and the dictionary is changed afterwards, which keeps the
		// enumeration valid.
		activateList.Clear();
		waitingList.Clear();

		// 状態異常を発動できるか調べる.
		foreach( var values in wreakValueList_ )
		{
			// Gauges at or over the threshold fire unless SP skill time is active; all others wait
			// and decay.
			float threshold = getActivateThreshold( values.Key );

			if( threshold <= values.Value )
			{
                // A full gauge waits during SP skill time and is capped below.
                if( isSpSkillTimeActive )
                {
					waitingList.Add( values.Key );
				}
                else
                {
					activateList.Add( values.Key );
				}
			}
			else
			{
				waitingList.Add( values.Key );
			}
		}

		// A gauge is zeroed whenever activateBadStatus returns true.
		for( int i = 0; i < activateList.Count; ++i )
		{
			string statusKey = activateList[ i ];

			// Returns false for a status that is already active, has no table row, or is blocked
			// by super armor; its gauge keeps its value.
			if( activateBadStatus( statusKey ) )
			{
				// 発動ポイントをリセットする.
				wreakValueList_[ statusKey ] = 0.0f;

				isActivated = true; 

			}
		}
		tmpStrListPool_.free( activateList );


		// Decay and the SP cap apply only to waiting keys.
		for( int i = 0; i < waitingList.Count; ++i )
		{
			string statusKey = waitingList[ i ];

			// A zero or missing ratio leaves the gauge untouched.
			float decRatio = getDecreaseRatio( statusKey );

			if( 0.0f < decRatio )
			{
				// 発動していないやつは減らす. 0以下にならないように、Maxをかけます.
				float value = wreakValueList_[ statusKey ];
				// Falls by a share of the threshold per second; threshold 100, ratio 0.1 and a
				// 0.016 frame take 0.16, never below 0.
				wreakValueList_[ statusKey ] = Mathf.Max( 0.0f, value - getActivateThreshold( statusKey ) * decRatio * AppTime.DeltaTime );
			}

            // Applied after decay, so the gauge can never fire during the SP skill.
            if( isSpSkillTimeActive )
            {
                // SPスキル中はしきい値から1を引いたものを最大値とする.
				float val = getActivateThreshold( statusKey );
				float value = wreakValueList_[ statusKey ];
				// Threshold 100 caps the gauge at 99.
				wreakValueList_[  statusKey  ] = Mathf.Min( value, val - 1.0f );
            }
		}

		tmpStrListPool_.free( waitingList );

		// 何かしら状態異常を発動していたら発動時のゲージボイスを流す.
		if( isActivated )
		{
			// One voice call per frame, however many statuses fired.
			UnitVoiceManager.Instance.receiceBadStatus( parentUnit_ );
		}
	}

	/// <summary>
	/// True while an SP skill runs, or for ACTION statuses while the unit has super armor;
	/// addWreakValue then holds the gauge below its threshold.
	/// </summary>
	private bool activateLockedValue( string statusId )
	{
		// OverDriveだったら停止しない
		if( null != parentUnit_.SkillCtrl && parentUnit_.SkillCtrl.IsExecSpSkill )
		{
			return true;
		}

		// botStatusの停止系かチェック
		BadStatusParam bstParam = getBadStatusParam( statusId );

		// The super-armor rule applies only to ACTION statuses.
		if( null != bstParam && bstParam.category == (int)CollisionDefine.BadStatusCategoryType.ACTION )
		{
			UnitMainCtrl mainCtrl = this.parentUnit_.MainCtrl;
			if( null != mainCtrl )
			{
				if( mainCtrl.isSuperArmor() )
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns false when statusId is already active, has no table row, or is blocked by super
	/// armor. Otherwise it returns true, even when a higher-priority status kept the new one out,
	/// so the caller still zeroes its gauge.
	/// </summary>
	public bool activateBadStatus( string statusId, bool isSyncExecute = false )
	{
		// 発動中の状態異常取得
		if( !activeBadStatusList_.ContainsKey( statusId ) )
		{
			// ステータス異常
			BadStatusParam param = getBadStatusParam( statusId );
			// A status with no table row is not activated.
			if( null != param )
			{
				// Network-synced calls skip the super-armor check, since the sender already
				// decided.
				if( param.category == (int)CollisionDefine.BadStatusCategoryType.ACTION && !isSyncExecute )
				{
					UnitMainCtrl mainCtrl = this.parentUnit_.MainCtrl;
					if( null != mainCtrl )
					{
						if( mainCtrl.isSuperArmor() )
						{
							// Puts the gauge back just below the threshold, so it stays nearly
							// full and can fire once super armor ends.
							float threshold = getActivateThreshold( statusId );
							( wreakValueList_ )[ statusId ] = threshold - 0.01f;
							return false;
						}
					}
				}

				//-----------------------------
				// 優先度しだいで既存状態異常を上書き
				List<string> activatedStatusList = tmpStrListPool_.alloc();
				// Collected before any removal so activeBadStatusList_ is not changed while it is
				// enumerated.
				activatedStatusList.Clear();

				// 発動中の状態異常から検索
				foreach( var x in activeBadStatusList_ )
				{
					// Any active status with the same category and type as the newcomer counts as
					// a rival.
					if( x.Value.checkCategory( param ) )
					{
						// 同じカテゴリー、同じタイプの状態異常の場合
						activatedStatusList.Add( x.Key );
					}
				}

				// True means the newcomer may be set up; one rival of equal or higher priority
				// sets it false.
				bool reject = true;
				{
					List<string> tmpStatusList = tmpStrListPool_.alloc();
					tmpStatusList.Clear();

					// With no rivals, nothing is removed and the newcomer is set up.
					if( 0 == activatedStatusList.Count )
					{
						// 同カテゴリの状態異常が発動中でないので、上書かない.
					}
					else
					{
						// 同カテゴリの発動中状態異常と戦う
						for( int j = 0; j < activatedStatusList.Count; j++ )
						{
							string statusKey = activatedStatusList[ j ];
							BadStatusBase activated = activeBadStatusList_[ statusKey ];

							// Newcomer priority 5 against rivals of 3 and 7: the 3 is removed, the
							// 7 stays, and the newcomer is not set up.
							if( activated.checkPriority( param ) )
							{
								// 攻撃してきたものが優先度が高いので、この状態異常をリストから置き換える.
								tmpStatusList.Add( statusKey );
							}
							else
							{
								// 勝てないので流す
								reject = false;
							}
						}
					}

					// Lower-priority rivals are removed even when another rival blocks the
					// newcomer.
					for( int i = 0; i < tmpStatusList.Count; ++i )
					{
						string statusKey = tmpStatusList[ i ];

						activeBadStatusList_[ statusKey ].reset( parentUnit_ );
						activeBadStatusList_[ statusKey ].remove( parentUnit_ );
						activeBadStatusList_.Remove( statusKey );
					}

					// Set up only when no rival had equal or higher priority.
					if( reject )
					{
						// Uses the last captured blow values, so a non-blow status also carries
						// whatever was stored.
						var exParam = new ExParam( blowTime_, blowForce_, ref blowVector_ );

						// 発動可能.
						setupBadStatus( param, ref exParam);

						// クライアントだったらサーバーに送ってサーバー上で動作させる.
						// ゲスト時に状態異常判定と他クライアントへの通知はサーバーしか行わないので送る必要がない.
						if( !isSyncExecute )
						{
							// Statuses received from the network are not sent back out.
							this.requestBadStatus( param, ref exParam );
						}

						// 発動ごとにしきい値を増やす
						addActivateThreshold( statusId );
					}

					tmpStrListPool_.free( tmpStatusList );
					tmpStrListPool_.free( activatedStatusList );

					// Reached with true whether or not the newcomer was set up.
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 他クライアントに状態異常発動を通知する.
	/// </summary>
	private void requestBadStatus( BadStatusParam param, ref ExParam exParam )
	{
		// Units with SynchronizedObject2 send the player packet with blow values; others send the
		// enemy packet with only the table hash.
		SynchronizedObject2 syncObj = GetComponent<SynchronizedObject2>();

		if( null != syncObj )
		{
			syncObj.requestBadStatus( param.statusId, exParam.blowForce, exParam.blowTime, exParam.blowVector );
		}
		else
		{
			this.requestEnemyBadStatus( param.id );
		}
	}

	/// <summary>
	/// 他クライアントに状態異常発動を通知する.
	/// </summary>
	private void requestEnemyBadStatus( string badstatusId )
	{
		// Nothing is sent without an id or without a Synchronizer2.
		if( string.IsNullOrEmpty( badstatusId ) )
		{
			return;
		}

		// 他クライアントに通知する.
		Synchronizer2 syncer = Synchronizer2.Instance;
		if( null == syncer ) { return; }

		BadstatusTableAccessor accessor = Singleton<BadstatusTableAccessor>.Instance;

		// The receiver turns sheetId back into a statusId with getStatusId.
		EnemyBadStatusPacket p = new EnemyBadStatusPacket()
		{
			sheetId = accessor.getHashFromKey( badstatusId ),
			target = this.parentUnit_.objId
		};

		syncer.requestEnemyBadStatus( p );
	}

	/// <summary>
	/// 友方プレイヤーの状態異常を受け取る関数.
	/// </summary>
	public void receiveBadStatus( PlayerBadStatusPacket packet )
	{
		// Blow values are stored first because activateBadStatus reads them when building ExParam.
		blowTime_ = packet.blowTime;
		blowForce_ = packet.blowForce;
		blowVector_ = packet.blowVector;

		this.activateBadStatus( packet.statusId, true );
	}

	/// <summary>
	/// 敵の状態異常を受け取る関数.
	/// </summary>
	public void receiveEnemyBadStatus( EnemyBadStatusPacket packet )
	{
		// A missing packet, a zero hash or a hash not in the table is ignored.
		if( null == packet || 0u == packet.sheetId )
		{
			return;
		}

		string statusId = getStatusId( packet.sheetId );
		if( string.IsNullOrEmpty( statusId ) )
		{
			return;
		}

		this.activateBadStatus( statusId, true );
	}

	/// <summary>
	/// Sets the status up at once with no gauge, priority, super-armor or network step; statusId
	/// must have a table row.
	/// </summary>
	public void forceActivateBadStatus( string statusId, ref ExParam exParam )
	{
		BadStatusParam param = getBadStatusParam( statusId );
		setupBadStatus( param, ref exParam );
	}

	/// <summary>
	/// ステータス異常の実行.
	/// </summary>
	private void setupBadStatus( BadStatusParam param, ref ExParam exParam  )
	{
		// Cleared only when an ADDITIONAL_TIME status finds nothing to extend, which also skips
		// the battle log.
		bool execBadstatus = true;

		string key = param.statusId;

		// Categories with no case create nothing, though the battle log is still written.
		switch( param.category )
		{
			case (int)CollisionDefine.BadStatusCategoryType.ACTION:
				{
					// blowOut chooses a BlowOut status, which needs ExParam, over a plain
					// ActionRestrict.
					if( !param.blowOut )
					{
						ActionRestrict restrict = new ActionRestrict();
						restrict.setup( parentUnit_, param, statusIconCtrl_ );
						this.updateBadStatusList( key, restrict );

						// The status motion is requested after setup, so it plays over the motions
						// stopped in setup.
						if( null != parentUnit_.AvatarCtrl && string.Empty != param.motionId )
						{
							parentUnit_.AvatarCtrl.requestAnim( param.motionId, true, false, 0.2f, false );
						}
					}
					else
					{
						// Same key as ActionRestrict, so one statusId is one or the other, never
						// both.
						BlowOut restrict = new BlowOut();
						restrict.setup( parentUnit_, param, ref exParam, statusIconCtrl_ );
						this.updateBadStatusList( key, restrict );

						if( null != parentUnit_.AvatarCtrl && string.Empty != param.motionId )
						{
							parentUnit_.AvatarCtrl.requestAnim( param.motionId, true, false, 0.2f, false );
						}
					}
				}
				break;
			case (int)CollisionDefine.BadStatusCategoryType.SLIP_DAMAGE:
				{
					SlipDamage status = new SlipDamage();
					status.setup( parentUnit_, param, statusIconCtrl_ );
					this.updateBadStatusList( key, status );
				}
				break;
			// The status object is stored before the skill is added, so the skill's number can be
			// written into it.
			case (int)CollisionDefine.BadStatusCategoryType.APPLY_SKILL:
				{
					ApplySkill status = new ApplySkill();
					status.setup( parentUnit_, param, statusIconCtrl_ );
					this.updateBadStatusList( key, status );

					// スキル発動
					if( null != parentUnit_.SkillCtrl && string.Empty != param.skillId )
					{
                        // The granted skill lasts param.time.
                        status.BuffUniqueNumber = this.parentUnit_.SkillCtrl.addSystemSkill( param.skillId, param.time, false );
					}
				}
				break;
			case (int)CollisionDefine.BadStatusCategoryType.ADDITIONAL_TIME:
				{
					// A zero interval means nothing to add; the case ends with no status and the
					// log is still written.
					if( 0f == param.damageInterval )
					{
						break;
					}

					//延長処理.
					int category = 0;
					int statusType = 0;
					// The damage field carries a combined key; 100446 splits into category 10 and
					// type 446.
					divideBadstatusCategoryType( (int)param.damage, out category, out statusType );

					// Fails when no active status matches, the time is 0 or the target category is
					// ADDITIONAL_TIME; no status and no log follow.
					if( !this.addTimeActivateBadstatus( category, statusType, param.damageInterval ) )
					{
						execBadstatus = false;
						break;
					}

					AdditionalTime status = new AdditionalTime();
					status.setup( parentUnit_, param, statusIconCtrl_ );
					this.updateBadStatusList( key, status );
				}
				break;
		}

		// Logged for every category except an ADDITIONAL_TIME status that found nothing to extend.
		if( execBadstatus )
		{
			takeOnBattleLog( param );
		}
	}

	/// <summary>
	/// Stores a newly set-up status under its statusId; only the branch for an absent key adds it
	/// to activeBadStatusList_.
	/// </summary>
	private void updateBadStatusList( string key, BadStatusBase status )
	{
		BadStatusBase activeStatus = null;

		if( activeBadStatusList_.TryGetValue( key, out activeStatus ) )
		{
			activeStatus = status;
		}
		else
		{
			activeBadStatusList_.Add( key, status );
		}
	}

	/// <summary>
	/// 状態異常の更新.
	/// </summary>
	private void updateBadStatus()
	{
		// Nothing to update when no status is active.
		if( 0 == activeBadStatusList_.Count )
		{ 
			return;
		}

		bool isUpdated = false;

		bool isRemoved = false;

		// Rebuilt each call so it holds only this frame's still-active action entries.
		actionBadList_.Clear();

		// Expired keys are collected and removed after the loop so the dictionary is not changed
		// during enumeration.
		List<string> resetStatusList = tmpStrListPool_.alloc();
		resetStatusList.Clear();

		foreach( var values in activeBadStatusList_ )
		{
			BadStatusBase active = values.Value;

			// Each status's own update runs before its isActive check, so one that expires this
			// frame is removed in this same call.
			active.update( parentUnit_ );

			if( !active.isActive() )
			{
                resetStatusList.Add( values.Key );
                isRemoved = true;
			}
			else
			{
				// Only these two keys are tracked for the motion replay below.
				if( values.Key == "act_palz" || values.Key == "act_stun" )
				{
					isUpdated = true;

					actionBadList_.Add( active );
				}
			}

			if( 0 == activeBadStatusList_.Count )
			{
				resetStatusList.Clear();
				break;
			}
		}

		// reset then remove for each expired status, then it leaves the dictionary.
		for( int i = 0; i < resetStatusList.Count; ++i)
		{
			string statusKey = resetStatusList[ i ];

			activeBadStatusList_[ statusKey ].reset( parentUnit_ );
			activeBadStatusList_[ statusKey ].remove( parentUnit_ );
			activeBadStatusList_.Remove( statusKey );
		}


		// When any status expired and one of the tracked action statuses is still active, its
		// motion is requested again so it stays visible.
		if( isUpdated )
		{
			if( isRemoved )
			{
				for( int i = 0, Max = actionBadList_.Count; i < Max; i++ )
				{
					BadStatusBase actionBadItem = actionBadList_[ i ];

					// アクションが終了した時のモーション.
					string motionId = actionBadItem.getMotionId();
					if( null != parentUnit_.AvatarCtrl && string.Empty != motionId )
					{
						parentUnit_.AvatarCtrl.requestAnim( motionId, true, false, 0.2f, false );
					}
				}
			}
		}

		tmpStrListPool_.free( resetStatusList );
	}

	/// <summary>
	/// 継続Effectの表示制御.
	/// </summary>
	private void updateBadStatusEffect()
	{
		// Keeps each loop effect in step with the avatar's visibility every frame.
		if( null == activeBadStatusList_ || 0 == activeBadStatusList_.Count )
		{
			return;
		}

		foreach( var values in activeBadStatusList_ )
		{
			values.Value.updateLoopEffectVisible( parentUnit_ );
		}

	}

	/// <summary>
	/// Collects keys in the container whose table row has this category and type, then calls
	/// execFunc on each after enumeration ends, so execFunc may change the container.
	/// </summary>
	protected void executeSameCategoryTypeStatusIdList<TValue>( int category, int bstType, Dictionary<string, TValue> statusIDContainer, Action<string> execFunc )
	{
		// A negative category or type matches nothing.
		if( 0 > category || 0 > bstType )
		{
			return;
		}

		if( null == execFunc )
		{
			return;
		}

		BadstatusTableAccessor accessor = Singleton<BadstatusTableAccessor>.Instance;

		string convertBadstatusID = string.Empty;
		int setCategory = 0, setType = 0;

		// Keys without a table row are skipped.
		List<string> functionIDs = new List<string>();

		// 満たしている条件のステータスIDを集める
		foreach( KeyValuePair<string, TValue> values in statusIDContainer )
		{
			convertBadstatusID = convertStatusIDToBadstatusId( values.Key );

			if( !accessor.containsKey( convertBadstatusID ) )
			{
				continue;
			}

			setCategory = accessor.getCategory( convertBadstatusID );
			setType = accessor.getType( convertBadstatusID );

			if( setCategory != category || setType != bstType )
			{
				continue;
			}

			functionIDs.Add( values.Key );
		}

		// Runs after the enumeration above, which is why resetActiveBadStatus can remove entries
		// here.
		for( int i = 0; i < functionIDs.Count; ++i )
		{
			// アクション発行.
			execFunc( functionIDs[ i ] );
		}

		functionIDs.Clear();
	}

	/// <summary>
	/// Zeroes every gauge whose status has this category and type.
	/// </summary>
	public void resetWreakValue( int category, int bstType )
	{
		if( 0 == wreakValueList_.Count )
		{
			return;
		}

		this.executeSameCategoryTypeStatusIdList<float>( category, bstType, wreakValueList_, this.resetWreakValue );
	}

	/// <summary>
	/// Gauges are zeroed, not removed, so the key stays in the list.
	/// </summary>
	public void resetWreakValue( string statusId )
	{
		if( string.IsNullOrEmpty( statusId ) )
		{
			return;
		}

		if( !wreakValueList_.ContainsKey( statusId ) )
		{
			return;
		}

		( wreakValueList_ )[ statusId ] = 0.0f;
	}

	/// <summary>
	/// Ends every active status with this category and type through the per-id overload.
	/// </summary>
	public void resetActiveBadStatus( int category, int bstType )
	{
		if( 0 == activeBadStatusList_.Count )
		{
			return;
		}

		this.executeSameCategoryTypeStatusIdList<BadStatusBase>( category, bstType, activeBadStatusList_, this.resetActiveBadStatus );
	}

	/// <summary>
	/// Ends one active status the same way expiry does: reset, remove, then taken out of the
	/// dictionary.
	/// </summary>
	public void resetActiveBadStatus( string statusId )
	{
		if( string.IsNullOrEmpty( statusId ) )
		{
			return;
		}

		BadStatusBase status = null;

		if( activeBadStatusList_.TryGetValue( statusId, out status ) )
		{
			status.reset( parentUnit_ );
			status.remove( parentUnit_ );
			activeBadStatusList_.Remove( statusId );
		}
	}

	/// <summary>
	/// 外部から更新が必要な場合に使用. デバッグでの使用を想定.
	/// </summary>
	public void resetBadStatus( string statusId )
	{
		// Ends the active status and zeroes its gauge; activation thresholds are left as they are.
		this.resetActiveBadStatus( statusId );
		this.resetWreakValue( statusId );
	}

	/// <summary>
	/// 状態異常データのリセット.
	/// </summary>
	public void reset()
	{
		// Icons go first, while the statuses are still in the dictionary.
		removeIcons();

		wreakValueList_.Clear();
		lastGivenObjIdHash_.Clear();

		// Only reset is called on each status, not remove, before the list is emptied; thresholds
		// are kept.
		foreach( var values in activeBadStatusList_ )
		{
			values.Value.reset( parentUnit_ );
		}
		activeBadStatusList_.Clear();
	}

	/// <summary>
	/// 継続中の状態異常アイコンだけ停止.
	/// </summary>
	public void removeIcons()
	{
		// force is passed, but removeIcon stops every handle either way.
		foreach( var values in activeBadStatusList_ )
		{
			values.Value.removeIcon( parentUnit_, true );
		}
	}

	/// <summary>
	/// 継続中の状態異常アイコンのみ再開する.
	/// Remove済みの内容をリスタートではないので注意.
	/// </summary>
	public void reactiveIcons()
	{
		// With force, icons also go to the battle UI when the unit is not the current player.
		foreach( var values in activeBadStatusList_ )
		{
			values.Value.activeIcon( parentUnit_, true );
		}
	}

	/// <summary>
	/// 継続中の状態異常エフェクトの表示切り替え.
	/// </summary>
	public void activeBadStatusEffect( bool isActive )
	{
		// Shows or hides each active status's loop effect; showing reuses an effect that already
		// exists.
		foreach( var values in activeBadStatusList_ )
		{
			values.Value.loopEffectActive(
				isActive,
				parentUnit_,
				values.Value.EffectId
				);
		}
	}

	/*-------------------------------------------*/

	// ステータス取得系群.

	public bool isActiveActionRestrict()
	{
		// True when any active entry reports isActive and is in the ACTION category.
		foreach( var values in activeBadStatusList_ )
		{
			if( values.Value.isActive() && ( (int)CollisionDefine.BadStatusCategoryType.ACTION == values.Value.getCategory() ) )
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Also true for an ACTION gauge that has reached its threshold but has not yet fired, such as
	/// one held back during SP skill time.
	/// </summary>
	public bool isActiveActionRestrictDetailed()
	{
		if( isActiveActionRestrict() )
        {
			return true;
		}
		
		// まだActiveではないが、wreakRatioが閾値に達している=発動準備時.
		if( null == wreakValueList_ || 0 == wreakValueList_.Count )
		{
			return false;
		}

		// Gauges below threshold and statuses with no table row are skipped.
		foreach( var values in wreakValueList_  )
		{
			float threshold = getActivateThreshold( values.Key );

			if( threshold > values.Value )
			{
				continue;
			}

			BadStatusParam param = getBadStatusParam( values.Key );

			if( param == null )
			{
				continue;
			}

			if( param.category != (int)CollisionDefine.BadStatusCategoryType.ACTION )
			{
				continue;
			}

            return true;
		}

        return false;
	}

	/// <summary>
	/// Counts entries in the list, without asking each one whether it is still active.
	/// </summary>
	public bool isActiveBadStatus()
	{
		if( null == activeBadStatusList_ || 0 == activeBadStatusList_.Count )
		{
			return false;
		}

		return true;
	}

	public bool isActiveBadStatus( string key )
	{
		BadStatusBase active = getActiveBadStatus( key );
		return ( null != active && active.isActive() ) ? true : false;
	}

	/// <summary>
	/// Seconds left on the status; 0 when it is absent or inactive.
	/// </summary>
	public float getActiveBadStatusTime( string key )
	{
		BadStatusBase active = getActiveBadStatus( key );
		if( null != active && active.isActive() )
		{
			return active.Time;
		}
		return 0.0f;
	}

	/// <summary>
	/// True when any active entry reports isActive and is in the SLIP_DAMAGE category.
	/// </summary>
	public bool isActiveSlipDamage()
	{
		bool enable = false;

		foreach( var values in activeBadStatusList_ )
		{
			if( values.Value.isActive() && ( (int)CollisionDefine.BadStatusCategoryType.SLIP_DAMAGE == values.Value.getCategory() ) )
			{
				return true;
			}
		}

		return enable;
	}

	private BadStatusBase getActiveBadStatus( string key )
	{
		BadStatusBase active = null;
		activeBadStatusList_.TryGetValue( key, out active );

		return active;
	}

	/// <summary>
	/// 状態異常を受けた時のログを表示.
	/// </summary>
	private void takeOnBattleLog( BadStatusParam param )
	{
		if( null == this.parentUnit_ || null == this.parentUnit_.MainCtrl )
		{
			return;
		}

		Battle.Instance.LogMan.PlayerLog.addTakeBadCondition(
			this.parentUnit_.objId.PlayerSlot,
			this.parentUnit_.MainCtrl.Supporter,
			param.id );
	}

	/// <summary>
	/// /// 継続しているステータス異常にに時間を延長させる.
	/// 現状はSlipDamageとActionRestrictのみ対応.
	/// </summary>
	private bool addTimeActivateBadstatus( int category, int statusType, float addTime )
	{
		// Zero time counts as nothing extended.
		if( 0.0f == addTime )
		{
			return false;
		}

		// ADDITIONAL_TIME statuses cannot extend one another.
		if( category == (int)CollisionDefine.BadStatusCategoryType.ADDITIONAL_TIME )
		{
			return false;
		}

		// 所持ステータス異常が無い場合.
		if( null == activeBadStatusList_ || 0 == activeBadStatusList_.Count )
		{
			return false;
		}

		bool isAdd = false;

		// 同一ステータス異常に限り、時間を延伸.
		foreach( var values in activeBadStatusList_ )
		{
			// Every active status with this category and type is extended, not just the first one
			// found.
			if( !values.Value.checkCategoryAndType( category, statusType ) )
			{
				continue;
			}
			
			values.Value.setAdditionalTime( addTime );

			isAdd = true;
		}

		return isAdd;
	}

	/// <summary>
	/// Moves the icons of every active status to the new controller: old handles are stopped, then
	/// icons are added again.
	/// </summary>
	public void setIconCtrl( UIStatusIconCtrl iconCtrl )
	{
		statusIconCtrl_ = iconCtrl;

		foreach( var x in activeBadStatusList_ )
		{
			// removeIcon stops all handles, including battle UI ones, which activeIcon then adds
			// back for the current player.
			x.Value.removeIcon( parentUnit_, false );
			x.Value.setIconCtrl( iconCtrl );
			x.Value.activeIcon( parentUnit_, false );
		}
	}

	/// <summary>
	/// False when either controller is null; otherwise compares Unity instance ids.
	/// </summary>
	public bool hasSameIconCtrl( UIStatusIconCtrl iconCtrl )
	{
		if( null == iconCtrl )
		{
			return false;
		}

		if( null == statusIconCtrl_ )
		{
			return false;
		}

		return (statusIconCtrl_.GetInstanceID() == iconCtrl.GetInstanceID() );
	}

	/// <summary>
	/// Hides icons and loop effects while the unit is in reserve; the statuses keep running.
	/// </summary>
	public void onCurrentUnitReserve()
	{
		removeIcons();
		activeBadStatusEffect( false );
	}

	/// <summary>
	/// Undoes onCurrentUnitReserve by showing icons, also on the battle UI, and effects again.
	/// </summary>
	public void onReserveUnitEnter()
	{
		reactiveIcons();
		activeBadStatusEffect( true );
	}

	/*-------------------------------------------*/

	// ステータスＩＤ変換, 各種データ取得.

	public static string convertStatusIDToBadstatusId( string statusId )
	{
		// Status table keys are the status id with the bst_ prefix.
		return "bst_" + statusId;
	}

	/// <summary>
	/// Turns a table hash back into a statusId; 0 or an unknown hash gives null.
	/// </summary>
	public static string getStatusId( uint sheetId )
	{
		if( 0 == sheetId )
		{
			return null;
		}

		BadstatusTableAccessor accessor = Singleton<BadstatusTableAccessor>.Instance;
		if( !accessor.containsKeyHash( sheetId ) )
		{
			return null;
		}

		return accessor.getStatusId( sheetId );
	}

	/// <summary>
	/// Packs category and type into one int; category 10 with type 446 gives 100446, and a negative
	/// part gives -1.
	/// </summary>
	public static int combineBadstatusCategoryType( int category, int bstType )
	{
		// NOTE: 片方が該当しない対象という事は、そのデータは不正なので無視する.
		if( 0 > category || 0 > bstType )
		{
			return UnitBadStatusCtrl.INVALID_CATEGORY_TYPE;
		}

		// The round trip with divideBadstatusCategoryType holds only while bstType is below 10000.
		const int SHIFT_FACTOR_DIGIT = 10000;

		// 100446の場合, 上二桁がcategory(10), 下四桁がbstType(446).
		int value = ( category * SHIFT_FACTOR_DIGIT );
		value += bstType;

		return value;
	}

	/// <summary>
	/// Splits a combined value; 100446 gives category 10 and type 446, and a negative value leaves
	/// both at -1.
	/// </summary>
	public static void divideBadstatusCategoryType( int value, out int category, out int bstType )
	{
		// 不正な数値が入る可能性を考慮.
		category = UnitBadStatusCtrl.INVALID_CATEGORY_TYPE;
		bstType = UnitBadStatusCtrl.INVALID_CATEGORY_TYPE;

		if( 0 > value )
		{
			return;
		}

		const int SHIFT_FACTOR_DIGIT = 10000;

		// 100446の場合, 上二桁がcategory(10), 下四桁がbstType(446).
		category = ( int )( value / SHIFT_FACTOR_DIGIT );
		// Integer division and remainder reverse the packing.
		bstType = value % SHIFT_FACTOR_DIGIT;
	}

	/// <summary>
	/// Reads the table row for statusId once and serves every later call from the shared cache; an
	/// unknown id gives null and is not cached.
	/// </summary>
	private BadStatusParam getBadStatusParam( string statusId )
	{
		BadstatusTableAccessor accessor = Singleton<BadstatusTableAccessor>.Instance;

		string key = convertStatusIDToBadstatusId( statusId );
		// The cache key is the table hash of the prefixed key, not the statusId itself.
		uint hash = accessor.getHashFromKey( key );

		BadStatusParam param_ = null;

		// The cached object is shared by all units, so any change to it shows up everywhere.
		if( badStatusParamsCache_.TryGetValue( hash, out param_ ) )
		{
			return param_;
		}

		// Non-zero tapRecover and blowOut values become true.
		if( accessor.containsKey( key ) )
		{
			param_ = new BadStatusParam();

			param_.id = key;
			param_.statusId = statusId;
			param_.category = accessor.getCategory( hash );
			param_.type = accessor.getType( hash );
			param_.priority = accessor.getPriority( hash );
			param_.time = accessor.getTime( hash );
			param_.tapRecover = ( 0.0f != accessor.getTapRecover( hash ) ) ? true : false;
			param_.recoverTime = accessor.getRecoverTime( hash );
			param_.blowOut = ( 0.0f != accessor.getBlowOut( hash ) ) ? true : false;
			param_.damage = accessor.getDamage( hash );
			param_.damageRatio = accessor.getDamageRatio( hash );
			param_.damageInterval = accessor.getDamageInterval( hash );
			param_.skillId = accessor.getSkillId( hash );
			param_.effectId = accessor.getEffectId( hash );
			param_.motionId = accessor.getMotionId( hash );
			param_.iconIds = accessor.getIconIds( hash )?.toArray();
			param_.seId = accessor.getSeId( hash );

			// Cached only after every field is filled.
			badStatusParamsCache_.Add( hash, param_ );

			return param_;
		}

		return null;
	}

	/// <summary>
	/// Per-second decay ratio from the status table; 0 for an unknown id, which turns decay off.
	/// </summary>
	private float getDecreaseRatio( string statusId )
	{
		BadstatusTableAccessor accessor = Singleton<BadstatusTableAccessor>.Instance;

		string key = "bst_" + statusId;
		if( accessor.containsKey( key ) )
		{
			return accessor.getDecRatio( key );
		}

		return 0.0f;
	}

	/// <summary>
	/// Builds a statusId-to-value map for a wreak id, scaled by valueRatio; an empty or unknown id
	/// gives an empty map.
	/// </summary>
	public static Dictionary<string, float> createWreakList( string wreakId, float valueRatio = 1.0f )
	{
		Dictionary<string, float> wreakList = new Dictionary<string, float>();

		if( string.Empty == wreakId )
		{
			return wreakList;
		}

		BadstatuswreakTableAccessor accessor = Singleton<BadstatuswreakTableAccessor>.Instance;
		if( !accessor.containsKey( wreakId ) )
		{
			return wreakList;
		}

		uint hash = accessor.getHashFromKey( wreakId );

		IArray<string> statusIds = accessor.getStatusIds( hash );
		IArray<float> values = accessor.getValues( hash );

		for( int i = 0; i < statusIds.Count; ++i )
		{
			string statusId = statusIds[ i ];
			// A status with no matching value gets 0.
			float val = ( values.Count > i ) ? values[ i ] : 0.0f;
			val *= valueRatio;

			// Dictionary.Add throws if the row lists the same statusId twice.
			wreakList.Add( statusId, val );
		}

		return wreakList;
	}

	/// <summary>
	/// Builds a category-type-to-resistance map for a resist id; an empty or unknown id gives an
	/// empty map.
	/// </summary>
	public static Dictionary<int, float> getResistList( string resistId )
	{
		Dictionary<int, float> resistList = new Dictionary<int, float>();

		if( string.Empty != resistId )
		{
			BadstatusresistTableAccessor accessor = Singleton<BadstatusresistTableAccessor>.Instance;
			if( accessor.containsKey( resistId ) )
			{
				uint hash = accessor.getHashFromKey( resistId );

				IArray<int> tartgetTypes = accessor.getTargetTypes( hash );
				IArray<float> values = accessor.getValues( hash );

				float newValue = 0.0f, currentValueCache = 0.0f;
				for( int i = 0; i < tartgetTypes.Count; ++i )
				{
					if(values.Count > i)
					{
						newValue = values[ i ];
					}

					// 重複したときは大きい値に設定.
					if( resistList.TryGetValue( tartgetTypes[ i ], out currentValueCache ) )
					{
						// When a target type appears twice, the larger value is kept.
						if( currentValueCache < newValue )
						{
							resistList[ tartgetTypes[ i ] ] = newValue;
						}
					}
					else
					{
						resistList.Add( tartgetTypes[ i ], newValue );
					}
				}
			}
		}

		return resistList;
	}

	/// <summary>
	/// Cached list form of a resist row that keeps every pair in table order, duplicates included.
	/// </summary>
	public static List<KeyValuePair<int,float>> getResistKeyValueList( string resistId )
	{
		if( string.IsNullOrEmpty( resistId ) )
		{
			return new List<KeyValuePair<int, float>>();
		}

		BadstatusresistTableAccessor accessor = Singleton<BadstatusresistTableAccessor>.Instance;
		if( !accessor.containsKey( resistId ) )
		{
			return new List<KeyValuePair<int, float>>();
		}

		uint hash = accessor.getHashFromKey( resistId );

		List < KeyValuePair < int, float >> resistKeyValueList = null;
		// Returns the cached list itself, so callers must not change it.
		if( resistKeyValueListCache_.TryGetValue( hash, out resistKeyValueList ) )
		{
			return resistKeyValueList;
		}

		resistKeyValueList = new List<KeyValuePair<int, float>>();

		IArray<int> tartgetTypes = accessor.getTargetTypes( hash );
		IArray<float> values = accessor.getValues( hash );

		for( int i = 0; i < tartgetTypes.Count; ++i )
		{
			// A target type with no value is stored as 0.
			if( values.Count <= i )
			{
				// IDは存在するが値が無い場合は0として処理
				resistKeyValueList.Add( new KeyValuePair<int, float>( tartgetTypes[ i ], 0.0f ) );
				continue;
			}

			resistKeyValueList.Add( new KeyValuePair<int, float>( tartgetTypes[ i ], values[ i ] ) );
		}

		// Cached only for ids found in the table; empty and unknown ids get a new empty list each
		// call.
		resistKeyValueListCache_.Add( hash, resistKeyValueList );

		return resistKeyValueList;
	}

	/// <summary>
	/// The cached lists are emptied in place, so any caller still holding one sees it empty
	/// afterwards.
	/// </summary>
	public static void clearCache()
	{
		// List<int, float> の要素をクリアしてから親のDictionaryをクリアする
		// 現状各コレクションがstaticで定義されているのでマルチスレッドでは動作しない.
		if( resistKeyValueListCache_ != null && resistKeyValueListCache_.Count > 0 )
		{
			foreach( var keyValueList in resistKeyValueListCache_ )
			{
				if( keyValueList.Value != null && keyValueList.Value.Count > 0 )
				{
					keyValueList.Value.Clear();
				}
			}

			resistKeyValueListCache_.Clear();
		}

		if( badStatusParamsCache_ != null && badStatusParamsCache_.Count > 0 )
		{
			badStatusParamsCache_.Clear();
		}
	}

	/// <summary>
	/// 状態異常数値の発動確率値を取得。
	/// </summary>
	private float getActivateThreshold(string statusId)
	{
		// A status that has not fired yet uses the default threshold.
		if(activateThresholdList_.ContainsKey(statusId))
        {
			return activateThresholdList_[statusId];
		}

		return defaultActivateThreshold_;
	}

	/// <summary>
	/// 状態異常数値の発動確率値を加算.
	/// </summary>
	private void addActivateThreshold(string statusId)
	{
		// The first activation starts from the default before it is raised.
		if(!activateThresholdList_.ContainsKey(statusId))
        {
			activateThresholdList_.Add(statusId, defaultActivateThreshold_);
		}

		float currentValue = activateThresholdList_[statusId];

		float addThresholdRatio = getAddThresholdRatio(statusId);

		// Each activation multiplies the threshold by 1 plus the ratio; 100 with ratio 0.5 gives
		// 150, then 225.
		float newValue = currentValue + (currentValue * addThresholdRatio);

		activateThresholdList_[statusId] = newValue;
	}

	/// <summary>
	/// 状態異常耐性が上がる割合を取得.
	/// </summary>
	private float getAddThresholdRatio(string statusId)
	{
		// The ratio comes from the bst_-prefixed table row; an unknown id gives 0 and the
		// threshold stays as it is.
		BadstatusTableAccessor accessor = Singleton<BadstatusTableAccessor>.Instance;

		string key = "bst_" + statusId;
		if(accessor.containsKey(key))
		{
			return accessor.getAddThresholdRatio(key);
		}

		return 0.0f;
	}

	/// <summary>
	/// All statuses go back to the default threshold; gauges are left as they are.
	/// </summary>
	public void resetActivateThreshold()
	{
		activateThresholdList_.Clear();
	}
}
