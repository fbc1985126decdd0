/// <summary>
/// Decides, per enemy type in an area, whether defeating it grants stage buffs, extra quest time
/// and a message, based on rows of a buff object table. setup must run first to fetch the tables
/// and create the random generator. makeBuffData then adds child part ids to the enemy set, seeds
/// the generator, and builds a DistributeData for each enemy that has a bonus buff, drawing its
/// lottery results up front. defeatEnemy runs on each defeat and applies the buffs when the defeat
/// count and pre-drawn lot allow it. onDestroy releases everything and leaves the instance
/// unusable.
/// </summary>
public sealed class BuffDistributor {
	private EnemyparameterTableAccessor eneTbl_;
	private SkillpassiveTableAccessor psvTbl_;
	private SkilldetailTableAccessor dtlTbl_;
	/// <summary>
	/// Fetched lazily the first time bonus time is applied, then kept.
	/// </summary>
	private AreaFinishCondition finishCondition_;
	/// <summary>
	/// Created in setup and reseeded by each makeBuffData before any lot is drawn.
	/// </summary>
	private PMath.Xorshift randomObj_;
	private System.Collections.Generic.Dictionary<uint, BuffDistributor.DistributeData> buffDatas_ = new System.Collections.Generic.Dictionary<uint, BuffDistributor.DistributeData>();

	public BuffDistributor() {
	}

	/// <summary>
	/// Loads the effect of each passive skill listed under a buff object id. An id of 0 or an empty
	/// list does nothing.
	/// </summary>
	public static void loadBuffEffect(uint buffId) {
		if (buffId == 0u) {
			return;
		}
		Battle_Buff_ObjectTableAccessor bboTbl = Singleton<Battle_Buff_ObjectTableAccessor>.Instance;
		ParameterTable.IArray<uint> buffs = bboTbl.getBuffs(buffId);
		if (buffs == null || buffs.Count == 0) {
			return;
		}
		for (int i = 0; i < buffs.Count; i++) {
			UnitCtrl.Skill.PassiveSkill.loadEffect(buffs[i]);
		}
	}

	public System.Collections.Generic.Dictionary<uint, BuffDistributor.DistributeData> BuffDatas {
		get {
			return buffDatas_;
		}
	}

	public uint RandomSeed {
		get {
			return randomObj_ == null ? 0u : randomObj_.Seed;
		}
	}

	public void setup() {
		eneTbl_ = Singleton<EnemyparameterTableAccessor>.Instance;
		psvTbl_ = Singleton<SkillpassiveTableAccessor>.Instance;
		dtlTbl_ = Singleton<SkilldetailTableAccessor>.Instance;
		randomObj_ = new PMath.Xorshift();
	}

	public void onDestroy() {
		eneTbl_ = null;
		psvTbl_ = null;
		dtlTbl_ = null;
		randomObj_ = null;
		buffDatas_.Clear();
		buffDatas_ = null;
	}

	/// <summary>
	/// Both collections are changed in place: part ids are added to enmIds and their counts to
	/// enemyIdNums. The data is rebuilt from scratch on every call, so earlier activation counts
	/// are lost.
	/// </summary>
	public void makeBuffData(System.Collections.Generic.HashSet<uint> enmIds, System.Collections.Generic.Dictionary<uint, int> enemyIdNums) {
		buffDatas_.Clear();
		if (enmIds == null || enmIds.Count == 0) {
			return;
		}
		collectPartsEnemyId(enmIds, enemyIdNums);
		// Seeded after the part ids are collected and before the loop, so every lot drawn in this
		// call comes from this one seed.
		randomObj_.Seed = getRandomSeed();
		Battle_Buff_ObjectTableAccessor bboTbl = Singleton<Battle_Buff_ObjectTableAccessor>.Instance;
		BuffDistributor.DistributeData data = null;
		foreach (uint enemyId in enmIds) {
			uint buffId = getBonusBuffIdFromEnemyId(enemyId, enemyId, 0);
			if (buffId == 0u) {
				continue;
			}
			data = createDistributeData(enemyId, buffId, enemyIdNums, bboTbl);
			if (data == null) {
				continue;
			}
			buffDatas_.Add(enemyId, data);
		}
	}

