// @file Synchronizer2.cs
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Brarovik.KtbWebSocket;
using Common;
using Common.Network;
using UniRx;
using UnityEngine;
// -----------------------------------------------------------------
//
// 同期制御管理クラス
//
// -----------------------------------------------------------------
public sealed class Synchronizer2 : MonoBehaviour {
	// ================================================
	// コールバック処理の関数型(process_commands用)
	// -----------------------------------------------
	public delegate bool commandFunc(Synchronizer2 sync, NetCommand command);
	// ================================================
	// 定数定義
	// -----------------------------------------------
	private const int SYNC_HASH_CODE = 1192;												// 送受信判定用.1192=BOCHI 
	/// <summary>
	/// When false, freezeCheck returns at once, and the same flag is passed to checker_.update
	/// every LateUpdate, so turning it off also stops the host-timeout disconnect.
	/// </summary>
	public	static bool isCheckFreeze_g = true;												// フリーズチェックを行うかどうかのデバッグフラグ
	// ================================================
	// public変数
	// -----------------------------------------------
	/// <summary> Synchronizerクラスのインスタンス </summary>
	public static Synchronizer2 Instance { get; private set; }
	/// <summary> 家人であるかどうかのフラグ </summary>
	public static bool isMaster_g = false;
	/// <summary> タイムスタンプ(数値) </summary>
	public static ulong timestamp_g = 0;
	/// <summary> 子の人数 </summary>
	public static int connectionsNum_g = 0;
	/// <summary>	表示時間設定の値 </summary>
	public const float DISABLE_DISPLAYTIME = -1f;
	/// <summary>	情報欄の表示更新 </summary>
	public ReactiveProperty<bool> IsDrawInfo { get; private set; }
	/// <summary>	オフラインモードかどうか </summary>
	public bool IsOnlineMode { get; private set; }
	/// <summary> ルームメンバー情報を保持しているクラス </summary>
	private RoomMemberInfo info_ = null;
	/// <summary> パケット受信数管理用クラスのインスタンス </summary>
	private RecieveCounter checker_ = null;
	/// <summary> 追い出されたかどうか </summary>
	public bool isKicked;
	// -------------------------------------------------
	/// <summary> 自分のUserId </summary>
	public string UserName { get { return info_ == null ? null : info_.UserName; } }
	/// <summary>
	/// Parses the own id text as a number. long.TryParse writes 0 on failure, so a null UserName
	/// (no info_) or a non-numeric id both give 0 instead of throwing.
	/// </summary>
	public long UserNameId {
		get {
			long	result = 0 ;
			long.TryParse( UserName, out result );
			return	result ;
		}
	}
	/// <summary> ロビーのルームId </summary>
	public long LobbyId { get { return null == server_ ? 0 : server_.LobbyId; } }
	/// <summary> ルームのID </summary>
	public string RoomId { get { return null == server_ ? null : server_.RoomId; } }
	/// <summary> オンライン接続中かどうか </summary>
	public bool IsConnected { get { return null == server_ ? false : server_.IsConnected; } }
	/// <summary> 部屋に入っているかどうか </summary>
	public bool IsInRoom { get { return null == server_ ? false : server_.IsInRoom; } }
	/// <summary> UDPが有効かどうか </summary>
	public	bool	IsEnableUDP { get { return null == server_ ? true : server_.IsEnableUDP; } }
	// -------------------------------------------------
	/// <summary> 選択可能なプレイヤー数(ルームメンバーの数)を取得 </summary>
	public long[] UserIds { get { return null == info_ || !info_.IsFixedMember ? PlayerSetting.UserIds : info_.UserIds; } }
	/// <summary> メンバー固定の情報 </summary>
	public bool IsFixedMember { get { return null != info_ && info_.IsFixedMember; } }
	/// <summary>	バトルプレイヤーの人数を取得する </summary>
	public static int BattlePlayerSlotNum {
		// Finds the local player's own slot with the same precedence as Id2Slot. No Instance yet
		// gives 1, a fixed member list answers from info_, offline (server_ null) gives 1, and
		// otherwise UserName is mapped through Id2Slot. Example: alone offline gives 1.
		get {
			var	sync	= Instance ;
			if ( null == sync ) {
				return 1 ;
			}
			if ( null != sync.info_ && sync.info_.IsFixedMember ) {
				return	sync.info_.id2Slot( sync.info_.UserName ) ;
			}
			if ( null == sync.server_ ) {
				return 1 ;
			}
			return	sync.Id2Slot( sync.UserName ) ;
		}
	}
	/// <summary> ユーザーIDからスロットIDへの変換を取得する </summary>
	/// <param name="userId">ユーザーID</param>
	/// <returns>スロットID</returns>
	public int Id2Slot(string userId) {
		// Three sources are tried in a fixed order. A fixed member list in info_ wins over
		// everything, then comes the offline case, then the server's room mapping, so once a
		// battle's members are fixed the live room layout is no longer consulted.
		if ( null != info_ && info_.IsFixedMember ) {
			return	info_.id2Slot( userId ) ;
		}
		if ( null == server_ ) {
			// Offline there is one player. The own id maps to slot 1 and any other id to -1; for
			// example, UserName "42" with userId "42" gives 1, and "7" gives -1.
			return userId == UserName ? 1 : -1;
		}
		return server_.Id2Slot(userId);
	}

	/// <summary> ユーザーIDからスロットIDへの変換を取得する </summary>
	/// <param name="userId">ユーザーID</param>
	/// <returns>スロットID</returns>
	public int Id2Slot(long userId) {
		// The numeric id is turned into its decimal text once, so the same string comparisons as
		// in the string overload apply; 42L becomes "42".
		string	str_user_id	= userId.ToString() ;
		if ( null != info_ && info_.IsFixedMember ) {
			return	info_.id2Slot( str_user_id ) ;
		}
		if ( null == server_ ) {
			return str_user_id == UserName ? 1 : -1 ;
		}
		return server_.Id2Slot( str_user_id );
	}

