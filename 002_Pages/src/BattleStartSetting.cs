/*
 * Carries everything a battle needs at start: the quest type and quest-specific info, the party
 * slots, level and round offsets, perfect counts, and the stage and demo tables. It also owns a
 * static MarchData whose PartyData holds per-character carry-over state (HP, active skill counts,
 * tension, first-entry values) between battles. pushPlayerUnitStatus reads the live units from
 * UnitManager into that store, popPlayerUnitStatus writes it back, and resetPlayerUnitStatus
 * rebuilds it from the values it was created with. Because march is static and every constructor
 * replaces it, creating any new setting resets what IsMarchMode, MarchParams and March report for
 * all instances.
 */
using PMath;
using System.Collections.Generic;
using WebApi.Decoder;
using Pages.Frame.QuestTop;
using Pages.Frame.QuestTop.SubPages.FrontierMap;
using UnityEngine;
using Btl.March;

public class BattleStartSetting
{
	/// <summary>
	/// playerSettingを作成するためのクラス
	/// </summary>
	public struct UnitMakeData
    {
        /// <summary>
        /// Passed unchanged to UserData.Chara when updateBattleStartSettingParty fills a slot.
        /// </summary>
        public readonly CommonUnitV2Type chara;
        public readonly IList<CommonWeaponV2Type> wep;
        public readonly IList<CommonEquipmentV2Type> equip;

        public UnitMakeData(CommonUnitV2Type chara, IList<CommonWeaponV2Type> wep, IList<CommonEquipmentV2Type> equip)
        {
            this.chara = chara;
            this.wep = wep;
            this.equip = equip;
        }
    }

    /// <summary>
    /// クエストの種類により引き継がれる値が違うのでこれで管理する。
    /// クラスとして作る
    /// </summary>
    public class QuestInfo {}

    /// <summary>
    /// Quest info for normal quests, holding a section id and a level. DebugBattleStartSetting
    /// builds one from its sectionId and level arguments.
    /// </summary>
    public class QuestNmlInfo : QuestInfo
    {
        public readonly string secId;
        public readonly int level;

        public QuestNmlInfo(string secId, int level)
        {
            this.secId = secId;
            this.level = level;
        }
    }

    /// <summary>
    /// The only QuestInfo variant that carries buffs. buffParams returns its hashes and yields null
    /// for any other variant.
    /// </summary>
    public class QuestFroInfo : QuestInfo
    {
        public readonly uint froId;
        public readonly string mapId;
        public readonly long hexIdx;
        public readonly Pages.Frame.QuestTop.SubPages.FrontierMap.BuffData buff;

        public QuestFroInfo(uint froId, string mapId, long hexIdx, uint[] buffHashes)
        {
            this.froId = froId;
            this.mapId = mapId;
            this.hexIdx = hexIdx;  // goalStageCond.idx
            // Builds a new BuffData from the raw hashes, while the other constructor stores the
            // given BuffData reference as it is, shared with the caller.
            this.buff = new Pages.Frame.QuestTop.SubPages.FrontierMap.BuffData(buffHashes);
        }

        public QuestFroInfo(uint froId, string mapId, long hexIdx, BuffData buff)
        {
            this.froId = froId;
            this.mapId = mapId;
            this.hexIdx = hexIdx;  // goalStageCond.idx
            this.buff = buff;
        }
    }

    /// <summary>
    /// レベルオーバーの値を保持するデータ
    /// </summary>
    public struct levelOffset
    {
        public readonly int zakoLevel;  //= -1
        public readonly int bossLevel;  //= -1
        public readonly int zakoRound;  //= -1
        public readonly int bossRound;  //= -1

        /// <summary>
        /// Arguments are stored by name: the second goes into zakoRound and the third into
        /// bossLevel. Callers must pass values in that order.
        /// </summary>
        public levelOffset(int zl, int zr, int bl, int br) {
            zakoLevel = zl;
            bossLevel = bl;
            zakoRound = zr;
            bossRound = br;
        }
    }

    /// <summary>
    /// Perfect情報を保持するデータ
    /// </summary>
    public struct PerfectInfo
    {
        public readonly int num;
        public readonly int chain;
        public readonly int max;