	/// <summary>
	/// Returns true only when the buff fired. A null playerUnit is accepted, and then only overall
	/// buffs are applied. Threshold example for a row that is not in fraction mode, with DefeatNum
	/// 3: the check first passes at the third defeat, DefeatCheckNum becomes 3, and the next target
	/// is 6.
	/// </summary>
	public bool defeatEnemy(uint enemyId, UnitBase playerUnit) {
		if (buffDatas_.Count == 0) {
			return false;
		}
		if (enemyId == 0u) {
			return false;
		}
		if (null != playerUnit && !playerUnit.isPlayerUnit()) {
			return false;
		}
		BuffDistributor.DistributeData data = null;
		if (!buffDatas_.TryGetValue(enemyId, out data)) {
			return false;
		}
		if (data.IsInvalid) {
			return false;
		}
		int defeatCount = Battle.Instance.LogMan.PlayerLog.getEnemyDefeatCount(enemyId);
		if (!data.IsDefeatLot && data.TargetDefeatCount > defeatCount) {
			return false;
		}
		// Updated only after the threshold passes, which moves the next target DefeatNum defeats
		// past this one.
		data.DefeatCheckNum = defeatCount;
		if (!data.checkElectedNumber(defeatCount)) {
			return false;
		}
		// Counted before the effects run, so IsInvalid turns true once activateCount reaches a
		// positive ActivateLimit.
		data.activateCount++;
		executeAddQuestTime(data);
		executeBuff(playerUnit, data);
		showBuffMessage(playerUnit, data);
		return true;
	}

	private uint getRandomSeed() {
		Battle battle = Battle.Instance;
		// In online mode the seed depends only on the game id and the current area, so each area
		// gets its own repeatable seed. Offline it comes from Unity's random value.
		if (battle.IsOnlineMode) {
			return StrId.cnv(battle.GameId) + (uint)(battle.WaveMan.NowArea - 1);
		}
		return (uint)(UnityEngine.Random.value * 1000000f);
	}

	/// <summary>
	/// Starts at OneTime and clears it as soon as one detail with targets has an effect type that
	/// is not one-time. Adds Overall when any such detail targets a sync range. Details without
	/// targets are skipped entirely. totalTargetFlg ORs together the target flags of those details.
	/// </summary>
	private BuffDistributor.SkillAnalyzeInfo analyzeSkill(uint passiveSkillId, out byte totalTargetFlg) {
		totalTargetFlg = 0;
		if (passiveSkillId == 0u) {
			return BuffDistributor.SkillAnalyzeInfo.None;
		}
		uint[] detailIds = psvTbl_.getDetailList(passiveSkillId)?.toArray();
		if (detailIds == null || detailIds.Length == 0) {
			return BuffDistributor.SkillAnalyzeInfo.None;
		}
		BuffDistributor.SkillAnalyzeInfo result = BuffDistributor.SkillAnalyzeInfo.OneTime;
		int[] targets = null;
		int effectType = 0;
		UnitCtrl.Skill.SkillDetail.TargetFlags targetFlags = UnitCtrl.Skill.SkillDetail.TargetFlags.None;
		for (int i = 0; i < detailIds.Length; i++) {
			targets = dtlTbl_.getTarget(detailIds[i])?.toArray();
			effectType = dtlTbl_.getType(detailIds[i]);
			if (targets == null || targets.Length == 0) {
				continue;
			}
			targetFlags = (UnitCtrl.Skill.SkillDetail.TargetFlags)UnitCtrl.Skill.SkillDetail.convToRangeTargetValue(ref targets);
			totalTargetFlg |= (byte)targetFlags;
			if (UnitCtrl.Skill.SkillDetail.isSyncRangeTarget(targetFlags)) {
				result |= BuffDistributor.SkillAnalyzeInfo.Overall;
			}
			if ((result & BuffDistributor.SkillAnalyzeInfo.OneTime) != 0 && !UnitCtrl.Skill.SkillDetail.ParamEffect.isOneTimeExecuteType((UnitCtrl.Skill.SkillDetail.ParamEffect.Type)effectType)) {
				result &= ~BuffDistributor.SkillAnalyzeInfo.OneTime;
			}
		}
		return result;
	}