	/// <summary> スロットIDからユーザーIDへの変換を取得する </summary>
	/// <param name="slotId">スロットID</param>
	/// <returns>ユーザーID</returns>
	public string Slot2Id(int slotId) {
		// Inverse of Id2Slot with the same precedence: fixed member list, then offline, then the
		// server.
		if ( null != info_ && info_.IsFixedMember ) {
			return	info_.slot2Id( slotId );
		}
		if ( null == server_ ) {
			// Offline only slot 1 exists and it holds the own id; every other slot number yields
			// null.
			return 1 == slotId ? UserName : null;
		}
		return server_.Slot2Id(slotId);
	}
	/// <summary> 指定したスロット番号にルームメンバーが存在するかどうかを調べる </summary>
	/// <param name="slot">スロット番号</param>
	/// <returns></returns>
	public bool isExistRoomMember(int slot) {
		if ( null != info_ && info_.IsFixedMember ) {
			return	info_.isExistRoomMember( slot ) ;
		}
		if ( null == server_ ) {
			// Offline, slot 1 is the only occupied slot; every other number is false.
			return 1 == slot ? true : false ;
		}
		return server_.isExistRoomMember(slot);
	}
	/// <summary> 指定したユーザー情報がルームに存在するかどうかを調べる </summary>
	/// <param name="userInfo">ユーザー情報</param>
	/// <returns></returns>
	public bool isExistRoomMember(string memberId) {
		if ( null != info_ && info_.IsFixedMember ) {
			return	info_.isExistRoomMember( memberId ) ;
		}
		if ( null == server_ ) {
			// Offline the only member is the local player. With no fixed list and server_ null,
			// isGameHost reduces to comparing memberId with UserName.
			return isGameHost( memberId ) ? true : false ;
		}
		return server_.isExistRoomMember(memberId);
	}
	/// <summary> ルームメンバーリストを取得できるようにする </summary>
	public List<KtbWebSocket3.Member> MemberList { get { return null == server_ ? null : server_.MemberList; } }
	/// <summary>
	/// Needs both a live server and syncStatus_. Offline it returns null even though syncStatus_
	/// exists from Awake.
	/// </summary>
	public long[]	StockMemberList {
		get {
			if ( null == server_ || null == syncStatus_ ) {
				return null ;
			}
			return	syncStatus_.StockMemberList ;
		}
	}
	/// <summary>
	/// Offline the local player is always host. Online without a fixed list, the answer comes from
	/// isGameHost on the own id.
	/// </summary>
	public bool IsGameHost {
		get {
			if ( null != info_ && info_.IsFixedMember ) {
				return	info_.IsHost ;
			}
			if ( null == server_ ) {
				return true;
			}
			return isGameHost(UserName);
		}
	}
	/// <summary>
	/// Same precedence as the slot lookups; offline only the own id counts as host.
	/// </summary>
	public bool isGameHost(string userName) {
		if ( null != info_ && info_.IsFixedMember ) {
			return	info_.isHost( userName ) ;
		}
		if ( null == server_ ) {
			return userName == UserName ? true : false;
		}
		return server_.isGameHost(userName);
	}
	/// <summary>
	/// Online, hosting is possible only while room slot 1 is occupied; offline it is always true.
	/// </summary>
	public bool IsEnableHost {
		get {
			if ( null == server_ ) {
				return true;
			}
			return server_.isInRoomSlot(1);
		}
	}
	/// <summary>
	/// Offline there is no room, so the flag word is 0; online the server builds it.
	/// </summary>
	public uint calcExistMemberFlag() {
		if ( null == server_ ) {
			return	0 ;
		}
		return	server_.calcExistMemberFlag() ;
	}
	/// <summary>
	/// Offline every slot tests as present whatever the flag, so callers need no separate offline
	/// branch.
	/// </summary>
	public bool IsExistRoomMemberFlag(uint flag, int slot) {
		if ( null == server_ ) {
			return	true ;
		}
		return	server_.IsExistRoomMemberFlag(flag, slot);
	}
	// -------------------------------------------------
	/// <summary> ルーム破棄されたかどうかのフラグ </summary>
	public bool IsRoomBroken { get; private set; }
	/// <summary> ディスコネされているかどうかのフラグ </summary>
	public bool IsDisconnectError { get; private set; }
	/// <summary> アプリ終了しているかどうかのフラグ </summary>
	public bool IsAppTimeoutError { get; private set; }
	// ================================================
	/// <summary> 送受信ヘッダー </summary>
	private Common.Network.HeaderContainer 		 header_ = null;
	/// <summary>
	/// Second header, used for the reliable stream built by createSendBufferTCP. Awake builds it
	/// with true and header_ with false, and onReceiveMain picks between the two by the isTCP bit
	/// of each incoming header.
	/// </summary>
	private	Common.Network.HeaderContainer		 headerTCP_ = null ;
	/// <summary> 同期: 状態共有情報 </summary>
	private	Common.Network.SyncStatusContainer 	 syncStatus_ = null;
	/// <summary> 同期: プレイヤー設定情報 </summary>
	private	Common.Network.PlayerSettingContainer2 	 playerSetting_ = null;
	/// <summary> 同期: ゲーム進行条件 </summary>
	private Common.Network.BattleConditionContainer	 battleCondition_ = null;
	/// <summary> 同期: 追い出しコマンド情報 </summary>
	private Common.Network.KickContainer			 kick_ = null;
	/// <summary>	マルチプレイの進行状態情報 </summary>
	private	Common.Network.BattleProgressContainer	 battleProgress_ = null ;
	/// <summary> バトルエリアの状態を共有化 </summary>
	private Common.Network.AreaStatusContainer		 areaStatus_ = null;
	/// <summary> オブジェクト追加情報 </summary>
	private Common.Network.AddGameObjectContainer	 addObject_ = null;
	/// <summary> オブジェクト削除情報 </summary>
	private Common.Network.DeleteGameObjectContainer deleteObject_ = null;
	/// <summary> オブジェクト情報の転送 </summary>
	private Common.Network.TransformGameObjectContainer transObject_ = null;
	/// <summary> 汎用オブジェクト状態共有 </summary>
	private Common.Network.UnitStatusContainer		 unitStatus_ = null;
	/// <summary> 弾コマンド情報 </summary>
	private Common.Network.ShotCommandContainer		 shotCommand_ = null;
	/// <summary> スキルコマンド情報 </summary>
	private Common.Network.SkillCommandContainer	 skillCommand_ = null;
	/// <summary> プレイヤーのBadStatus情報 </summary>
	private Common.Network.PlayerBadStatusContainer	 badStatus_ = null;
	/// <summary> エネミーのBadStatus情報 </summary>
	private Common.Network.EnemyBadStatusContainer	 enemyBadStatus_ = null;
	/// <summary> ボスのステータスの通信情報 </summary>
	private Common.Network.BossStatusContainer		 bossStatus_ = null;
	/// <summary> リザルト情報 </summary>
	private Common.Network.BattleResultContainer	 resultContainer_ = null;
	/// <summary> ルームチャット情報 </summary>
	private Common.Network.RoomChatContainer		 roomChat_ = null;
	/// <summary> ルーム情報転送 </summary>
	private Common.Network.RoomSettingContainer		 roomSetting_ = null;
	/// <summary> ルーム情報更新 </summary>
	private Common.Network.RoomInfoUpdateContainer	 updateInfo_ = null;
	/// <summary> デコイ情報 </summary>
	private Common.Network.DecoyCommandContainer	 decoyCommand_ = null;
	/// <summary>	エネミーの状態情報 </summary>
	private	Common.Network.EnemyStatusContainer		 enemyStatus_ = null ;
	/// <summary>	ダメージはプレイヤーの権限 </summary>
	private	Common.Network.EnemyDamageContainer		 enemyDamage_ = null ;
	/// <summary> WebSocketインスタンス </summary>
	private WebSocketServer server_ = null;
	// ================================================
	// 「状態共有」のコード定義
	public const char CODE_SYNC_STATUS = 's';
	// 「追い出し」のコード定義
	public const char CODE_KICK_COMMAND = 'x';
	// 「ゲーム条件」のコード定義
	public const char CODE_BATTLE_CONDITION = 'l';
	// 「ルーム開始情報」のコード定義
	public const char CODE_ROOM_HOST   = 'V';
	/// <summary>
	/// In this pair the uppercase code is wired to roomSetting_.deserializeHost and the lowercase
	/// one to deserializeClient in Awake's funcList_.
	/// </summary>
	public const char CODE_ROOM_CLIENT = 'v';
	// 「ルーム情報更新」のコード定義
	public const char CODE_UPDATE_INFO_HOST   = 'W';
	/// <summary>
	/// Same split for room info updates: 'W' goes to updateInfo_.deserializeHost and 'w' to
	/// deserializeClient.
	/// </summary>
	public const char CODE_UPDATE_INFO_CLIENT = 'w';
	// 「プレイヤー設定」のコード定義
	public const char CODE_PLAYER_SETTING = 'P';
	/// <summary>
	/// Both codes belong to one container. 'P' is dispatched to deserialize and 'p' to
	/// deserializeConfirm; the settings block is written into the TCP buffer, while the confirm
	/// block is written into the periodic buffer.
	/// </summary>
	public const char CODE_CONFIRM_SETTING = 'p';
	//進行データ.
	public const char CODE_BATTLE_PROGRESS_HOST   = 'G' ;
	/// <summary>
	/// Host and client progress are separate blocks. On send ticks LateUpdate raises the client
	/// flag for every member, but raises the host flag only when IsGameHost.
	/// </summary>
	public const char CODE_BATTLE_PROGRESS_CLIENT = 'g' ;
	// 「リザルト」のコード定義
	public const char CODE_RESULT_CLIENT = 'J';
	/// <summary>
	/// Only CODE_RESULT_CLIENT has an entry in funcList_; processCachedCommands skips a received
	/// block tagged with the other code without effect.
	/// </summary>
	public const char CODE_RESULT_HOST   = 'j';
	// 「エネミーの状態」
	public const char CODE_ENEMY_STATUS = 'q';
	// 「ダメージ」
	public const char CODE_ENEMY_DAMAGE = 'r';
	// 「オブジェクト追加」のコード定義
	public const char CODE_ADD_OBJECT = 'a';
	// 「弾コマンド」のコード定義
	public const char CODE_SHOT_COMMAND = 'b';
	// 「戦闘エリアの状態」共有化
	public const char CODE_AREA_STATUS = 'c';
	// 「エネミー削除」のコード定義
	public const char CODE_DELETE_OBJECT = 'd';
	// 「プレイヤー状態」のコード定義
	public const char CODE_BAD_STATUS = 'e';
	// 「エネミー状態」のコード定義
	public const char CODE_ENEMY_BAD_STATUS = 'f';
	// 「ボスHP」のコード定義
	public const char CODE_BOSS_HP = 'h';
	// 「ボス同期」のコード定義
	public const char CODE_BOSS_SYNC = 'i';
	// 「スキルコマンド」のコード定義
	public const char CODE_SKILL_COMMAND = 'k';
	// 「チャットのメッセージ」のコード定義
	public const char CODE_CHAT_MESS = 'm';
	// 「チャットのスタンプ」のコード定義
	public const char CODE_CHAT_STAMP = 'n';
	// 「デコイコマンド」のコード定義
	public const char CODE_DECOY_COMMAND = 'o';
	// 「オブジェクト変形」のコード定義
	public const char CODE_TRANS_OBJECT = 't';
	// 「戦闘エリア状態」共有化
	public const char CODE_UNIT_STATUS = 'u';
	// ================================================
	/// <summary> 受信コマンド処理予約配列 </summary>
	List<NetCommand>		cachedCommands_ = new List<NetCommand>( 256 ) ;
	/// <summary>
	/// Maps ObjId.Id to its scene object. registerGameObject keeps the first object for an id, and
	/// unregisterGameObject emits a delete request only for ids found here.
	/// </summary>
	public Dictionary<string, GameObject>	gameObjectLookup = new Dictionary<string, GameObject>( 32 ) ;
	// ================================================
	SerialDisposable				chatReceiveDisposable_ = null ;
	/// <summary>
	/// Hold the room chat and stamp subscriptions. setup(server) replaces them and reset detaches
	/// them, so an old socket stops feeding roomChat_.
	/// </summary>
	SerialDisposable				symbolChatReceiveDisposable_ = null ;
	// ===============================================
	/// <summary> パケットを受け取った時に実行する関数リスト </summary>
	private	Dictionary<char, commandFunc> funcList_ = new Dictionary<char, commandFunc>();
	// ================================================
	/// <summary> コントロール制御を解除するフリーズ時間(秒単位) </summary>
	public	const	float	FREEZE_LIMIT	= 20.0f ;
	/// <summary> 通信切断タイムアウト状態かどうか </summary>
	private	bool			isFreeze_		= false ;
	/// <summary>
	/// Rebuilt from empty by calcBufferSize every frame, with a short tag appended for blocks it
	/// counted.
	/// </summary>
	private string sendCode_;
	/// <summary>
	/// Two bytes: the zero short that createSendBuffer writes after the last block, which
	/// onReceiveMain treats as the end marker. calcBufferSize adds it only when there is something
	/// to send.
	/// </summary>
	private const int PACKET_ENDCODE_SIZE = sizeof(ushort);
	/// <summary> 同期モード系のインスタンスが生成されているかどうか </summary>
	private bool isSetup_ = false;
	/// <summary> パケット送受信の準備ができているかどうか </summary>
	private bool isReady_ = false;
	// ================================================
	// パケット送信無効化フラグ
	public static bool isDisableSend_g = false;
	// ================================================
	/// <summary>
	/// Awake関数
	/// </summary>
	void Awake() {
		// Only the first instance becomes the singleton. A later one returns here, so its info_,
		// checker_, headers, containers and send buffer stay null.
		if (null != Instance) {
			return;
		}
		Instance		= this ;
		// ---------------------------------------------
		info_			= new RoomMemberInfo();
		checker_		= new RecieveCounter();
		header_			= new HeaderContainer(false) ;
		headerTCP_		= new HeaderContainer(true) ;
		// ---------------------------------------------
		// 同期・状態共有通信のインスタンスを生成
		syncStatus_ = new Common.Network.SyncStatusContainer(CODE_SYNC_STATUS);
		playerSetting_ = new Common.Network.PlayerSettingContainer2( CODE_PLAYER_SETTING, CODE_CONFIRM_SETTING );
		battleCondition_ = new Common.Network.BattleConditionContainer(CODE_BATTLE_CONDITION);
		kick_			= new Common.Network.KickContainer(CODE_KICK_COMMAND);
		battleProgress_	= new Common.Network.BattleProgressContainer	( info_, CODE_BATTLE_PROGRESS_CLIENT, CODE_BATTLE_PROGRESS_HOST ) ;
		// エリアの状態共有
		areaStatus_		= new Common.Network.AreaStatusContainer		( CODE_AREA_STATUS ) ;
		// オブジェクト情報
		addObject_		= new Common.Network.AddGameObjectContainer		( CODE_ADD_OBJECT ) ;
		// オブジェクト情報
		deleteObject_	= new Common.Network.DeleteGameObjectContainer	( CODE_DELETE_OBJECT ) ;
		// オブジェクト情報
		transObject_	= new Common.Network.TransformGameObjectContainer( CODE_TRANS_OBJECT ) ;
		// 汎用状態
		unitStatus_		= new Common.Network.UnitStatusContainer		( CODE_UNIT_STATUS ) ;
		// 弾コマンド情報
		shotCommand_	= new Common.Network.ShotCommandContainer		( CODE_SHOT_COMMAND ) ;
		// スキルコマンド情報
		skillCommand_	= new Common.Network.SkillCommandContainer		( CODE_SKILL_COMMAND ) ;
		// スキルコマンド情報
		badStatus_		= new Common.Network.PlayerBadStatusContainer	( CODE_BAD_STATUS ) ;
		// スキルコマンド情報
		enemyBadStatus_	= new Common.Network.EnemyBadStatusContainer	( CODE_ENEMY_BAD_STATUS ) ;
		// ボスHPコマンド情報
		bossStatus_		= new Common.Network.BossStatusContainer		( CODE_BOSS_HP, CODE_BOSS_SYNC ) ;
		// リザルト情報
		resultContainer_ = new Common.Network.BattleResultContainer		( CODE_RESULT_CLIENT,   CODE_RESULT_HOST ) ;
		// ルームチャット情報
		roomChat_		= new Common.Network.RoomChatContainer() ;
		// ルームセッティング
		roomSetting_	= new Common.Network.RoomSettingContainer		( CODE_ROOM_HOST, CODE_ROOM_CLIENT ) ;
		// ルームセッティング
		updateInfo_		= new Common.Network.RoomInfoUpdateContainer	( CODE_UPDATE_INFO_HOST, CODE_UPDATE_INFO_CLIENT ) ;
		// デコイコマンド情報
		decoyCommand_	= new Common.Network.DecoyCommandContainer		( CODE_DECOY_COMMAND ) ;
		// エネミーの状態情報
		enemyStatus_	= new Common.Network.EnemyStatusContainer		( CODE_ENEMY_STATUS ) ;
		// ダメージ情報
		enemyDamage_	= new Common.Network.EnemyDamageContainer		( CODE_ENEMY_DAMAGE ) ;
		// ---------------------------------------------
		// 各通信情報の処理を登録
		funcList_.Add(CODE_SYNC_STATUS	, syncStatus_.deserialize);
		// Dictionary.Add throws on a repeated key, so every code wired here must be distinct. A
		// received code with no entry is later skipped on dispatch.
		funcList_.Add(CODE_PLAYER_SETTING	, playerSetting_.deserialize);
		funcList_.Add(CODE_CONFIRM_SETTING	, playerSetting_.deserializeConfirm);
		funcList_.Add(CODE_BATTLE_CONDITION, battleCondition_.deserialize);
		funcList_.Add(CODE_KICK_COMMAND	, kick_.deserialize);
		// 進行状態情報
		funcList_.Add(CODE_BATTLE_PROGRESS_CLIENT,	battleProgress_.deserializeClient) ;
		funcList_.Add(CODE_BATTLE_PROGRESS_HOST ,	battleProgress_.deserializeHost) ;
		// エリアの状態情報
		funcList_.Add(CODE_AREA_STATUS, areaStatus_.deserialize);
		// ゲームオブジェクト情報
		funcList_.Add(CODE_ADD_OBJECT, addObject_.deserialize);
		// ゲームオブジェクト情報
		funcList_.Add(CODE_DELETE_OBJECT, deleteObject_.deserialize);
		// ゲームオブジェクト情報
		funcList_.Add(CODE_TRANS_OBJECT, transObject_.deserialize);
		// 汎用状態
		funcList_.Add(CODE_UNIT_STATUS, unitStatus_.deserialize);
		// 弾コマンド情報
		funcList_.Add(CODE_SHOT_COMMAND, shotCommand_.deserialize);
		// スキルコマンド情報
		funcList_.Add(CODE_SKILL_COMMAND, skillCommand_.deserialize);
		// スキルコマンド情報
		funcList_.Add(CODE_BAD_STATUS, badStatus_.deserialize);
		// スキルコマンド情報
		funcList_.Add(CODE_ENEMY_BAD_STATUS, enemyBadStatus_.deserialize);
		// ボスのHPコマンド情報
		funcList_.Add(CODE_BOSS_HP, bossStatus_.deserialize);
		// ボスのスケジュールコマンド情報
		funcList_.Add(CODE_BOSS_SYNC, bossStatus_.deserializeSyncCache);
		// リザルト情報
		funcList_.Add(CODE_RESULT_CLIENT, resultContainer_.deserializeClient) ;
		// ルームセッティング
		funcList_.Add(CODE_ROOM_HOST,	roomSetting_.deserializeHost);
		funcList_.Add(CODE_ROOM_CLIENT,		roomSetting_.deserializeClient);
		// ルームセッティング更新
		funcList_.Add(CODE_UPDATE_INFO_HOST,	updateInfo_.deserializeHost);
		funcList_.Add(CODE_UPDATE_INFO_CLIENT,	updateInfo_.deserializeClient);
		// デコイ情報
		funcList_.Add(CODE_DECOY_COMMAND, decoyCommand_.deserialize);
		// エネミーの状態情報
		funcList_.Add(CODE_ENEMY_STATUS, enemyStatus_.deserialize);
		// ダメージ情報
		funcList_.Add(CODE_ENEMY_DAMAGE, enemyDamage_.deserialize);
		// ---------------------------------------------
		// チェック用変数を初期化
		isSetup_ = false;
		// Until one of the setup overloads runs, isSetup_ being false makes LateUpdate skip
		// sending, dispatching and freeze checks.
		isReady_ = false;
		isFreeze_ = false;
		// ---------------------------------------------
		IsRoomBroken = false;
		IsDisconnectError = false;
		IsAppTimeoutError = false;
		isKicked = false ;

		// Send buffer reused for offline frames. allocBuffer hands it out whenever the frame's
		// packet fits in these 1024 bytes.
		singleModeTempSendBuffer_	= new byte[1024] ;
	}
	/// <summary>
	/// WebSocket関連を参照を仕込まずに生成
	/// </summary>
	public void setup() {
		// Offline setup. With no server, every lookup above falls back to its single-player
		// branch. isReady_ is not set here, so emit only loops packets back.
		server_ = null;
		IsOnlineMode = false;

		// Starts at 8. LateUpdate retunes it only in online mode, so offline keeps 8.
		AppTime.setSendCount( 8 ) ;

		// ユーザーIDがおかしかった場合はプレイヤー情報が無いはず.
		if ( Configs.UserId == 0 ) {
			// A zero user id is reported through Diagnostics.Error.stop before info_ is set up
			// with it.
			Diagnostics.Error.stop( "UserId is invalid.", null ) ;
		}
		info_.setup(null, false, Configs.UserId.ToString());
		isSetup_ = true;
		IsRoomBroken = false;
		IsDisconnectError = false;
		IsAppTimeoutError = false;
		isKicked = false ;
		//
		header_.clear();
		// Both headers are reset so that their member list holds only the own id.
		header_.addMember(Configs.UserId.ToString());
		headerTCP_.clear();
		headerTCP_.addMember(Configs.UserId.ToString());
	}
	/// <summary>
	/// WebSocket関連も参照付きで生成
	/// </summary>
	/// <param name="server"></param>
	public void setup(WebSocketServer server) {
		// Online setup. Lookups start consulting server_, and isReady_ becomes true, so emit now
		// sends to the room as well as looping back.
		server_ = server;
		IsOnlineMode = true;
		//
		AppTime.setSendCount( 8 ) ;

		// ユーザーIDがおかしかった場合はプレイヤー情報が無いはず.
		if ( Configs.UserId == 0 ) {
			Diagnostics.Error.stop( "UserId is invalid.", null ) ;
		}

		info_.setup(server, true, Configs.UserId.ToString());
		//
		if ( null != chatReceiveDisposable_ ) {
			chatReceiveDisposable_.Dispose() ;
		}
		chatReceiveDisposable_ = new SerialDisposable() ;
		// Chat messages and stamps arrive through their own socket observables and go straight
		// into roomChat_, bypassing cachedCommands_ and funcList_.
		chatReceiveDisposable_.Disposable = server_.Socket.OnChatReceiveAsObservable().Subscribe( ( KtbWebSocket3.ReceiveChatData r ) =>
		{
			roomChat_.deserializeMessage( r ) ;
		})
		;
		if ( null != symbolChatReceiveDisposable_ ) {
			symbolChatReceiveDisposable_.Dispose() ;
		}
		symbolChatReceiveDisposable_ = new SerialDisposable() ;
		symbolChatReceiveDisposable_.Disposable = server_.Socket.OnSymbolChatReceiveAsObservable().Subscribe( ( KtbWebSocket3.ReceiveSymbolChatData r ) =>
		{
			roomChat_.deserializeStamp( r ) ;
		})
		;
		isSetup_ = true;
		isReady_ = true;
		IsRoomBroken = false;
		IsDisconnectError = false;
		IsAppTimeoutError = false;
		isKicked = false ;
	}