        public PerfectInfo(int num_, int chain_, int max_) {
            num   = num_;
            chain = chain_;
            max   = max_;
		}
    }

    ///
    /// パーティー情報
    /// 
    public class PartyData
    {
        /// <summary>
        /// marchParams is the working store that push, pop, search and set operate on.
        /// originalParams keeps the array given at construction so resetPlayerUnitStatus can
        /// rebuild from it. A null marchParams means no march store exists.
        /// </summary>
        public ContinuousParam[] marchParams;
        public ContinuousParam[] originalParams;

        string currentPlayerId_ = string.Empty;


        public PartyData(ContinuousParam[] param = null) {
            marchParams = null;
            if( param != null ) {
                // The working store gets new ContinuousParam objects built from each entry, while
                // originalParams keeps the caller's array itself.
                marchParams = new ContinuousParam[param.Length];
                for( int i = 0; i < param.Length; i++ ) {
                    marchParams[i] = new ContinuousParam(param[i]);
                }
            }
            originalParams = param;

            //プレイヤーのインデックス初期値
            currentPlayerId_ = ObjId.generateId(ObjId.ManagedType.Player, 0);
        }

        /// <summary>
        /// パーティーデータ検索
        /// </summary>
        /// <param name="charaBaseHash"></param>
        /// <returns></returns>
        public ContinuousParam searchStockData(uint charaBaseHash)
        {
            // Linear search that skips empty slots and returns the first entry whose id matches.
            // It returns null when there is no store or no match.
            if( marchParams == null ) {
                return null;
            }

            ContinuousParam retData = null;
            for (int i = 0; i < marchParams.Length; i++)
            {
                var charaData = marchParams[i];
                if (charaData == null) {
                    continue;
                }

                if (charaData.id == charaBaseHash) {
                    retData = charaData;
                    break;
                }
            }
            return retData;
        }

        /// <summary>
        /// パーティーデータ検索
        /// </summary>
        /// <param name="charaId"></param>
        /// <returns></returns>
        public ContinuousParam searchStockData(string charaId) {
            // The string id is hashed with CRC32 using the seed shown, so it matches only if the
            // stored ids were hashed the same way.
            var charaBaseHash = CRC32.compute(charaId, uint.MaxValue);
            return searchStockData(charaBaseHash);
        }

        /// <summary>
        /// パーティーデータ取得
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ContinuousParam getStockData(int index) {
            // Out-of-range indexes give null. For example, index 4 with four entries returns null.
            if( (index < 0)||( marchParams.Length <= index) ) {
                return null;
            }

            return marchParams[index];
        }