	private void collectPartsEnemyId(System.Collections.Generic.HashSet<uint> enemyIds, System.Collections.Generic.Dictionary<uint, int> enemyIdNums) {
		int enemyNum = 0;
		// Enumerates a copy because enemyIds grows during the walk, and adding to a HashSet while
		// enumerating it throws.
		System.Collections.Generic.List<uint> topIds = new System.Collections.Generic.List<uint>(enemyIds);
		foreach (uint enemyId in topIds) {
			enemyIdNums.TryGetValue(enemyId, out enemyNum);
			// Enemies with no recorded count are treated as one.
			if (enemyNum == 0) {
				enemyNum = 1;
			}
			collectEnemyId(enemyId, enemyNum, enemyIds, enemyIdNums);
		}
	}

	/// <summary>
	/// Each child adds the parent's count to its own, recursively, without multiplying: two of A,
	/// whose child B has child C, add 2 to B and 2 to C. A child id listed under several parents
	/// sums all their counts.
	/// </summary>
	private void collectEnemyId(uint enemyId, int parentEnemyNum, System.Collections.Generic.HashSet<uint> enemyIds, System.Collections.Generic.Dictionary<uint, int> enemyIdNums) {
		ParameterTable.IArray<string> childIds = getChildIdsFromEnemyId(enemyId, enemyId, 0);
		if (childIds == null || childIds.Count == 0) {
			return;
		}
		uint childId = 0u;
		for (int i = 0; i < childIds.Count; i++) {
			childId = eneTbl_.getHashFromKey(childIds[i]);
			// Keys that do not hash to an enemy row give 0 and are skipped.
			if (childId == 0u) {
				continue;
			}
			if (!enemyIds.Contains(childId)) {
				enemyIds.Add(childId);
				enemyIdNums[childId] = 0;
			}
			enemyIdNums[childId] += parentEnemyNum;
			collectEnemyId(childId, parentEnemyNum, enemyIds, enemyIdNums);
		}
	}

	private void executeAddQuestTime(BuffDistributor.DistributeData dd) {
		if (dd.AddTime == 0f) {
			return;
		}
		// Only the host extends the quest time.
		if (!Battle.Instance.IsHost) {
			return;
		}
		if (finishCondition_ == null) {
			finishCondition_ = Battle.Instance.AreaMan.FinishCondition;
			if (finishCondition_ == null) {
				return;
			}
		}
		finishCondition_.setAdditionalTime(dd.AddTime);
	}

	private BuffDistributor.DistributeData createDistributeData(uint enemyId, uint buffId, System.Collections.Generic.Dictionary<uint, int> enemyIdNums, Battle_Buff_ObjectTableAccessor bboTbl) {
		if (enemyId == 0u || buffId == 0u) {
			return null;
		}
		if (enemyIdNums == null || enemyIdNums.Count == 0) {
			return null;
		}
		BuffDistributor.DistributeData data = new BuffDistributor.DistributeData();
		data.setupSheetData(buffId, bboTbl);
		for (int i = 0; i < data.skillInfos.Length; i++) {
			data.skillInfos[i].analyzeInfo = analyzeSkill(data.skillInfos[i].psvId, out data.skillInfos[i].syncTargetFlgs);
			// Set only when the result is exactly Overall, so a skill analyzed as both Overall and
			// OneTime does not set isOverallBuff.
			if (data.skillInfos[i].analyzeInfo == BuffDistributor.SkillAnalyzeInfo.Overall) {
				data.isOverallBuff = true;
			}
		}
		// Without a count for the enemy no lots are drawn and lotList stays null, which
		// checkElectedNumber treats as always elected.
		if (enemyIdNums.ContainsKey(enemyId)) {
			data.preRandomLot(enemyIdNums[enemyId], randomObj_);
		}
		return data;
	}