	/// <summary>
	/// モードごとに持つ参照を削除
	/// </summary>
	public void reset() {
		// Steps run in order: flags first, then subscriptions, then all container state through
		// clear, then the queued commands. Dropping the queue last discards packets parsed for the
		// old session, so they are never dispatched.
		isReady_ = false;
		isSetup_ = false;
		server_ = null;
		IsOnlineMode = false;
		//
		if ( null != chatReceiveDisposable_ ) {
			// Setting Disposable to null disposes the current subscription. The holder itself is
			// then dropped, and setup(server) creates a fresh one.
			chatReceiveDisposable_.Disposable = null ;
		}
		chatReceiveDisposable_ = null ;
		if ( null != symbolChatReceiveDisposable_ ) {
			symbolChatReceiveDisposable_.Disposable = null ;
		}
		symbolChatReceiveDisposable_ = null ;
		//
		clear();
		//
		cachedCommands_.Clear();
	}
	/// <summary> ゲーム開始前にクリアする内容 </summary>
	public void clear4Game() {
		// clear() ends by calling this, so a full clear always includes the per-game reset.
		info_.clear4Game();						// ゲームの進行状態を操作するClientデータの初期化
		battleCondition_.clear();				// ゲーム開始条件をクリア
		clear4AreaBattle();						// エリアバトルオブジェクト関連をクリア
		initMyResult();							// リザルトのパケット関連を初期化
	}
	/// <summary> エリアバトルで使用されるオブジェクト関連のクリア </summary>
	public void clear4AreaBattle() {
		// Also usable between areas without a full reset. battleProgress_ gets only its area part
		// cleared, so overall game progress is kept.
		areaStatus_.clear();					// エリアの状態情報
		addObject_.clear();						// オブジェクトの追加情報
		deleteObject_.clear();					// オブジェクトの削除情報
		transObject_.clear();					// オブジェクトの変形情報
		unitStatus_.clear();					// 汎用状態情報
		shotCommand_.clear();					// 弾の命令情報
		skillCommand_.clear();					// スキルの命令情報
		badStatus_.clear();						// プレイヤーの異常状態情報
		bossStatus_.clear();					// ボスのHP情報
		battleProgress_.clear4Area();			// 進行状態の情報の一部をクリア.
		enemyStatus_.clear();					// エネミーの状態情報
		enemyDamage_.clear();					// ダメージの状態情報
	}
	/// <summary>
	/// クリア関数
	/// </summary>
	public void clear() {
		// Full reset, used by reset() and callbackDisconnect. Both headers, info_ and checker_
		// lose their member tracking, so members have to be registered again through
		// callbackAddMember.
		header_.clear();
		headerTCP_.clear() ;
		battleProgress_.clear();				// ゲームの進行状態(Master/Clientの両方とも)
		kick_.clear();							// キック情報
		info_.clear();
		checker_.clear();
		//
		playerSetting_.clear();					// プレイヤー設定情報
		//
		roomChat_.clear() ;						// ルームチャットの受信内容クリア

		syncStatus_.clear();					// 状態共有情報
		// パートはシーン変更(ゲーム初期化)でクリア.
		clear4Game();
	}