        /// <summary>
        /// パーティーデータ設定
        /// </summary>
        /// <param name="stock"></param>
        /// <returns></returns>
        public bool setStockData(ContinuousParam stock) {
            // Replaces the entry whose id matches stock.id, storing the given object itself. It
            // never appends, so an unknown id or a missing store returns false.
            if( marchParams == null ) {
                return false;
            }

            for (int i = 0; i < marchParams.Length; i++)
            {
                var charaData = marchParams[i];
                if (charaData == null) {
                    continue;
                }

                if (charaData.id == stock.id) {
                    marchParams[i] = stock;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// パーティーデータ一括設定
        /// </summary>
        /// <param name="stock"></param>
        public void setStockData(ContinuousParam[] stock) {
            // Swaps in the array reference as given. Passing null clears the store, which makes
            // IsMarchMode false when this is the march party.
            marchParams = stock;
        }

        /// <summary>
        /// キャラクターの状態を保存
        /// </summary>
		public void pushPlayerUnitStatus(int tensionOffset = 0/*テンション値のズレ*/, int enterStageOffset = 0/*ステージ初回登場値のズレ*/)
		{
			// playerの情報をプッシュ
			UnitManager unitManager = UnitManager.Instance;
			// With no UnitManager the store is left untouched.
			if( null == unitManager ){
				return;
			}
			
			List<UnitBase> playerList = unitManager.getPlayerSortList();
			// A fresh array sized to the live player list replaces the whole store. Its order
			// follows getPlayerSortList, and entries for characters not in that list are dropped.
			ContinuousParam[] stock = new ContinuousParam[playerList.Count];
			for( int i = 0; i < playerList.Count; i++ ){
				UnitBase unit = playerList[i];
				int tension = unit.tension;
				int severID = 0;
				// HP is truncated to int. The server id is 0 here, and enterStageOffset is added
				// to each unit's first-entry value.
				ContinuousParam data = new ContinuousParam(
					unit.charaBaseId,
					(int)unit.getHitPoint(),
					severID,
					unit.SkillCtrl.SpecialActiveSkill.ActivateCount,
					unit.SkillCtrl.ArmActiveSkill.ActivateCount,
					unit.SkillCtrl.LegActiveSkill.ActivateCount,
					tension,
					unit.enterStage + enterStageOffset);
				stock[i] = data;
			}
			
			// Stageにプッシュ
			setStockData(stock);
			return;
		}

		/// <summary>
		/// キャラクターの状態を最新に
		/// </summary>
		public void popPlayerUnitStatus(){
			
			UnitManager unitManager = UnitManager.Instance;
			if( null == unitManager ){
				return;
			}
			
			List<UnitBase> playerList = unitManager.getPlayerSortList();
			for( int i = 0; i < playerList.Count; i++ ){
				UnitBase unit = playerList[i];
				
				ContinuousParam data = this.searchStockData(unit.charaBaseId);
				// Units with no stored entry are skipped and keep their current state.
				if( data == null ){
					continue;
				}

				float chance = 0.0f;
				unit.setHitPoint(data.hp);
				// A stored HP of 0 or less marks the unit dead, so hp 0 gives isAlive false.
				// Active skills are restored with their stored counts and a chance of 0.
				unit.isAlive = (data.hp > 0);
				unit.SkillCtrl.SpecialActiveSkill.setUsageConditions(data.spSkillCount, chance);
				unit.SkillCtrl.ArmActiveSkill.setUsageConditions(data.topsSkillCount, 0.0f);
				unit.SkillCtrl.LegActiveSkill.setUsageConditions(data.btmsSkillCount, 0.0f);
				unit.tension = data.tensionIcon;
				// Logs each restored unit's key, HP and alive flag as a warning.
				string charaKey = Singleton<Chara_BaseTableAccessor>.Instance.getKeyFromHash(unit.charaBaseId);
				Debug.LogWarningFormat( "{0}: hp:{1}: isAlive:{2}", charaKey, data.hp, unit.isAlive);
			}
			return;
		}

        /// <summary>
        /// キャラクターの状態を開始時に
        /// </summary>
        public void resetPlayerUnitStatus() {
            // Rebuilds the store from new objects made from originalParams and keeps empty slots
            // null. originalParams itself is not replaced.
            ContinuousParam[] stock = new ContinuousParam[originalParams.Length];
            for (int i = 0; i < originalParams.Length; i++) {
                stock[i] = (originalParams[i] == null) ? null : new ContinuousParam(originalParams[i]);
            }
            setStockData(stock);
            return;
        }

		/// <summary>
		/// refresh処理
		/// </summary>
		/// <param name="rate"></param>
		public void refresh(float rate, int count) {
			// ローカルでのバトルでは役には立たないと思われる。
			return;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void init(BattleStartSetting setting) {
            // Seeds the store from the setting's party slots, one entry per slot index, leaving
            // empty slots null. It then resets currentPlayerId_ to the same id the constructor
            // starts with.
            var batleSetting = setting.playerSettings;
            var stock = new ContinuousParam[batleSetting.Length];
            for (int i = 0; i < batleSetting.Length; i++) {
                var unit = batleSetting[i];
                if( unit == null ) {
                    continue;
                }
                stock[i] = new ContinuousParam(unit, 5, 0);
            }
            setStockData(stock);

            currentPlayerId_ = ObjId.generateId(ObjId.ManagedType.Player, 0);
        }

        /// <summary>
        /// 初期化
        /// </summary>
		public void init(PartyData party) {
            // Copies another party's store slot by slot, leaving empty slots null. Unlike the
            // other init, it leaves currentPlayerId_ unchanged.
            var stock = party.marchParams;
            var copy = new ContinuousParam[stock.Length];
            for (int i = 0; i < stock.Length; i++) {
                var unit = stock[i];
                if (unit == null) {
                    continue;
                }
                copy[i] = new ContinuousParam(unit);
            }
            setStockData(copy);
        }

		/// <summary>
		/// CurrentPlayerIdプロパティ
		/// </summary>
		public string CurrentPlayerId {
			get { return currentPlayerId_; }
		}
		/// <summary>
		/// CurrentPlayerObjIdプロパティ
		/// </summary>
		public ObjId CurrentPlayerObjId {
			// Parses the stored id string into a new ObjId on every read.
			get { return new ObjId(currentPlayerId_); }
		}

		/// <summary>
		/// CurrentPlayerIdプロパティ
		/// </summary>
		public void pushCurrentPlayerId() {
			UnitManager unitManager = UnitManager.Instance;
			if( null == unitManager ){
				return;
			}
			UnitBase unit = unitManager.getCurrentPlayer();
			if( null == unit ){
				return;
			}

			// Stores the live current player's id string. With no manager or no current player,
			// the previous id is kept.
			currentPlayerId_ = unit.objId.Id;
		}

		/// <summary>
		/// CurrentPlayerIdプロパティ
		/// </summary>
		public void popCurrentPlayerId() {
			UnitManager unitManager = UnitManager.Instance;
			if( null == unitManager ){
				return;
			}
			
			// Switches UnitManager back to the group index encoded in the stored id.
			ObjId objId = new ObjId(currentPlayerId_);
			int groupIndex = objId.GroupId;
			unitManager.changePlayer(groupIndex, true, false);
		}

        /// <summary>
        /// パーティーのアクティブスキルだけを
        /// </summary>
        /// <returns>The api value.</returns>
        public List<Dictionary<string, object>> getApiValue() {
            // Returns an empty list when no store exists, otherwise one dictionary per filled slot
            // in slot order.
            var ret = new List<Dictionary<string, object>>();
            if (marchParams == null) {
                return ret;
            }
            for( int i = 0; i < marchParams.Length; i++ ) {
                // Empty slots are skipped.
                if (marchParams[i] == null) {
                    continue;
                }
                ret.Add(marchParams[i].getApiValue());
            }

            return ret;
        }

    }

    /// <summary>
    /// 行軍用のデータの保持
    /// ほぼローカルパーティー情報だけだが、スリップダメージの影響をPvPとの差で吸収するために情報を溜め込んでしまう。
    /// </summary>
    public class MarchData
    {
        public bool      isInit;

        public PartyData party;

        public MarchData(ContinuousParam[] param) {
            isInit      = false;

            // The march state is a PartyData built from the given params. Null params give a party
            // with no store, so IsMarchMode is false.
            party       = new PartyData(param);
		}

		/// <summary>
		/// パーティー情報にキャラクター情報をプッシュ
		/// </summary>
        public void pushPlayerUnitStatus(int tensionOffset, int enterStageOffset) {
            party.pushPlayerUnitStatus(tensionOffset, enterStageOffset);
        }

		/// <summary>
		/// キャラクター情報を最新に
		/// </summary>
        public void popPlayerUnitStatus() {
            party.popPlayerUnitStatus();
        }

        /// <summary>
        /// キャラクター情報の初期化
        /// </summary>
        public void resetPlayerUnitStatus() {
            party.resetPlayerUnitStatus();
        }

		/// <summary>
		/// refresh処理
		/// </summary>
		/// <param name="rate"></param>
		public void refresh(float rate, int count) {
			// Forwards to PartyData.refresh, which returns without doing anything.
			party.refresh(rate, count);
			// ローカルでのバトルでは役には立たないと思われる。
			return;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void init(BattleStartSetting setting) {
            party.init(setting);
        }

        /// <summary>
        /// パーティー情報からキャラクターの hash を使って情報収集
        /// </summary>
        /// <param name="charaBaseHash"></param>
        /// <returns></returns>
        public ContinuousParam searchStockData(uint charaBaseHash) {
            return party.searchStockData(charaBaseHash);
        }

    }

    //-------------------------------------------------------------------------
    // LocalVSでのシナリオ演出で使うローカル情報のみを用意
    //-------------------------------------------------------------------------
    public struct AddParam
    {
        public uint addParamId;
    }

    public struct Mission
    {
        public uint idHash;
        public string text;
        public bool isCleard;
    }

    public bool isDebugMode;
    public readonly bool isOnlineMode;
    public readonly bool isScenarioSkip;
    public readonly int questType;
    public readonly QuestInfo questInfo;
    public readonly int partyIndex;
    public readonly long? supporterId;
    public readonly string supporterName;
    public readonly int areaNo;
    public bool isCleared;
    public readonly bool isPresetBattle;
    public int supportType;
    public readonly Mission[] missions;
    public readonly string chapterName;
    public readonly string sectionName;
    public readonly Stage_Data_TableAccessor stageTable;
    public readonly Actress_Stage_DemoTableAccessor actressStartDemoTable;
    public readonly Actress_Stage_DemoTableAccessor actressEndDemoTable;
    /// <summary>
    /// Private; read through ZakoLevel, BossLevel, ZakoRound and BossRound.
    /// </summary>
    private levelOffset level;
    public PerfectInfo perfectInfo;
    public int marchLevel;
    /// <summary>
    /// Static, so every instance shares it and each constructor replaces it. March returns it.
    /// </summary>
    public static MarchData march;

    /// <summary>
    /// The constructor replaces these initial values by assigning stageCode and both arrays from
    /// its arguments. getStartDemoMotionType and getEndDemoMotionType assume four slots.
    /// </summary>
    public readonly string   stageCode     = "stage01_0001_0001";
    public readonly UserData.Unit[] playerSettings = new UserData.Unit[4];
    public readonly UserData.User[] userInfos      = new UserData.User[4];

    //-------------------------------------------------------------------------
    public BattleStartSetting(bool isOnlineMode, bool isScenarioSkip, int questType, QuestInfo questInfo, int partyIndex, long? supporterId, string supporterName, string stageCode, int areaNo,
                              UserData.Unit[] playerSettings, UserData.User[] userInfos, Mission[] missions, string chapterName, string sectionName, Stage_Data_TableAccessor stageTable,
                              int supportType, levelOffset level, PerfectInfo perfect, bool isCleared, bool isPresetBattle, ContinuousParam[] marchParams = null, int marchLevel = 0) {
        this.isOnlineMode      = isOnlineMode;
        this.isScenarioSkip    = isScenarioSkip;
        this.questType         = questType;
        this.questInfo         = questInfo;
        this.supportType       = supportType;
        this.partyIndex        = partyIndex;
        this.supporterId       = supporterId;
        this.supporterName     = supporterName;
        this.stageCode         = stageCode;
        this.areaNo            = areaNo;
        this.playerSettings    = playerSettings;
        this.userInfos         = userInfos;
        this.missions          = missions;
        this.chapterName       = chapterName;
        this.sectionName       = sectionName;
        // A null table is replaced with an accessor built from null, so IsPractice always has
        // something to query.
        this.stageTable        = stageTable ?? new Stage_Data_TableAccessor(null);
        // Both actress demo tables are created anew for each setting, by table name.
        this.actressStartDemoTable = new Actress_Stage_DemoTableAccessor("actress_stage_start_demo");
        this.actressEndDemoTable = new Actress_Stage_DemoTableAccessor("actress_stage_end_demo");
        this.supportType       = supportType;
        this.level             = level;
        this.perfectInfo       = perfect;
        this.isCleared         = isCleared;
        this.isPresetBattle     = isPresetBattle;
        // Replaces the static march state for all instances; with marchParams null the result is
        // no march.
        march                  = new MarchData(marchParams);
        this.marchLevel        = marchLevel;
    }

	public BattleStartSetting(bool isOnlineMode, bool isScenarioSkip, int questType, QuestInfo questInfo, int partyIndex, long? supporterId, string supporterName, string stageCode, int areaNo,
	                          UserData.Unit[] playerSettings, UserData.User[] userInfos, Mission[] missions, string chapterName = null, string sectionName = null, Stage_Data_TableAccessor stageTable = null, int supportType = 2, int zakoLevel = -1, int bossLevel = -1,  int zakoRound = -1,
	                          int bossRound = -1, int perfectNum = 0, int perfectChain = 0, int perfectMax = 5, bool isCleared = false, bool isPresetBattle = false, ContinuousParam[] marchParams = null, int marchLevel = 0) {
		// Makes the same assignments as the constructor above. Here the level offsets and perfect
		// counts arrive as separate values with defaults and are packed into their structs below.
		this.isOnlineMode      = isOnlineMode;
		this.isScenarioSkip    = isScenarioSkip;
		this.questType         = questType;
		this.questInfo         = questInfo;
		this.supportType       = supportType;
		this.partyIndex        = partyIndex;
		this.supporterId       = supporterId;
		this.supporterName     = supporterName;
		this.stageCode         = stageCode;
		this.areaNo            = areaNo;
		this.playerSettings    = playerSettings;
		this.userInfos         = userInfos;
		this.missions          = missions;
		this.chapterName       = chapterName;
		this.sectionName       = sectionName;
		this.stageTable        = stageTable ?? new Stage_Data_TableAccessor(null);
        this.actressStartDemoTable = new Actress_Stage_DemoTableAccessor("actress_stage_start_demo");
        this.actressEndDemoTable = new Actress_Stage_DemoTableAccessor("actress_stage_end_demo");
        this.supportType       = supportType;
		// Arguments are passed as level, round, level, round, the order of levelOffset's
		// parameters.
		this.level             = new levelOffset(zakoLevel, zakoRound, bossLevel, bossRound);
        // With the defaults, the offsets are all -1 and the perfect info is 0, 0, 5.
        this.perfectInfo       = new PerfectInfo(perfectNum, perfectChain, perfectMax);
        this.isCleared         = isCleared;
        this.isPresetBattle     = isPresetBattle;
        march                  = new MarchData(marchParams);
        this.marchLevel        = marchLevel;
    }

    public uint[] buffParams {
        get {
            uint[] buffHashes = null;
            var froQuest = this.questInfo as QuestFroInfo;
            if (froQuest != null)
            {
                buffHashes = froQuest.buff.hashes;
            }
            return buffHashes;
        }
    }
	
	/// <summary>
	/// レベルオーバーのゲッター
	/// </summary>
	public int ZakoLevel
	{
		get
		{
			return this.level.zakoLevel;
		}
	}

	/// <summary>
	/// レベルオーバーのゲッター
	/// </summary>
	public int BossLevel
	{
		get
		{
			return this.level.bossLevel;
		}
	}

	/// <summary>
	/// ラウンドオーバーのゲッター
	/// </summary>
	public int ZakoRound
	{
		get
		{
			return this.level.zakoRound;
		}
	}

	/// <summary>
	/// ラウンドオーバーのゲッター
	/// </summary>
	public int BossRound
	{
		get
		{
			return this.level.bossRound;
		}
	}

	/// <summary>
	/// パーティー情報の更新
	/// </summary>
	/// <param name="partyData">パーティー情報</param>
	/// <param name="supporter">サポーター情報</param>
	public void updateBattleStartSettingParty(IEnumerable<KeyValuePair<int, UnitMakeData>> partyData, BattleStartSetting.UnitMakeData? supporter)
	{
		// playerSetting を作成;
		// 初期化
		for (int i = 0; i < playerSettings.Length; i++) {
			// All slots are cleared first, so slots missing from partyData end up empty.
			playerSettings[i] = null;
		}
		foreach (KeyValuePair<int, BattleStartSetting.UnitMakeData> data in partyData) {
			// Each key is a slot index and must be within the array, 0 to 3 when it has four
			// slots. Party members and the supporter both get UserNameId from
			// Synchronizer2.Instance.
			playerSettings[data.Key] = new UserData.Unit(new UserData.Chara(data.Value.chara, data.Value.wep, data.Value.equip), false);
			playerSettings[data.Key].playerId = Synchronizer2.Instance.UserNameId;
		}
		if (supporter != null) {
			// The supporter takes the first empty slot and is dropped if every slot is full.
			// Example: party keys 0 and 2 put the supporter in slot 1.
			for (int i = 0; i < playerSettings.Length; i++) {
				if (playerSettings[i] == null) {
					playerSettings[i] = new UserData.Unit(new UserData.Chara(supporter.Value.chara, supporter.Value.wep, supporter.Value.equip), true);
					playerSettings[i].playerId = Synchronizer2.Instance.UserNameId;
					break;
				}
			}
		}
	}

	/// <summary>
	/// チュートリアルかどうか
	/// </summary>
	public bool IsTutorialMode { get { return this.stageCode.StartsWith("stage_tutorial"); } }

	/// <summary>
	/// チュートリアルの最初のステージかどうか
	/// </summary>
	public bool IsTutorialFirstStage { get { return this.stageCode == "stage_tutorial_01_01_01_1"; } }

	/// <summary>
	/// 特訓クエストかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is practice; otherwise, <c>false</c>.</value>
	public bool IsPractice { get { return this.stageTable.isPractice(this.stageCode); } }

	/// <summary>
	/// ストーリークエストかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is story mode; otherwise, <c>false</c>.</value>
	public bool IsStoryMode
	{
		get
		{
			// FrontierStory counts as both story mode and frontier mode.
			return this.questType == Pages.Frame.QuestTop.QuestType.SingleQuest.Index ||
				this.questType == Pages.Frame.QuestTop.QuestType.FrontierStory.Index;
		}
	}

    /// <summary>
    /// フロンティアかどうか
    /// </summary>
    public bool IsFrontierMode {
        get {
            // FrontierQuest, FrontierEvent and FrontierStory all count here, while
            // IsPermanentFrontier accepts FrontierQuest alone.
            return questType == Pages.Frame.QuestTop.QuestType.FrontierQuest.Index ||
                   questType == Pages.Frame.QuestTop.QuestType.FrontierEvent.Index ||
                   questType == Pages.Frame.QuestTop.QuestType.FrontierStory.Index;
        }
    }

    /// <summary>
    /// フロンティアかどうか
    /// </summary>
    public bool IsPermanentFrontier {
        get {
            return questType == Pages.Frame.QuestTop.QuestType.FrontierQuest.Index;
        }
    }

    /// <summary>
    /// 行軍モードかどうか
    /// </summary>
    public bool IsMarchMode
    {
        get
        {
            // Reads the static march state, so it reflects the most recently constructed setting,
            // not necessarily this one.
            return (March.party.marchParams != null);
        }
    }

    /// <summary>
    /// 行軍用ストックデータ
    /// </summary>
    public ContinuousParam[] MarchParams
    {
        get
        {
            return March.party.marchParams;
        }
    }

    /// <summary>
    /// デモの種類
    /// アクトレス開始デモ
    /// </summary>
    public int getStartDemoMotionType(int playerIndex) {
        // Indexes outside 0 to 3 give 0. Otherwise the slot's actress is looked up in the start
        // demo table, and 0 is returned unless that actress is marked special.
        if ((playerIndex < 0) || (4 <= playerIndex)) {
            return 0;
        }

        int ret = 0;

        if (this.actressStartDemoTable.isSpecialDemo(this.playerSettings[playerIndex].Character.ExActressId)) {
            ret = (int)Actress_Stage_DemoTableAccessor.DemoMotionType.SPECIAL;
        }

        return ret;
    }

	/// <summary>
	/// デモの種類
	/// アクトレス終了デモ
	/// </summary>
	public int getEndDemoMotionType(int playerIndex) {
		// Same lookup as getStartDemoMotionType, against the end demo table.
		if ((playerIndex < 0) || (4 <= playerIndex)) {
			return 0;
		}

		int ret = 0;
		
		if (this.actressEndDemoTable.isSpecialDemo(this.playerSettings[playerIndex].Character.ExActressId)) {
			ret = (int)Actress_Stage_DemoTableAccessor.DemoMotionType.SPECIAL;
		}

		return ret;
	}

    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    private static void debugSetDummySupporterIfNeeded(UserData.Unit[] playerSettings, int supporterIndex) {
    }

    public MarchData March {
        get {
            // Returns the static field, shared across instances.
            return march;
        }
    }
}