	private void showBuffMessage(UnitBase unit, BuffDistributor.DistributeData dd) {
		if (dd == null || string.IsNullOrEmpty(dd.MessageId)) {
			return;
		}
		bool isCurrentPlayer = false;
		bool isSupporter = false;
		if (null != unit) {
			isCurrentPlayer = unit.isCurrentPlayer();
			isSupporter = unit.MainCtrl?.Supporter == true;
		}
		// With a null unit, only an overall buff shows the message.
		if (isCurrentPlayer || isSupporter || dd.isOverallBuff) {
			BattleUI.CutIn.UIMessage.playMessage(Configs.getMessageStr(dd.MessageId));
		}
	}

	private void executeBuff(UnitBase playerUnit, BuffDistributor.DistributeData dd) {
		if (dd.skillInfos == null) {
			return;
		}
		BuffDistributor.SkillAnalyzeInfo info = BuffDistributor.SkillAnalyzeInfo.None;
		for (int i = 0; i < dd.skillInfos.Length; i++) {
			info = dd.skillInfos[i].analyzeInfo;
			bool isOverall = (info & BuffDistributor.SkillAnalyzeInfo.Overall) != 0;
			// Uses -1 for skills that are not one-time and 0 for one-time skills. The value goes
			// unchanged to addBuff or to the sync packet.
			float effectTime = (info & BuffDistributor.SkillAnalyzeInfo.OneTime) == 0 ? -1f : 0f;
			BuffDistributor.SkillInfo skillInfo = dd.skillInfos[i];
			if (!isOverall && null == playerUnit) {
				continue;
			}
			// Overall buffs are applied only on the host and through the current player: directly
			// when that player is alive, otherwise sent as a passive skill command.
			if (isOverall) {
				if (!Battle.Instance.IsHost) {
					continue;
				}
				UnitBase currentPlayer = UnitManager.Instance.getCurrentPlayer();
				if (currentPlayer.isAlive) {
					currentPlayer.SkillCtrl?.addBuff(skillInfo.psvId, effectTime, false, UnitSkillCtrl.SkillInfoTypes.IsStageBuff, 0, null);
				} else {
					syncBuffPassiveSkill(currentPlayer, skillInfo.psvId, effectTime, skillInfo.syncTargetFlgs);
				}
			} else {
				// A supporter's buff goes to the current player instead. The reassigned unit is
				// also used for later skills in this loop.
				if (playerUnit.MainCtrl?.Supporter == true) {
					playerUnit = UnitManager.Instance.getCurrentPlayer();
				}
				playerUnit.SkillCtrl?.addBuff(skillInfo.psvId, effectTime, false, UnitSkillCtrl.SkillInfoTypes.IsStageBuff, 0, null);
			}
		}
	}

	private void syncBuffPassiveSkill(UnitBase playerUnit, uint psvId, float effectTime, byte targetFlgs) {
		// The shared target list is read at indexes 0 to 3, so it must hold at least four entries.
		System.Collections.Generic.List<ObjId> targets = UnitSkillCtrl.emptySyncObjIdTargets_g;
		string psvKey = psvTbl_.getKeyFromHash(psvId);
		UnitSkillCtrl.SkillInfoTypes infoTypes = UnitSkillCtrl.SkillInfoTypes.Begin | UnitSkillCtrl.SkillInfoTypes.IsStageBuff;
		Common.Network.SkillCommandPacket packet = new Common.Network.SkillCommandPacket();
		packet.uid = playerUnit.objId;
		packet.targetId0 = targets[0];
		packet.targetId1 = targets[1];
		packet.targetId2 = targets[2];
		packet.targetId3 = targets[3];
		packet.personalNumber = 0;
		packet.param = psvKey;
		packet.effTime = effectTime;
		packet.info = (byte)infoTypes;
		packet.target = targetFlgs;
		playerUnit.SkillCtrl.sendPassiveSkill(ref packet);
	}

	/// <summary>
	/// Follows the baseId chain until a row has a nonzero bonus buff id or has no base. Returns 0
	/// when no row in the chain has one.
	/// </summary>
	private uint getBonusBuffIdFromEnemyId(uint enemyId, uint topEnemyId, int nestIndex = 0) {
		uint buffId = eneTbl_.getBonusBuffId(enemyId);
		string baseId = eneTbl_.getBaseId(enemyId);
		if (buffId == 0u && !string.IsNullOrEmpty(baseId)) {
			buffId = getBonusBuffIdFromEnemyId(eneTbl_.getHashFromKey(baseId), topEnemyId, nestIndex + 1);
		}
		return buffId;
	}