	/// <summary>
	/// LateUpdate関数(パケットを送る優先度が強いので送信処理はここで行う事)
	/// </summary>
	private void LateUpdate() {
		// 未初期化系フラグが処理
		if (!isSetup_) {
			return;
		}
		// Online, the send count follows the host's state: 8 while the host's main status is at
		// least 100 (isPlayingBattleHost), otherwise 4. setSendCount is called only when the value
		// actually changes.
		if ( IsOnlineMode ) {
			if ( isPlayingBattleHost ) {
				if ( AppTime.SendCountMax != 8 ) {
					AppTime.setSendCount( 8 ) ;
				}
			} else {
				if ( AppTime.SendCountMax != 4 ) {
					AppTime.setSendCount( 4 ) ;
				}
			}
		}
		// 時間で送信タイミングか判定
		if (ServiceLocator<AppTime>.Instance.IsSendTime) {
			// ===============================================
			if(Input.GetKey(KeyCode.F)) {
				// Holding F on a send tick queues two default decoy packets through the normal
				// decoy path.
				var	list	= new	List<Common.Network.DecoyCommandPacket>() ;
				for ( var i = 0 ; 2 > i ; i++ ) {
					list.Add( new Common.Network.DecoyCommandPacket() ) ;
				}
				addPacketList( list );
			}
			// ===============================================
			syncStatus_.IsUpdate = true;
			// These blocks are only flagged here; createSendBuffer emits them and clears each
			// flag. Sync status is flagged on every tick, and battle conditions only while a
			// request is pending.
			if (battleCondition_.IsRequest) {
				battleCondition_.IsUpdate = true ;
			}
			if (IsGameHost) {
				battleProgress_.IsUpdateHost = true ;
			}
			battleProgress_.IsUpdateClient = true ;
			// The own result is flagged only while the result container reports IsEnableMyResult.
			if ( resultContainer_.IsEnableMyResult ) {
				resultContainer_.IsUpdate = true ;
			}
			// ボスHPの通信
			bossStatus_.IsupdateSyncStatus = true ;
		}
		// スレッドセーフじゃないので送受信処理は同一フレームで呼び出さない事
		emit(); emitTCP() ;
		// ----------------------------------------
		// 一定数しか処理しないが、全部処理して欲しい処理を書く常套手段
		processCachedCommands(100) ;
		// ----------------------------------------
		checker_.update(isCheckFreeze_g);
		freezeCheck();
	}
	/// <summary> ハングアップチェック </summary>
	private void freezeCheck() {
		if (!isCheckFreeze_g) {
			return;
		}
		// Only a live room connection can time out. Offline or outside a room, the isFreeze_ latch
		// keeps its last value.
		if (!IsOnlineMode || !IsConnected || !IsInRoom) {
			return;
		}
		// The host is whoever holds slot 1 on the server; only the host's silence is checked here.
		string hostId = server_.Slot2Id(1);
		// Fires when the host has been silent for FREEZE_LIMIT seconds or more. For example, 20.0
		// s fires and 19.9 s does not; an empty host id never fires.
		if (!string.IsNullOrEmpty(hostId) && checker_.getFreezeSec(hostId) >= FREEZE_LIMIT) {
			// isFreeze_ latches, so the error flag and the disconnect request happen once per
			// freeze, not every frame.
			if (IsInRoom && !isFreeze_) {
				isFreeze_ = true;
				IsAppTimeoutError = true;
				// Subscribed with an empty handler; the outcome of the disconnect is ignored.
				server_.disconnect().Subscribe(_ => { });
			}
		} else {
			// The host is heard again, or there is no host id: the latch clears, so a later freeze
			// can trigger again.
			isFreeze_ = false;
		}
	}
	/** ユーザーのフリーズ秒数 */
	public float getFreezeSec(string userId) {
		// Returns 0 before any counter exists.
		if (checker_ == null) { return 0; }
		return checker_.getFreezeSec(userId);
	}
	/// <summary>
	/// 受信処理
	/// </summary>
	/// <param name="member"></param>
	/// <param name="message"></param>
	public void onReceive(RTC.Member member, byte[] message) {
		// Transport members without an id are dropped before any parsing.
		if (null == member || null == member.UserId) {
			return;
		}
		onReceive(member.UserId, message);
	}
	/** 自分宛のメッセージ */
	public void onReceiveSelf(string sender, byte[] message) {
		// The own loopback uses the same parsing path as remote packets, so local state is updated
		// by the same deserializers.
		onReceiveMain(sender, message);
	}
	public void onReceive(string sender, byte[] message) {
		onReceiveMain(sender, message);
	}
	/// <summary>
	/// 受信メッセージを解析してコマンドを予約
	/// </summary>
	/// <param name="user"></param>
	/// <param name="message"></param>
	private void onReceiveMain(string sender, byte[] message) {
		//
		if (string.IsNullOrEmpty(sender)) {
			return;
		}

		// An empty message has no header and is ignored.
		if (message == null || message.Length == 0) {
			return;
		}
		//
		int	receiveOffset	= 0 ;
		// 先頭にヘッダーがくっつく
		RTC.Protocol.Packer	packer			= new RTC.Protocol.Packer( message, receiveOffset ) ;
		// Every message starts with a header packet; block parsing begins header.Size bytes in.
		Common.Network.HeaderPacket header = new Common.Network.HeaderPacket(false);
		header.unpack(ref packer);
		receiveOffset	+= header.Size;
		// ルームIDがある時だけ受信チェック
		if ( IsOnlineMode && IsConnected && IsInRoom ) {
			// Online in a room, each header is checked by the header container that matches its
			// TCP bit, for that sender. A rejected message is dropped before any block is queued.
			bool isUpdate = false;
			// パケットのヘッダーと比較
			if ( header.isTCP ) {
				//	TCP TCPチェック.
				isUpdate = headerTCP_.checkUpdate( sender, message, header ) ;
			} else {
				//	UDP 通常通信.
				isUpdate = header_.checkUpdate(sender, message, header);
				// 受信を実際に行った場合
				if (isUpdate) {
					// Only UDP receipts are counted: accepted ones with their byte length,
					// rejected ones as disposals. checker_'s stability and freeze figures come
					// from these counts.
					checker_.addCounter(sender, message.Length);
					// 破棄した場合.1フレーム何回受信したかの数値を更新
				} else {
					checker_.addDisposeCounter(sender);
				}
			}
			// カウンターは処理を通過しなかったとしても受信はしたと記録する必要がある
			if (!isUpdate) {
				return;
			}
		} else {
			// Outside a room, offline included, no header check is made, and only packets whose
			// sender is the own id are accepted.
			if ( sender != UserName ) {
				return ;
			}
		}

		//
		// そのあとにパケットがいくつか続く
		while (receiveOffset + PACKET_ENDCODE_SIZE < message.Length && !(message[receiveOffset + 0] == 0 && message[receiveOffset + 1] == 0)) {
			//
			NetCommand comm			= new NetCommand();
			// The packer is repositioned at each block start, because this loop reads only the
			// size and code and steps over the payload.
			packer.reset( message, receiveOffset );
			// short size;
			short size ;packer.read(out size);
			// Subtracting 3 leaves the payload length. A non-positive or overlong payload ends
			// parsing, and blocks already queued are kept.
			size -= 3;
			//	不正なサイズ.
			if ( 0 >= size || size > message.Length - receiveOffset - 3 ) {
				//	最後まで到達したと判断する.
				break ;
			}
			// ------------------------------------
			// char comType;
			packer.read(out comm.commType);
			//
			comm.sender		= sender;
			// The command keeps a reference to the whole message with an offset and a length, not
			// a copy; its deserializer reads size bytes from startOffset.
			comm.message	= message;
			comm.startOffset	= receiveOffset + 3 ;
			comm.size		= size ;
			// 
			cachedCommands_.Add( comm ) ;
			//
			receiveOffset	+= size + 3;
		}
	}
	/// <summary> 一定数受信処理した通信データを処理する </summary>
	/// <param name="maxCommand"></param>
	private void processCachedCommands(int maxCommand) {
		// Runs queued commands in arrival order, at most maxCommand per call. For example, 250
		// queued with 100 allowed runs the first 100 and leaves 150 for the next frame. Codes with
		// no handler are counted and removed without effect, and handler return values are
		// ignored.
		int count = 0;
		for ( var i = 0 ; i < maxCommand && i < cachedCommands_.Count ; i++ ) {
			var comm = cachedCommands_[i];
			// 実際の処理
			commandFunc func = null;
			if (funcList_.TryGetValue(comm.commType, out func)) {
				func(this, comm);
			}
			count++;
		}
		// Removal happens once after the loop, so indexes stay valid while handlers run.
		cachedCommands_.RemoveRange( 0, count ) ;
	}
	/// <summary>
	/// 送信用変数calc_buffer_size
	/// </summary>
	/// <returns></returns>
	private int calcBufferSize() {
		// Must count exactly the blocks createSendBuffer will emit, under the same conditions, or
		// the allocated buffer will not match what the packer writes. Any new block needs matching
		// edits in both methods.
		int size = 0;
		sendCode_ = string.Empty;
		// 繰り返し行うデータ
		if (ServiceLocator<AppTime>.Instance.IsSendTime) {
			// 状態共有情報
			if (battleCondition_.IsUpdate) {
				// Periodic blocks count only on send ticks, right after LateUpdate has raised
				// their flags.
				size += battleCondition_.BufferSize;
				sendCode_ += battleCondition_.Code.ToString();
			}
			// 状態共有情報
			if (syncStatus_.IsUpdate) {
				size += syncStatus_.BufferSize;
				sendCode_ += syncStatus_.Code.ToString();
			}
			// ------------------------------------
			// Hostの進行情報.
			if ( battleProgress_.IsUpdateHost ) {
				size += battleProgress_.BufferSizeHost ;
				sendCode_ += battleProgress_.HostCode ;
			}
			// Clientの進行情報.
			if ( battleProgress_.IsUpdateClient ) {
				size += battleProgress_.BufferSizeClient ;
				sendCode_ += battleProgress_.ClientCode ;
			}
			if ( playerSetting_.IsUpdateConfirm ) {
				//	プレイヤー設定確認情報.
				size += playerSetting_.BufferSizeConfirm ;
				sendCode_ += playerSetting_.ConfirmCode ;
			}
			// ------------------------------------
			// 戦闘エリアの状態共有情報
			if (areaStatus_.IsUpdate) {
				size += areaStatus_.BufferSize;
				sendCode_ += areaStatus_.Code;
			}
			// リザルト情報.
			if ( resultContainer_.IsUpdate ) {
				// The result, room and room-info blocks add size but no tag to sendCode_.
				size += resultContainer_.BufferSizeClient ;
			}
			// ルーム情報.
			if ( roomSetting_.IsUpdateSendHost || roomSetting_.IsUPdateSendClient ) {
				size += roomSetting_.BufferSize ;
			}
			// ルーム追加情報.
			if ( updateInfo_.IsUpdateSendHost || updateInfo_.IsUPdateSendClient ) {
				size += updateInfo_.BufferSize ;
			}
		}
		// 時間は関係なく送るデータ
		// ゲームオブジェクト情報
		size += addObject_.BufferSize;
		// ゲームオブジェクト情報
		size += deleteObject_.BufferSize;
		// ゲームオブジェクト情報
		size += transObject_.BufferSize;
		// 汎用ステータス情報
		size += unitStatus_.BufferSize;
		// ------------------------------------
		// 弾のコマンド情報
		size += shotCommand_.BufferSize;
		// スキルのコマンド情報
		size += skillCommand_.BufferSize;
		// プレイヤー状態のコマンド情報
		size += badStatus_.BufferSize;
		// エネミー状態のコマンド情報
		size += enemyBadStatus_.BufferSize;
		// ボスのHP情報
		size += bossStatus_.BufferSizeHost;
		// Boss status contributes its host part and its client part separately.
		size += bossStatus_.BufferSizeClient;
		// デコイのコマンド情報
		size += decoyCommand_.BufferSize;
		// ------------------------------------
		// 識別コードを追加
		sendCode_ += addObject_.BufferSize		== 0 ? string.Empty : addObject_.Code.ToString();
		sendCode_ += deleteObject_.BufferSize	== 0 ? string.Empty : deleteObject_.Code.ToString();
		sendCode_ += transObject_.BufferSize	== 0 ? string.Empty : transObject_.Code.ToString();
		sendCode_ += unitStatus_.BufferSize		== 0 ? string.Empty : unitStatus_.Code.ToString();
		sendCode_ += shotCommand_.BufferSize	== 0 ? string.Empty : shotCommand_.Code.ToString();
		sendCode_ += skillCommand_.BufferSize	== 0 ? string.Empty : skillCommand_.Code.ToString();
		sendCode_ += badStatus_.BufferSize		== 0 ? string.Empty : badStatus_.BufferSize.ToString();
		sendCode_ += enemyBadStatus_.BufferSize	== 0 ? string.Empty : enemyBadStatus_.Code.ToString();
		sendCode_ += bossStatus_.BufferSizeHost	== 0 ? string.Empty : bossStatus_.CodeHost.ToString();
		sendCode_ += bossStatus_.BufferSizeClient== 0 ? string.Empty : bossStatus_.CodeClient.ToString();
		// デコイの識別コード
		sendCode_ += decoyCommand_.BufferSize	== 0 ? string.Empty : decoyCommand_.Code.ToString();
		if (decoyCommand_.IsUpdate) {
			size += decoyCommand_.BufferSize + 3;//IDとサイズは2byte
		}
		// ------------------------------------
		//	敵の状態.
		if ( enemyStatus_.IsUpdate ) {
			// Enemy status and damage are sized only when flagged, matching the conditional emits
			// in createSendBuffer.
			size += enemyStatus_.BufferSize ;
		}
		//	ダメージ情報.
		if ( enemyDamage_.IsUpdate ) {
			size	+= enemyDamage_.BufferSize ;
		}
		// データ終端分
		size = size <= 0 ? 0 : size + PACKET_ENDCODE_SIZE;
		return size;
	}
	/// <summary> オフラインならメインのバッファを使いまわす </summary>
	/// <param name="size"></param>
	/// <returns></returns>
	private	byte[]	singleModeTempSendBuffer_ ;
	private byte[] allocBuffer( int size ) {
		// Offline or outside a room, the preallocated buffer is reused when it is large enough:
		// 300 bytes reuses it, 1500 bytes gets a new array. Looped-back commands reference this
		// array, so its contents stay meaningful only until the next frame writes into it.
		if ((!IsOnlineMode || !IsConnected || !IsInRoom) && singleModeTempSendBuffer_.Length >= size) {
			return singleModeTempSendBuffer_ ;
		}
		// Online in a room, every frame gets a fresh array, since that array is handed to
		// server_.send.
		return new byte[size] ;
	}
	/// <summary>
	/// 送信バッファを生成
	/// </summary>
	/// <returns></returns>
	private byte[] createSendBuffer() {
		// Sizing and writing are two passes over the same conditions. The block order written here
		// is the order in which receivers queue and dispatch the blocks.
		int size = calcBufferSize();

		// 送る量がなければなにもしない
		if (size == 0) {
			// With nothing to send, no header is written either, so no message exists this frame.
			return null;
		}
		// 送信情報
		size	+= header_.BufferSize;
		int	offset ;
		// By now size also includes the UDP header.
		var	buffer	= allocBuffer( size ) ;
		offset = 0 ;
		// 送信ヘッダー
		var packer = new RTC.Protocol.Packer( buffer, offset ) ;
		// The header goes first, because receivers unpack it before any block.
		header_.emit(ref packer);

		// 時間制限で送る量を調整するやつ
		if (ServiceLocator<AppTime>.Instance.IsSendTime) {
			// 状態共有情報
			if (battleCondition_.IsUpdate) {
				battleCondition_.emit(ref packer);
				// Each periodic flag is cleared right after emitting, so that block goes out once
				// per send tick.
				battleCondition_.IsUpdate = false ;
			}
			// 状態共有情報
			if (syncStatus_.IsUpdate) {
				syncStatus_.emit(ref packer);
				syncStatus_.IsUpdate = false;
			}
			// ------------------------------------
			// Hostの進行情報.
			if ( battleProgress_.IsUpdateHost ) {
				battleProgress_.emitHost(ref packer);
				battleProgress_.IsUpdateHost = false ;
			}
			// Clientの進行情報.
			if ( battleProgress_.IsUpdateClient ) {
				battleProgress_.emitClient(ref packer);
				battleProgress_.IsUpdateClient = false ;
			}
			// プレイヤー設定確認情報.
			if ( playerSetting_.IsUpdateConfirm ) {
				playerSetting_.emitConfirm(ref packer);
			}
			// ------------------------------------
			// 戦闘エリアの状態共有情報
			if (areaStatus_.IsUpdate) {
				areaStatus_.emit(ref packer);
				areaStatus_.IsUpdate = false;
			}
			// リザルト情報.
			if ( resultContainer_.IsUpdate ) {
				resultContainer_.emitClient( ref packer );
				resultContainer_.IsUpdate = false ;
			}
			// ルーム情報.
			if ( roomSetting_.IsUpdateSendHost || roomSetting_.IsUPdateSendClient ) {
				roomSetting_.emit( ref packer );
			}
			// ルーム更新情報.
			if ( updateInfo_.IsUpdateSendHost || updateInfo_.IsUPdateSendClient ) {
				updateInfo_.emit( ref packer ) ;
			}
		}
		// 時間は関係なく送るデータ
		// ゲームオブジェクト情報
		addObject_.emit(ref packer);
		// ゲームオブジェクト情報
		deleteObject_.emit(ref packer);
		// ゲームオブジェクト情報
		transObject_.emit(ref packer);
		// 汎用状態情報
		unitStatus_.emit(ref packer);
		// ------------------------------------
		// 弾のコマンド情報
		shotCommand_.emit(ref packer);
		// スキルのコマンド情報
		skillCommand_.emit(ref packer);
		// プレイヤー状態のコマンド情報
		badStatus_.emit(ref packer);
		// エネミー状態のコマンド情報
		enemyBadStatus_.emit(ref packer);
		// ボスのHP情報
		bossStatus_.emitHost(ref packer);
		// The boss client part is written only when LateUpdate has flagged it, and the flag is
		// then cleared.
		if ( bossStatus_.IsupdateSyncStatus ) {
			bossStatus_.emitClient(ref packer);
			bossStatus_.IsupdateSyncStatus = false ;
		}
		// デコイのコマンド情報
		decoyCommand_.emit(ref packer);
		// ------------------------------------
		//	敵の状態.
		if ( enemyStatus_.IsUpdate ) {
			enemyStatus_.emit(ref packer);
		}
		//	ダメージ情報.
		if ( enemyDamage_.IsUpdate ) {
			enemyDamage_.emit(ref packer);
		}
		// ------------------------------------
		// ルームチャット.
		roomChat_.emit( ref packer, server_ != null ? server_.Socket : null ) ;
		// データ終端設定
		short end = 0;
		packer.write(end);
		return	buffer ;
	}