	/// <summary>
	/// Walks the same base chain as for the buff id, stopping at the first row with a nonempty
	/// child list.
	/// </summary>
	private ParameterTable.IArray<string> getChildIdsFromEnemyId(uint enemyId, uint topEnemyId, int nestIndex = 0) {
		ParameterTable.IArray<string> childIds = eneTbl_.getChildIds(enemyId);
		string baseId = eneTbl_.getBaseId(enemyId);
		if (childIds == null || childIds.Count == 0) {
			if (!string.IsNullOrEmpty(baseId)) {
				childIds = getChildIdsFromEnemyId(eneTbl_.getHashFromKey(baseId), topEnemyId, nestIndex + 1);
			}
		}
		return childIds;
	}

	[System.Flags]
	public enum SkillAnalyzeInfo : byte {
		None = 0,
		Overall = 1,
		OneTime = 2,
	}
	/// <summary>
	/// psvId comes from the sheet. analyzeInfo and syncTargetFlgs are filled in by analyzeSkill
	/// during createDistributeData.
	/// </summary>
	public struct SkillInfo {
		public BuffDistributor.SkillAnalyzeInfo analyzeInfo;
		public uint psvId;
		public byte syncTargetFlgs;
	}
	/// <summary>
	/// Holds one enemy's sheet row plus its runtime state: the activation count, the defeat count
	/// at the last passed threshold, and the pre-drawn lot results.
	/// </summary>
	public sealed class DistributeData {
		public BuffDistributor.SkillInfo[] skillInfos;
		public int activateCount;
		public int DefeatCheckNum;
		public bool[] lotList;
		public bool isOverallBuff;

		public DistributeData() {
			clear();
		}
		public uint SheetId { get; private set; }
		public sbyte Timing { get; private set; }
		public int DefeatNum { get; private set; }
		public int IncidenceNum { get; private set; }
		public int ActivateLimit { get; private set; }
		public float Probability { get; private set; }
		public float AddTime { get; private set; }
		/// <summary>
		/// Per-defeat fraction mode is a positive IncidenceNum with zero Probability. In this mode
		/// every defeat is checked and the DefeatNum threshold is skipped.
		/// </summary>
		public bool IsDefeatLot {
			get {
				return 0 < IncidenceNum && 0f == Probability;
			}
		}
		public string MessageId { get; private set; }
		public int TargetDefeatCount {
			get {
				return DefeatNum + DefeatCheckNum;
			}
		}
		/// <summary>
		/// A row that was never loaded has Timing 0 and is invalid. An ActivateLimit of 0 means no
		/// limit.
		/// </summary>
		public bool IsInvalid {
			get {
				if (Timing == 0) {
					return true;
				}
				if (0 < ActivateLimit && ActivateLimit <= activateCount) {
					return true;
				}
				return (skillInfos == null || skillInfos.Length == 0) && 0f == AddTime;
			}
		}
		public void setupSheetData(uint id, Battle_Buff_ObjectTableAccessor bboTbl) {
			if (id == 0u || bboTbl == null) {
				return;
			}
			SheetId = id;
			Timing = bboTbl.getTiming(id);
			DefeatNum = bboTbl.getDefeatNum(id);
			IncidenceNum = bboTbl.getIncidenceNum(id);
			ActivateLimit = bboTbl.getActivateLimit(id);
			Probability = bboTbl.getProbability(id);
			AddTime = bboTbl.getAddQuestTime(id);
			MessageId = bboTbl.getMessageId(id);
			ParameterTable.IArray<uint> buffs = bboTbl.getBuffs(id);
			// Each listed passive id also gets allPlayerInitTrigger here.
			skillInfos = new BuffDistributor.SkillInfo[buffs.Count];
			for (int i = 0; i < buffs.Count; i++) {
				skillInfos[i].psvId = buffs[i];
				UnitSkillCtrl.allPlayerInitTrigger(buffs[i]);
			}
		}
		public bool checkElectedNumber(int count) {
			if (lotList == null) {
				return true;
			}
			// Rows with neither a probability nor an incidence count have no lottery.
			if (Probability == 0f && IncidenceNum == 0) {
				return true;
			}
			int index = getLotListIndex(count);
			// Once the qualifying defeats outnumber the pre-drawn lots, the check fails.
			if (0 > index || lotList.Length <= index) {
				return false;
			}
			return lotList[index];
		}
		public void preRandomLot(int lotNum, PMath.Xorshift randomObj) {
			if (lotNum == 0) {
				return;
			}
			if (randomObj == null) {
				return;
			}
			if (Probability == 0f && IncidenceNum == 0) {
				return;
			}
			// In probability mode one lot covers each block of DefeatNum defeats: 10 enemies with
			// DefeatNum 3 give 3 lots, for the 3rd, 6th and 9th defeat. Fraction mode keeps one
			// lot per defeat.
			lotNum = Probability == 0f || DefeatNum == 0 ? lotNum : UnityEngine.Mathf.FloorToInt(lotNum / DefeatNum);
			lotList = new bool[lotNum];
			if (Probability != 0f) {
				makeNormalRandomLot(Probability, lotNum, randomObj);
			} else {
				makeCommonFractionLot(DefeatNum, IncidenceNum, lotNum, randomObj);
			}
		}
		private void makeNormalRandomLot(float prob, int lotNum, PMath.Xorshift randomObj) {
			for (int i = 0; i < lotNum; i++) {
				lotList[i] = isRandomValueLess(prob, randomObj);
			}
		}
		/// <summary>
		/// Within each window of defNum slots, draws so that incidence slots win. Each slot wins
		/// with a rate of remaining incidence over remaining slots, and once the remaining slots
		/// equal the remaining incidence, all of them are forced true. With defNum 5 and incidence
		/// 2 the first rate is 2/5; after one win the next slot uses 1/4. If incidence is at least
		/// defNum, every slot wins.
		/// </summary>
		private void makeCommonFractionLot(int defNum, int incidence, int lotNum, PMath.Xorshift randomObj) {
			if (defNum == 0) {
				return;
			}
			// The first window is cut to lotNum when there are fewer lots than defNum, so the full
			// incidence still fits.
			int remainDefeat = UnityEngine.Mathf.Min(defNum, lotNum);
			int remainIncidence = incidence;
			float rate = 0f;
			for (int i = 0; i < lotNum; i++) {
				if (0 < remainIncidence) {
					if (remainDefeat > remainIncidence) {
						rate = (float)remainIncidence / remainDefeat;
						lotList[i] = isRandomValueLess(rate, randomObj);
					} else {
						lotList[i] = true;
					}
					if (lotList[i]) {
						remainIncidence--;
					}
				} else {
					lotList[i] = false;
				}
				// After defNum slots the window and incidence reset. A final partial window is not
				// forced to reach the incidence.
				remainDefeat--;
				if (0 >= remainDefeat) {
					remainDefeat = defNum;
					remainIncidence = incidence;
				}
			}
		}
		/// <summary>
		/// Maps a defeat count to a lot index. In fraction mode defeat n uses lot n-1; otherwise
		/// count 6 with DefeatNum 3 gives 6/3 - 1 = 1.
		/// </summary>
		private int getLotListIndex(int count) {
			if (0 >= count) {
				return 0;
			}
			if (!IsDefeatLot && DefeatNum != 0) {
				count /= DefeatNum;
			}
			return count - 1;
		}
		private void clear() {
			SheetId = 0u;
			skillInfos = null;
			activateCount = 0;
			DefeatCheckNum = 0;
			lotList = null;
			isOverallBuff = false;
			Timing = 0;
			DefeatNum = 0;
			IncidenceNum = 0;
			ActivateLimit = 0;
			Probability = 0f;
			AddTime = 0f;
			MessageId = null;
		}
		/// <summary>
		/// Wins when the draw from range(0, 1) is at or below targetVal.
		/// </summary>
		private bool isRandomValueLess(float targetVal, PMath.Xorshift randomObj) {
			return targetVal >= randomObj.range(0f, 1f);
		}
	}
}