	/// <summary>
	/// 送信関数
	/// </summary>
	private void emit() {
		byte[] sendData = createSendBuffer();
		// 送る量がなければなにもしない
		if (sendData == null) {
			return;
		}
		// セットアップ中はパケットを送らない
		if (isReady_) {
			// 自分以外のメンバーがいる時だけパケットを送る
			if ( null != server_ && 1 < server_.MemberList.Count ) {
				// Sending to the room is skipped while the own player is the only member; the
				// packet is still looped back below.
				server_.send(null, SYNC_HASH_CODE, sendData);			// 送信データ
			}
			// Loopback queues the own packet in cachedCommands_. LateUpdate dispatches it later in
			// the same frame, so local state passes through the same deserializers as remote
			// state.
			onReceiveSelf(UserName, sendData);		// コールバック確認用
		}
		else {
			// Until online setup sets isReady_, packets are only looped back, never sent.
			onReceiveSelf(UserName, sendData);		// コールバック確認用
		}
	}
	/// <summary>
	///	TCP送信用の大きさを計算する
	/// </summary>
	/// <returns></returns>
	private	int		calcBufferSizeTCP() {
		int size = 0;
	//	プレイヤー設定情報
		if ( playerSetting_.IsUpdate ) {
			playerSetting_.checkUpdate();
			size += playerSetting_.BufferSize ;
		}
	//	キック情報.
		if ( kick_.IsUpdate ) {
			size	+= kick_.BufferSize ;
		}
		return	size ;
	}
	/// <summary> 送信バッファTCPを生成 </summary>
	/// <returns></returns>
	private byte[] createSendBufferTCP() {
		// TCP frames carry only player settings and kick commands, sized and then written in that
		// order. No terminator is added, so the receive loop ends at the buffer's end instead.
		var size = calcBufferSizeTCP() ;
		// 送る量がなければなにもしない
		if ( 0 == size ) {
			return null ;
		}
		// 送信情報.
		size	+= headerTCP_.BufferSize ;
		int	offset ;
		// Always a fresh array; the reused offline buffer is not used for TCP frames.
		var	buffer	= new byte[size] ;
		offset = 0 ;
		// 送信ヘッダー
		var packer = new RTC.Protocol.Packer( buffer, offset ) ;
		headerTCP_.emit(ref packer);
		// ---------------------------------------------------
		// プレイヤー設定情報
		if ( playerSetting_.IsUpdate ) {
			playerSetting_.emit( ref packer ) ;
		}
		//	キック情報.
		if ( kick_.IsUpdate ) {
			kick_.emit( ref packer ) ;
		}
		// ---------------------------------------------------
		return	buffer ;
	}

	/// <summary> 送信処理(TCP) </summary>
	private void emitTCP() {
		//	送信タイミングか?
		if ( !ServiceLocator<AppTime>.Instance.IsSendTimeTCP ) {
			// TCP frames use their own timer, IsSendTimeTCP, separate from the periodic send tick.
			return ;
		}
		// ---------------------------------------------------
		byte[] sendData = createSendBufferTCP() ;
		// 送る量がなければなにもしない
		if (sendData == null) {
			return;
		}
		// セットアップ中はパケットを送らない
		if (isReady_) {
			if ( null != server_ ) {
				// Sent reliably even when the own player is alone in the room, unlike emit, which
				// needs more than one member.
				server_.sendReliable( null, SYNC_HASH_CODE, sendData ) ;			// 送信データ
			}
			onReceiveSelf(UserName, sendData);		// コールバック確認用
		}
		else {
			onReceiveSelf(UserName, sendData);		// コールバック確認用
		}
	}
	/// <summary> P2P追い出し </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public bool kickUser(string userId) {
		// The kick is only queued in kick_; emitTCP sends it once kick_ reports an update.
		if (kick_ == null) {
			return false;
		}
		return kick_.setKickMember(userId);
	}
	// =================================================
	#region 状態共有通信関連の処理
	/// <summary>
	/// 送信しているステータスを取得
	/// </summary>
	public int NowSendMainStatus {
		get {
			if (syncStatus_ == null) {
				return 0;
			}
			return syncStatus_.NowSendMainStatus;
		}
	}
	/// <summary> 1フレーム単位で切り替わるデータ操作関数 </summary>
	public short NowSendChatStatus {
		get {
			if ( null == syncStatus_ ) {
				return	0 ;
			}
			return syncStatus_.NowSendChatStatus;
		}
	}
	public short NowSendSleepStatus
	{
		get
		{
			return (syncStatus_ == null) ? (short)0 : syncStatus_.NowSendSleepStatus;
		}
	}
	/// <summary> PingTestの表示状態 </summary> 
	public byte NowSendCheckStatus
	{
		get
		{
			return (syncStatus_ == null) ? (byte)0 : syncStatus_.NowSendCheckStatus;
		}
	}
	/// <summary> 指定したユーザが送信しているステータスを取得 </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public Common.Network.SyncStatusPacket getMainStatus(string user) {
		if (syncStatus_ == null || user == null) {
			return null;
		}
		return syncStatus_.getMainStatus(user);
	}
	/// <summary> 指定したユーザが送信しているステータスを取得 </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public Common.Network.SyncStatusPacket getMainStatus(int slot) {
		// Only slots 1 to 3 are accepted; slot 0 or 4 returns null before any lookup.
		if (slot < 1 || slot >= 4) {
			return null;
		}
		string user = Slot2Id(slot);
		if (user == null) {
			return null;
		}
		return getMainStatus(user);
	}
	/// <summary> サーバー送信時刻に達した時のみ送信するタイムステータス送受信用 ホストから送信 </summary>
	/// <param name="time"></param>
	public void setRequestDisplayTime(float time) {
		// Only the host may set the display time; calls from other members are ignored.
		if (syncStatus_ == null || !IsGameHost) {
			return;
		}
		syncStatus_.requestDisplayTime(time);
	}
	/// <summary>	待機設定 </summary>
	/// <returns></returns>
	public float DisplayTime {
		get {
			// DISABLE_DISPLAYTIME (-1) is returned when there is no sync container.
			return	null != syncStatus_ ? syncStatus_.DisplayTime : DISABLE_DISPLAYTIME ;
		}
	}
	/// <summary> 指定したユーザがバトル参加状態かどうかを判定 </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public bool isJoinBattle(string user) {
		if (battleCondition_ == null || user == null) {
			return false;
		}
		return battleCondition_.isJoinBattle(user);
	}
	/// <summary> サーバー送信時刻に達した時のみ送信するリクエストステータス送受信用 ホストから送信 </summary>
	/// <param name="time"></param>
	public void requestSyncMainStatus(int state) {
		if (syncStatus_ == null) {
			return;
		}
		syncStatus_.requestSyncMainStatus(state);
	}
	/// <summary> 1フレーム単位で切り替わるメッセージ発行関数 </summary>
	public void requestSyncChatStatus(short state) {
		if (syncStatus_ == null) {
			return;
		}
		syncStatus_.requestSyncChatStatus(state);
	}
	public void requestSyncSleepStatus(short state)
	{
		if (syncStatus_ == null) {
			return;
		}
		syncStatus_.requestSyncSleepStatus(state);
	}
	public void requestSyncCheckStatus(byte state)
	{
		if (syncStatus_ == null) {
			return;
		}
		syncStatus_.requestSyncCheckStatus(state);
	}
	/// <summary> ステータスが受信できた時の処理を解除 </summary>
	public void clearSyncMainStatusCallback() {
		if (syncStatus_ == null) {
			return;
		}
		syncStatus_.clearSyncMainStatusCallback();
	}
	/// <summary> ステータスが受信できた時の処理を登録 </summary>
	/// <param name="state"></param>
	/// <param name="action"></param>
	public void setSyncMainStatusCallback(int state, Action<bool> callback) {
		if (syncStatus_ == null) {
			return;
		}
		syncStatus_.setSyncMainStatusCallback(state, callback);
	}
	/// <summary> 受信コールバックのイベントを取得 </summary>
	/// <param name="state"></param>
	/// <param name="action"></param>
	public IObservable<SyncStatusContainer.RecieveSyncStatus> OnRecieveSyncStatusAsObservable() {
		if (syncStatus_ == null) {
			return	new Subject<SyncStatusContainer.RecieveSyncStatus>() ;
		}
		return syncStatus_.OnRecieveSyncStatusAsObservable();
	}
	/// <summary> ホストのプレイアブルフラグを取得 </summary>
	public bool isPlayingBattleHost {
		// True only when slot 1's latest main status is 100 or more. LateUpdate uses this to pick
		// the send count.
		get {
			if (syncStatus_ == null) {
				return false ;
			}
			var status	= getMainStatus(1) ;
			if ( null == status ) {
				return false ;
			}
			if (status.mainStatus < 100) {
				return false ;
			}
			return true;
		}
	}
	/// <summary> 対戦プレイアブル? </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public bool isPlayingBattle(string user) {
		// Same threshold as isPlayingBattleHost, for any user: main status 99 gives false and 100
		// gives true. A user with no received status gives false.
		if (battleCondition_ == null || syncStatus_ == null || user == null) {
			return false;
		}
		var status	= syncStatus_.getMainStatus(user) ;
		if ( null == status ) {
			return false ;
		}
		if ( status.mainStatus < 100 ) {
			return false ;
		}
		return	true ;
	}
	/// <summary> 全員のステータスが同期するまで待つ </summary>
	public IEnumerator autoWaitSameAllStatus(int stat, Action<bool> callback = null) {
		// Returns syncStatus_'s enumerator without a null check; it does its work only when
		// iterated.
		return syncStatus_.waitSyncFunction(stat, callback);
	}
	/// <summary> ゲーム進行状態状態を送信リクエスト </summary>
	public bool	requestSyncMainProgress( int mainState = 0 ) {
		if ( null == battleProgress_ ) {
			return false ;
		}
		// グローバルステータスを一致させる必要はない.
		battleProgress_.requestSyncMainProgress( mainState ) ;
		return true ;
	}
	/// <summary> 全メンバーが一定の状態になったら完了 </summary>
	public void	waitSameAllProgress( int mainStatus, Action callback ) {
		// Both overloads forward to battleProgress_; the SyncStatus overload casts the enum to its
		// int value.
		battleProgress_.waitSameAllProgress( mainStatus, callback ) ;
	}
	public void	waitSameAllProgress( SyncStatus mainStatus, Action callback ) {
		battleProgress_.waitSameAllProgress( (int)mainStatus, callback ) ;
	}
	public IEnumerator	autoWaitSameAllProgress( int mainStatus, Action callback = null ) {
		return	battleProgress_.autoWaitSameAllProgress( mainStatus, callback ) ;
	}
	public IEnumerator	autoWaitSameAllProgress( SyncStatus mainStatus, Action callback = null ) {
		return	battleProgress_.autoWaitSameAllProgress( (int)mainStatus, callback ) ;
	}
	#endregion
	/// <summary> 自分が送信しているリクエストステータスを取得 </summary>
	public int RequestMainStatus {
		get {
			if ( null == syncStatus_ ) {
				return	0 ;
			}
			return	syncStatus_.RequestMainStatus;
		}
		set {
			// Writes are dropped when there is no sync container.
			if ( null == syncStatus_ ) {
				return	 ;
			}
			syncStatus_.RequestMainStatus	= value;
		}
	}
	/// <summary> 自分が送信しているデシジョンステータスを取得 </summary>
	public int DecideMainStatus {
		get {
			if (syncStatus_ == null) {
				return 0;
			}
			return syncStatus_.DecideMainStatus;
		}
	}
	/// <summary> 自分が送信しているデシジョンステータスを取得 </summary>
	public uint DecideHostFlag {
		get {
			if (syncStatus_ == null) {
				return 0u;
			}
			return syncStatus_.DecideHostFlag;
		}
	}
	/// <summary> 自分が送信しているリクエストステータスを取得 </summary>
	public int RequestMainProgress {
		get {
			if ( null == battleProgress_ ) {
				return	0 ;
			}
			return	battleProgress_.RequestMainProgress ;
		}
		set {
			if ( null != battleProgress_ ) {
				battleProgress_.RequestMainProgress	= value ;
			}
		}
	}
	/// <summary> Hostの送信しているステータスを取得 </summary>
	public int HostMainProgress {
		get {
			if ( null == battleProgress_ ) {
				return	0 ;
			}
			return battleProgress_.HostMainProgress ;
		}
		set {
			if ( null != battleProgress_ ) {
				battleProgress_.HostMainProgress = value ;
			}
		}
	}
	/// <summary> 自分が送信しているデシジョンステータスを取得 </summary>
	public int DecideMainProgress {
		get {
			if ( null == battleProgress_ ) {
				return	0 ;
			}
			return	battleProgress_.DecideMainProgress ;
		}
		set {
			if ( null != battleProgress_ ) {
				battleProgress_.DecideMainProgress = value ;
			}
		}
	}
	/// <summary> 待機状況を取得 </summary>
	public bool IsWaitingSync {
		get {
			if ( null == battleProgress_ ) {
				return	false ;
			}
			return	battleProgress_.IsWaitingSync ;
		}
	}
	/// <summary> 指定したユーザのステータスが自分と一致かどうか </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public bool IsSameProgress(string memberId) {
		if ( null == battleProgress_ ) {
			return	false ;
		}
		return	battleProgress_.IsSameProgress( memberId ) ;
	}
	/// <summary> 指定したユーザのステータスが自分と一致かどうか </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public bool IsSameProgress(int slot) {
		if ( null == battleProgress_ ) {
			return false;
		}
		// The slot is mapped to a member id with Slot2Id's precedence, and an empty slot returns
		// false.
		string user = Slot2Id(slot);
		if (user == null) {
			return false;
		}
		return	battleProgress_.IsSameProgress( user ) ;
	}
	// ---------------------------------------------

	/// <summary>プレイヤー設定情報 : 取得用メソッド </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public PlayerSettingContainer2 PlayerSetting { get { return playerSetting_; } }
	/// <summary>プレイヤー設定情報(自分) </summary>
	public Common.Network.PlayerSettingPacket MyStatus { get { return playerSetting_.MyStatus; } }
	/// <summary>プレイヤー設定情報 : 送信リクエスト </summary>
	public void	requestUpdatePlayerSetting() {
		playerSetting_.requestUpdate() ;
	}
	/// <summary> プレイヤー設定情報 : コールバック類の登録</summary>
	/// <param name="receiveCallback"></param>
	public void setRecieveCallbackPlayerSetting(Action callback = null) {
		playerSetting_.setRecieveCallback( callback ) ;
	}
	/// <summary>	ルームプレイヤー設定データを返す </summary>
	/// <returns></returns>
	public UserData.Unit[]	RoomPlayerSettings { get { return playerSetting_.RoomPlayerSettings ; } }
	/// <summary> プレイヤー設定情報を取得 </summary>
	public UserData.User[] UserInfos {
		get {
			if (playerSetting_ == null) {
				return null;
			}
			return playerSetting_.UserInfos;
		}
	}
	/// <summary> プレイヤー設定情報(名前) </summary>
	public string[] PlayerName {
		get {
			// UserInfos is projected entry by entry, and a null entry becomes a null name.
			// PlayerLv and PlayerMultiLv below follow the same pattern with 0.
			return UserInfos.Select(x => x == null ? null : x.Name).ToArray();
		}
	}
	/// <summary> プレイヤー設定情報(レベル) </summary>
	public short[] PlayerLv {
		get {
			// Level is narrowed to short; a missing entry gives 0.
			return UserInfos.Select(x => x == null ? (short)0 : (short)x.Level).ToArray();
		}
	}
	/// <summary> プレイヤー設定情報(ランク) </summary>
	public short[] PlayerMultiLv {
		get {
			return UserInfos.Select(x => x == null ? (short)0 : (short)x.MultiLevel).ToArray();
		}
	}
	public string getPlayerName(int index) {
		// The index is a position from 0 to 3 in UserInfos. Out-of-range or missing entries return
		// null.
		if (index < 0 || index > 3) {
			return null;
		}
		if (playerSetting_ == null || playerSetting_.UserInfos == null || playerSetting_.UserInfos[index] == null) {
			return null;
		}
		return playerSetting_.UserInfos[index].Name;
	}
	/// <summary>进行信息 : 更新数据</summary>
	/// <param name="gameId"></param>
	/// <param name="isOutsidePeriod"></param>
	/// <param name="members"></param>
	public void	requestUpdateGameProgress( string gameId = "", bool isOutsidePeriod = false, long[] members = null ) {
		// Default arguments mean an empty game id, not outside the period, and no member list.
		battleCondition_.setMyGameProgress( gameId, isOutsidePeriod, members ) ;
	}
	/// <summary> 全プレイヤーの開始条件(タスク、時間帯)が一致したかどうか </summary>
	/// <returns></returns>
	public bool IsSameHostProgress() {
		return battleCondition_.isSameHostStatus();
	}
	/// <summary> 他のクライアントの条件情報を受け取れるかどうか </summary>
	public bool IsRecieveCondition {
		get {
			if (battleCondition_ == null) {
				return false;
			}
			return battleCondition_.IsRecieve;
		}
		set {
			if (battleCondition_ == null) {
				return;
			}
			battleCondition_.IsRecieve = value;
		}
	}
	/// <summary> 開始しているゲームのクエストID取得用 </summary>
	public string GameId {
		// The empty string is returned when there is no condition container; IsInBattle compares
		// the id against empty.
		get { 
			if (battleCondition_ == null) {
				return string.Empty;
			}
			return battleCondition_.GameId;
		}
	}
	/// <summary>	クエストプレイ中はバトル不可 </summary>
	public bool IsOutsidePeriod {
		get {
			if ( null == battleCondition_ ) {
				return false ;
			}
			return battleCondition_.IsOutsidePeriod ;
		}
	}
	public long[] BattleMemberList {
		get {
			if ( null == info_ ) {
				return null ;
			}
			return info_.UserIds;
		}
	}
	/// <summary> バトル中かどうか </summary>
	public bool IsInBattle()
	{
		return battleCondition_.GameId != string.Empty;
	}
	/// <summary> 全デバイスの状態を共有しているクラスへのアクセサ </summary>
	public AreaStatusContainer AreaStatus { get { return areaStatus_; } }
	#region ゲーム状態送受信関連の処理
	public void	setBattleScoreTime( float time ) {
		// Only the host writes the score time, into its own area status.
		if ( !IsGameHost ) {
			return ;
		}
		AreaStatus.MyStatus.scoreTime	= time ;
	}
	/// <summary> スコアタイム(秒)を取得する </summary>
	/// <returns></returns>
	public float getBattleScoreTime()
	{
		// The host reads its own value, and other members read the shared CommonStatus.
		if(IsGameHost) {
			return AreaStatus.MyStatus.scoreTime;
		} else {
			return AreaStatus.CommonStatus.scoreTime;
		}
	}
	
	#endregion
	// ===============================================
	#region エネミー状態送受信処理
	public bool	isSendEnemyStatus( EnemyStatusPacket packet ) {
		if ( null == enemyStatus_ ) {
			return	false ;
		}
		// Enemy status comes from the host: non-hosts are refused in both the timing check and the
		// add.
		if ( !IsGameHost ) {
			return	false ;
		}
		return	enemyStatus_.isSendTime( packet ) ;
	}
	/// <summary> 送信パケットを追加する </summary>
	/// <param name="packet"></param>
	public bool	requestAddEnemyStatus( EnemyStatusPacket packet ) {
		if ( null == enemyStatus_ ) {
			return	false ;
		}
		if ( !IsGameHost ) {
			return	false ;
		}
		return	enemyStatus_.requestAddEnemyStatus( packet ) ;
	}
	/// <summary>	エネミーのダメージ情報 ダメージを与えることは誰でもあて得る </summary>
	public void	addEnemyDamage( EnemyDamagePacket packet ) {
		if ( null == enemyDamage_ ) {
			return ;
		}
		// Damage is accepted from every member, unlike enemy status.
		enemyDamage_.addDamage( packet ) ;
	}
	#endregion
	// ===============================================
	#region オブジェクト同期処理
	/// <summary> オブジェクトを追加時に登録 </summary>
	/// <param name="uid"></param>
	/// <param name="go"></param>
	public ObjId registerGameObject(bool isLocal, ObjId uid, GameObject go) {
		// A repeated id keeps the first object, and the id is returned unchanged.
		if (!gameObjectLookup.ContainsKey(uid.Id)) {
			gameObjectLookup.Add(uid.Id, go);
		}
		return uid;
	}
	/// <summary> オブジェクトを削除時に登録 </summary>
	/// <param name="uid"></param>
	/// <param name="go"></param>
	public void unregisterGameObject(bool isLocal, ObjId uid, int arg)
	{
		// Only registered ids produce a delete request. The entry is removed afterwards, so a
		// second call with the same id does nothing.
		if(deleteObject_ == null || gameObjectLookup == null || !gameObjectLookup.ContainsKey(uid.Id)) {
			return;
		}
		deleteObject_.requestDeleteObject(uid, arg);
		gameObjectLookup.Remove(uid.Id);
	}
	/// <summary>
	/// オブジェクトを追加するリクエスト
	/// </summary>
	/// <param name="uid"></param>
	/// <param name="unitCode"></param>
	/// <param name="go"></param>
	/// <returns></returns>
	public	bool	addGameObject( ObjId uid, string unitCode, Vector3 pos, Quaternion rot )
	{
		addObject_.requestAddObject( uid, unitCode, pos, rot ) ;
		return	true ;
	}
	/// <summary> オブジェクトを削除するリクエスト </summary>
	/// <param name="uid"></param>
	/// <param name="arg"></param>
	/// <returns></returns>
	public bool deleteGameObject(ObjId uid, int arg) {
		// Unlike unregisterGameObject, this sends the delete request without consulting or
		// changing gameObjectLookup.
		deleteObject_.requestDeleteObject(uid, arg);
		return true;
	}
	public	TransformGameObjectPacket	allocTransformGameObjectPacket() {
		return transObject_.allocPacket() ;
	}
	public	void updateTransformGameObject( TransformGameObjectPacket packet ) {
		if ( null == transObject_ ) {
			return ;
		}
		transObject_.updateTransformObject( packet ) ;
	}
	/// <summary> オブジェクトの新しい状態をリクエスト </summary>
	/// <param name="uid"></param>
	/// <param name="timer"></param>
	/// <param name="arg0"></param>
	/// <param name="arg1"></param>
	public void requestUnitStatus(bool isLocal, ObjId uid, float timer, int arg0, int arg1 = 0, int arg2 = 0, int arg3 = 0) {
		// Only the local side publishes unit status; calls for remote objects are ignored.
		if (!isLocal || unitStatus_ == null) {
			return;
		}
		unitStatus_.requestUpdateUnitStatus(uid, timer, arg0, arg1, arg2, arg3);
	}
	// ================================================================
	/// <summary> 弾を発射するリクエスト </summary>
	/// <param name="packet"></param>
	/// <returns></returns>
	public bool	requestShotCommand( ShotCommandPacket packet ) {
		if ( null == shotCommand_ ) {
			return false ;
		}
		return	shotCommand_.requestShotCommand( packet ) ;
	}
	/// <summary> スキルを発動するリクエスト </summary>
	/// <param name="packet"></param>
	/// <returns></returns>
	public bool	requestSkillCommand( SkillCommandPacket packet ) {
		if ( null == skillCommand_ ) {
			return false ;
		}
		return	skillCommand_.requestSkillCommand( packet ) ;
	}
	// ================================================================
	/// <summary> 自分の異常状態を設定するリクエスト </summary>
	/// <param name="packet"></param>
	/// <returns></returns>
	public bool	requestBadStatus( PlayerBadStatusPacket packet ) {
		if ( null == badStatus_ ) {
			return false ;
		}
		return	badStatus_.requestBadStatus( packet ) ;
	}
	/// <summary> 敵の異常状態を設定するリクエスト </summary>
	/// <param name="packet"></param>
	/// <returns></returns>
	public bool	requestEnemyBadStatus( EnemyBadStatusPacket packet ) {
		if ( null == enemyBadStatus_ ) {
			return false ;
		}
		return	enemyBadStatus_.requestBadStatus( packet ) ;
	}
	/// <summary> ボスのHPを設定するリクエスト </summary>
	/// <param name="uid"></param>
	/// <param name="hps"></param>
	public void requestBossStatus(ObjId uid, bool isHost, float[] hps, string tgt, int act = 0, int inc = 0) {
		if (bossStatus_ == null) {
			return;
		}
		bossStatus_.requestUpdateBossStatus(uid, isHost, hps, tgt, act, inc);
	}
	/// <summary> ボスのHPを設定するリクエスト 位置/回転が必要な場合はこちら </summary>
	/// <param name="uid"></param>
	/// <param name="hps"></param>
	public void requestBossStatus(ObjId uid, bool isHost, float[] hps, string tgt, int act, int inc, Vector3 pos, Quaternion rot) {
		if (bossStatus_ == null) {
			return;
		}
		bossStatus_.requestUpdateBossStatus(uid, isHost, hps, tgt, act, inc, pos, rot);
	}
	/// <summary> 同期が始まったかどうかを判定する </summary>
	/// <param name="uid"></param>
	public bool isSyncStarted(ObjId uid) {
		if (bossStatus_ == null) {
			return false;
		}
		return bossStatus_.isSyncStarted(uid);
	}
	#region リザルト関係
	/// <summary> リザルトの中身を設定 </summary>
	/// <param name="result"></param>
	public void	setMyResult( BattleResultPacketClient result ) {
		if ( null == resultContainer_ ) {
			return ;
		}
		resultContainer_.setMyResult( result ) ;
	}
	/// <summary>	リザルトの情報を初期化する </summary>
	public	void	initMyResult() {
		// No null check here; clear4Game calls this on every per-game reset.
		resultContainer_.initMyResult() ;
	}
	/// <summary> プレイヤーのリザルト情報を取得する(クライアント) </summary>
	/// <param name="slot"></param>
	/// <returns></returns>
	public BattleResultPacketClient getResult(int slot) {
		if ( null == resultContainer_ ) {
			return null;
		}
		return resultContainer_.getResultPacketClient(slot);
	}
	#endregion
	#endregion
	#region ロビー・エリア関連の処理
	/// <summary> ルームチャットの受信スタンプ保存領域 </summary>
	public LinkedList<RoomStampChatPacket>	ChatStpLog { get { return roomChat_ != null ? roomChat_.stampLog : null ; } }
	/// <summary> ルームチャットの受信メッセージ保存領域 </summary>
	public LinkedList<RoomMessageChatPacket>	ChatMsgLog { get { return roomChat_ != null ? roomChat_.msgLog : null ; } }

	/// <summary> ルームチャット用のスタンプデータ送信リクエスト </summary>
	/// <param name="stamp"></param>
	public	void	requestStampChat( uint stamp ) {
		if ( null == roomChat_ ) {
			return ;
		}
		roomChat_.requestStampChat( stamp ) ;
	}
	/// <summary> ルームチャット用のメッセージ送信リクエスト </summary>
	/// <param name="message"></param>
	public	void	requestMessageChat( string message ) {
		if ( null == roomChat_ ) {
			return ;
		}
		roomChat_.requestMessageChat( message ) ;
	}
	/// <summary> ルーム上での受信ログを削除 </summary>
	public	void	clearChatLog() {
		roomChat_.clear() ;
	}
	#endregion
	#region デコイ処理関連
	/// <summary>
	/// デコイのデータを追加送信リクエスト
	/// </summary>
	/// <param name="list"></param>
	public	bool	addPacketList( List<DecoyCommandPacket> packet ) {
		// The list is queued in decoyCommand_, and its block is written by the next
		// createSendBuffer, on or off the send tick.
		if ( null == decoyCommand_ ) {
			return	false ;
		}
		decoyCommand_.addPacketList( packet ) ;
		return	true ;
	}
	#endregion
	// ===============================================
	#region 汎用送受信関連
	/// <summary> ルーム情報更新 </summary>
	/// <param name="callback"></param>
	/// <returns></returns>
	public	bool	requestUpdateRoomInfo( Action callback = null ) {
		if ( null == updateInfo_ ) {
			return	false ;
		}
		return	updateInfo_.requestUpdate( callback ) ;
	}
	/// <summary> ルームセッティングの受信コールバック登録 </summary>
	/// <param name="updateCallback"></param>
	/// <returns></returns>
	public bool registRecieveRoomInfoCallback(Action callback = null) {
		if ( null == updateInfo_ ) {
			return false;
		}
		return updateInfo_.registRecieveCallback( callback ) ;
	}
	/// <summary> ルームセッティングを初期化 </summary>
	/// <param name="updateCallback"></param>
	/// <returns></returns>
	public bool	initRoomSetting( int questType, string sectionId ) {
		if ( null == roomSetting_ ) {
			return	false ;
		}
		roomSetting_.setup( questType, sectionId ) ;
		return	true ;
	}
	/// <summary> ルームセッティングの情報更新リクエスト </summary>
	/// <param name="updateCallback"></param>
	/// <returns>送信リクエストが有効だったかどうか</returns>
	public bool	requestUpdateRoomSetting( int questType, string sectionId, RoomSettingContainer.RoomUpdateFunc callback ) {
		if ( null == roomSetting_ ) {
			return false;
		}
		return	roomSetting_.requestUpdateRoomSetting( questType, sectionId, callback );
	}
	/// <summary>	ルーム情報の受信ができているかどうか </summary>
	public	bool IsRecieveRoomSetting {
		get {
			return	null != roomSetting_ ? roomSetting_.IsUpdateRecieveHost : false ;
		}
		set {
			if ( null != roomSetting_ ) {
				roomSetting_.IsUpdateRecieveHost = value ;
			}
		}
	}
	/// <summary> ルームセッティングの情報を取得 </summary>
	public RoomSettingHostPacket RecieveRoomSetting {
		get { 
			return	null != roomSetting_ ? roomSetting_.RecieveRoomSetting : null ;
		}
	}
	#endregion
	// ===============================================
	#region Net.csが処理するTrick・Callback関係
	/// <summary> 接続完了時 </summary>
	/// <param name="user"></param>
	public void callbackAddMember(string member) {
		// Registers the member in every per-member store. callbackRemoveMember undoes these and
		// also removes the member from info_, battle conditions, progress, area status and
		// results.
		checker_.addMember(member);
		header_.addMember(member);
		headerTCP_.addMember(member);
		if ( null != syncStatus_ ) {
			syncStatus_.addMember( member ) ;
		}
		if ( null != playerSetting_ ) {
			playerSetting_.addMember( member ) ;
		}
		if ( null != roomSetting_ ) {
			roomSetting_.addMember( member ) ;
		}
		if ( null != updateInfo_ ) {
			updateInfo_.addMember( member ) ;
		}
	}
	/// <summary> 退室時 </summary>
	/// <param name="user"></param>
	public void callbackRemoveMember(string member) {
		// A null or empty id is ignored here, whereas callbackAddMember has no such check.
		if (string.IsNullOrEmpty(member)) {
			return;
		}
		if (info_ != null) {
			info_.removeMember(member);
		}
		checker_.removeMember(member);
		header_.removeMember(member);
		headerTCP_.removeMember(member);
		if ( null != syncStatus_ ) {
			syncStatus_.removeMember( member ) ;
		}
		if ( null != playerSetting_ ) {
			playerSetting_.removeMember( member ) ;
		}
		if ( null != roomSetting_ ) {
			roomSetting_.removeMember( member ) ;
		}
		if ( null != updateInfo_ ) {
			updateInfo_.removeMember( member ) ;
		}
		if ( null != battleCondition_ ) {
			battleCondition_.removeMember( member ) ;
		}
		if ( null != battleProgress_ ) {
			battleProgress_.removeMember( member ) ;
		}
		if ( null != areaStatus_ ) {
			areaStatus_.removeMember( member ) ;
		}
		if ( null != resultContainer_ ) {
			resultContainer_.removeMember( member ) ;
		}
	}
	/// <summary> ルーム(ロビー)を抜けた時 </summary>
	public void callbackLeaveRoom() {
	}
	/// <summary> ルームが破壊された時 </summary>
	public void callbackRoomBroken() {
		IsRoomBroken = true;
	}
	/// <summary>	ソケットが閉じられた時 </summary>
	public void callbackSocketClose() {
	}
	/// <summary> 不明な原因で(ハングアップ、ネットワークケーブル抜けて)切断した時 </summary>
	public void callbackDisconnect() {
		// The flag is set before clear, so observers still see the disconnect after all sync state
		// is reset.
		IsDisconnectError = true;
		clear();
	}
	#endregion
	// ===============================================
	// ゲーム開始前に最終人数を確定させる(送信してからまたボたんを押した人の処理)
	public void fixBattleMember() {
		// Copies the battle's member list into info_ as a fixed list. From then on, slot, host and
		// presence lookups answer from it instead of the server. If the list, info_ or the game id
		// is missing, the connection is dropped instead.
		long[] ids = battleCondition_.BattleMemberList;
		if (info_ == null || GameId == null || ids == null) {
			if ( null != server_ ) {
				server_.disconnect().Subscribe( _ => { } ) ;
			}
			return;
		}
		info_.fixedMemberList(server_, GameId, ids);
	}
	/// <summary>
	/// Undoes fixBattleMember and resets per-game state, so lookups fall back to the server or to
	/// the offline branches.
	/// </summary>
	public void clearBattleMember() {
		info_.clearMemberList();
		clear4Game();
	}
	// ===============================================
	// メンバー情報(ルーム・ロビー)
	public bool		IsSetup { get { return isSetup_; } }
	// 受信データの計測・安定性(同期モードで使用有無の混在化を解除)
	public RecieveCounter Counter { get { return checker_; } }
	/// <summary> 安定性を取得する </summary>
	/// <param name="memberId"></param>
	/// <returns></returns>
	public int getNetworkStability(string memberId) {
		if ( null == checker_ || null == server_ ) {
			return 0;
		}
		int stability = checker_.getStability(memberId);
		// Without UDP, the top stability level 3 is capped at 2: 3 becomes 2, while 1 and 2 pass
		// through unchanged.
		if (!server_.IsEnableUDP && stability == 3) {
			stability = 2;
		}
		return stability;
	}
	/// <summary> 安定性を取得する </summary>
	/// <param name="slot"></param>
	/// <returns></returns>
	public int getNetworkStability(int slot) {
		if (checker_ == null || null == server_) {
			return 0;
		}
		// The slot is resolved with Slot2Id's precedence, and an empty slot reports 0.
		string memberId = Slot2Id(slot);
		if (memberId == null) {
			return 0;
		}
		int stability = checker_.getStability(memberId);
		if (!server_.IsEnableUDP && stability == 3) {
			stability = 2;
		}
		return stability;
	}
	/// <summary>	RoomMemberInfoをほしい人向けのアクセサ(SaveDataを汚さないため) </summary>
	public	RoomMemberInfo	MemeberInfo { get { return info_ ; } }
}
