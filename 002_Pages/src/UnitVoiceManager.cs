/*
 * Decides whether and which cast voice line each battle unit speaks. Game events call the public
 * methods, which pick a SituationType and pass it to playVoice. There, the situation table's
 * priority and play chance decide whether to start a line, and a higher priority stops the unit's
 * current line. setupActressVoice builds the line lists per voice id and appends one UnitVoiceData
 * per call, which is later looked up by unit ListIndex. unitChangeIn and forced events store a
 * pending request that update fires when the last tracked voice ends or the delay runs out.
 * initialize must run before Instance is used.
 */
using System;
using System.Collections.Generic;
using BattleUI;
using Sound;
using UnityEngine;

using SkillInfoTypes = UnitSkillCtrl.SkillInfoTypes;



/// <summary>
/// キャスト　ボイスのタイミングを制御する
/// </summary>
public sealed class UnitVoiceManager {

	/// <summary>
	/// The values are used as int keys in situationDatas_ and in each voice's SituationVoiceIds.
	/// None (0) means nothing is pending, and playVoice rejects it.
	/// </summary>
	public enum SituationType {
		None				= 0,
		StageStart			= 10,
		MaxSPPoint			= 20,
		ArmSkill			= 30,
		LegSkill			= 40,

		SPSkillCommon		= 50,
		SPSkillRare			= 60,
		OtherUseBuff		= 70,

		UnitChangeIn		= 80,
		UnitChangeOut		= 90,
		Dead				= 100,

		ShortAttackS		= 110,
		ShortAttackL		= 120,
		LongAttackS			= 130,
		LongAttackL			= 140,
		DamageS				= 150,
		DamageM				= 160,
		DamageL				= 170,
		HPLess				= 180,

		GameOver			= 190,
		Continue			= 200,
		AreaClear			= 210,
		StageClear			= 220,
		SupporterUnitIn		= 230,

		StepMove			= 240,
		ForceEvent			= 250,
	}
	/// <summary>
	/// The fields are fixed after construction. Priority is compared with the playing line's
	/// priority, and PlayRatio is the chance checked by isPlayRatio.
	/// </summary>
	public sealed class SituationData {
		public SituationData(int tn, int prio, float ratio) {
			TypeNumber	= tn;
			Priority	= prio;
			PlayRatio	= ratio;
		}
		public int TypeNumber {
			get; private set;
		}
		public int Priority {
			get; private set;
		}
		public float PlayRatio {
			get; private set;
		}
	}
	/// <summary>
	/// One of these exists per voice id. It holds the cue sheet passed to the player and, per
	/// situation type, the candidate line ids already formatted with the voice identifier.
	/// </summary>
	public sealed class ActressVoiceData {
		public ActressVoiceData() {
		}
		public string Cuesheet {
			get; set;
		}
		/// <summary>
		/// 1つのシチュエーションタイプに対するセリフリストが複数ある場合がある
		/// その場合は、ランダムでセリフを決める
		/// </summary>
		public Dictionary<int, string[]> SituationVoiceIds {
			get; set;
		}
	}
	public sealed class UnitVoiceData {
		public UnitVoiceData() {
		}
		public int CurrentVoiceHandle {
			// -1 means no voice is tracked for the unit; update, playVoice and playVoiceForceEvent
			// test against it.
			get; set;
		} = -1;
		/// <summary>
		/// Set after the low-HP line is attempted and cleared once HP rises above HP_PERCENT, so
		/// the line is tried once per drop.
		/// </summary>
		public bool HPLessPlayedFlag {
			get; set;
		}
		public SituationData CurrentVoiceSituData {
			get; set;
		}
		/// <summary>
		/// Filled lazily by playVoiceSPSkillEvent and playVoiceForceEvent when empty.
		/// </summary>
		public string ActressVoiceIdentifier {
			get; set;
		}
	}



	/// <summary>
	/// HPLess is tried when the HP ratio is at or below this value (10%).
	/// </summary>
	public const float HP_PERCENT		= 0.1f;
	/// <summary>
	/// Damage is measured as a fraction of max HP: DamageM from 0.25, DamageL from 0.6.
	/// </summary>
	public const float DAMAGE_M			= 0.25f;
	public const float DAMAGE_L			= 0.6f;
	/// <summary>
	/// Wait before the unit-change-in line, counted down by the deltatime passed to update.
	/// </summary>
	public const float DELAY_VOICE_TIME	= 2f;

	/// <summary>
	/// Set only by initialize and cleared by release.
	/// </summary>
	private static UnitVoiceManager instance_g;
	public static UnitVoiceManager Instance {
		get {
			return instance_g;
		}
	}
	/// <summary>
	/// Keyed by the id given to setupActressVoice. Playback looks it up with the unit's
	/// ExActressId, so the two ids must match.
	/// </summary>
	private Dictionary<uint, ActressVoiceData> situationVoiceIds_ = new Dictionary<uint, ActressVoiceData>();
	/// <summary>
	/// Stays null until setup runs.
	/// </summary>
	private Dictionary<int, SituationData> situationDatas_;
	/// <summary>
	/// Entry i holds the voice state for the unit whose ListIndex is i.
	/// </summary>
	private List<UnitVoiceData> unitData_ = new List<UnitVoiceData>();
	/// <summary>
	/// The last unit whose line started through playVoice or playVoiceForceEvent; update watches
	/// its handle.
	/// </summary>
	private UnitVoiceData currentPlayUnitData;

	private float delayTime_;
	private UnitBase delayUnit_;
	private SituationType delaySituType_;
	/// <summary>
	/// A nonzero value marks the pending request as a forced event.
	/// </summary>
	private uint delayForceEventId_;

	/// <summary>
	/// Checked by playVoice, playVoiceDirect and playVoiceForceEvent before anything plays.
	/// </summary>
	public bool IsEnableVoice {
		get; set;
	} = true;



	// インスタンスを初期化します.
	public static void initialize() {
		// An existing instance is kept, but setup runs again and rebuilds situationDatas_, while
		// loaded voice data and unit entries stay.
		if(instance_g == null) {
			instance_g = new UnitVoiceManager();
		}
		instance_g.setup();
	}

	// インスタンスを破棄します.
	public static void release() {
		// Only drops the reference; no playing voice is stopped here.
		instance_g = null;
	}

	/// <summary>
	/// バトル時のボイス再生環境を構築する
	/// 各ユニットに与えられているキャストIDでボイスを再生するかはスキル制御クラスの方で
	/// 管理するのでここでは行わない
	/// </summary>
	public void setup() {
		Actress_Voice_SituationTableAccessor tbl = Actress_Voice_SituationTableAccessor.Instance;
		// Reads every row of the situation table into priority and chance per situation type.
		situationDatas_ = makeSituationDatas(tbl);
	}

	public void update(float deltatime = 0) {
		if(delaySituType_ == SituationType.None) { return; }

		// && binds tighter than ||, so the request fires either when the tracked voice has ended
		// or when the delay reaches 0, whichever comes first.
		if(	(currentPlayUnitData != null) &&
			(currentPlayUnitData.CurrentVoiceHandle != -1) &&
			(!Sound.AliceVoicePlayer.Instance.isPlayVoice(currentPlayUnitData.CurrentVoiceHandle)) ||
			(delayTime_ <= 0)) {
			if(delayForceEventId_ != 0) {
				playVoiceForceEvent(delayUnit_, (int)SituationType.ForceEvent, delayForceEventId_);
			}
			else {
				playVoiceUnit(delayUnit_, (int)delaySituType_);
			}
			// The request is cleared even when playback is refused, so it is attempted once.
			resetDelayData();
		}
		// The countdown runs after the check, so with 0.5 per call a 2-second delay fires on the
		// fifth call. With the default deltatime of 0 the delay never counts down.
		delayTime_ -= deltatime;
	}

	public void preSetup() {
		// Makes the stage-start and area-clear lines play when the navigator finishes those
		// situations.
		BattleNavigator.NavigatorManager.Instance.setSituationPlayCompleatedCallback(
			BattleNavigator.SituationType.StartQuest,
			stageStart
		);
		BattleNavigator.NavigatorManager.Instance.setSituationPlayCompleatedCallback(
			BattleNavigator.SituationType.AreaClear,
			areaClear
		);
	}
	public void setupActressVoice(uint voiceId, Action loadCompleatCallback) {
		// The entry is appended before the early return, so every call adds one. Calls must
		// therefore follow the order of the units' ListIndex values.
		unitData_.Add(new UnitVoiceData());

		// For id 0 or an already-built voice, the callback runs at once. Otherwise it is handed to
		// loadVoiceAsset.
		if((voiceId == 0) || situationVoiceIds_.ContainsKey(voiceId)) {
			if(loadCompleatCallback != null) {
				loadCompleatCallback();
			}
			return;
		}
		Actress_VoiceTableAccessor tbl = Actress_VoiceTableAccessor.Instance;
		string identifier = tbl.getVoiceIdentifier(voiceId);

		ActressVoiceData voiceData	= new ActressVoiceData();
		voiceData.Cuesheet			= tbl.getBattleAcbFile(voiceId);
		voiceData.SituationVoiceIds	= makeSituationVoiceIds(
			Actress_Voice_SituationTableAccessor.Instance,
			identifier
		);
		// The table is stored before the asset load finishes.
		situationVoiceIds_[voiceId] = voiceData;
		AliceVoicePlayer.Instance.loadVoiceAsset(
			voiceId, AliceVoicePlayer.AssetType.Battle, loadCompleatCallback
		);
	}

	/// <summary>
	/// ★★【　重　要　】★★
	/// <para>ここから下が全ての各シチュエーションのボイス再生のインターフェース</para>
	/// </summary>
	public void playVoiceCurrentUnit(SituationType st, UnitBase execUnit = null) {
		UnitBase unit = UnitManager.Instance.getCurrentPlayer();
		// Only the current player speaks; a given execUnit that is not the current player
		// suppresses the line.
		if(null != execUnit && execUnit != unit) { return; }

		playVoiceUnit(unit, (int)st);
	}
	public void stageStart() {
		playVoiceCurrentUnit(SituationType.StageStart);
	}
	public void specialSkillChargeMax(UnitBase unit) {
		playVoiceCurrentUnit(SituationType.MaxSPPoint, unit);
	}
	public void useActiveSkill(UISkillButton.SkillType type, UnitBase unit) {
		// Only the first two skill buttons have lines: First maps to ArmSkill and Second to
		// LegSkill.
		if(	type != UISkillButton.SkillType.First &&
			type != UISkillButton.SkillType.Second) {
			return;
		}
		SituationType sitType = SituationType.ArmSkill;
		if(type == UISkillButton.SkillType.Second) {
			sitType = SituationType.LegSkill;
		}
		playVoiceCurrentUnit(sitType, unit);
	}
	public void playVoiceSPSkillEvent(UnitBase unit, string voiceId) {
		if(null == unit || null == unit.MainCtrl) { return; }

		UnitVoiceData uvd = getUnitVoiceData(unit.ListIndex);
		if(	(uvd != null) &&
			(0 < uvd.CurrentVoiceHandle)) {
			Sound.AliceVoicePlayer.Instance.stopVoice(uvd.CurrentVoiceHandle);
			uvd.CurrentVoiceHandle = -1;
		}
		if(uvd == null) { return; }

		if(	(string.IsNullOrEmpty(uvd.ActressVoiceIdentifier)) &&
			(unit.MainCtrl.ExActressId != 0)) {
			uvd.ActressVoiceIdentifier = Actress_VoiceTableAccessor.Instance.getVoiceIdentifier(
				unit.MainCtrl.ExActressId
			);
		}

		// voiceId is a format pattern, and {0} receives the voice identifier.
		voiceId = string.Format(voiceId, uvd.ActressVoiceIdentifier);
		// This bypasses priority and play chance and clears any pending delayed request. The
		// returned handle is not stored on the unit.
		playVoiceDirectUnit(unit, voiceId);
	}
	public void receiveSkillBuff(UnitBase unit, SkillInfoTypes infoType) {
		// infoType is a bit set; any Buff bit qualifies.
		if((SkillInfoTypes.Buff & infoType) == 0) { return; }
		playVoiceCurrentUnit(SituationType.OtherUseBuff, unit);
	}
	public void unitChangeOut(bool isDead) {
		SituationType st = SituationType.UnitChangeOut;
		// Dead is used only while some player unit is still alive; after the last one falls,
		// UnitChangeOut plays instead.
		if(isDead && !UnitManager.Instance.isAllDeadPlayerUnit()) {
			st = SituationType.Dead;
		}
		playVoiceCurrentUnit(st, null);
	}
	/// <summary>
	/// この場合は少し前のセリフを遅延再生しなければならないので遅延制御
	/// </summary>
	public void unitChangeIn() {
		// Replaces the delay, unit and type of any pending request; the unit is captured now, not
		// when the line plays.
		delayTime_ = DELAY_VOICE_TIME;
		delayUnit_ = UnitManager.Instance.getCurrentPlayer();
		delaySituType_ = SituationType.UnitChangeIn;
	}
	public void shortAttack(UnitBase unit, AttackDefine.AttackType atkType, int commandType, int commandId) {
		if(AttackDefine.AttackType.Sp == atkType) { return; }

		// Flying,Squallコマンド、および足が行うSlashコマンドでは再生しない
		if((1 > commandType) || (5 < commandType)) { return; }

		SituationType situType = SituationType.ShortAttackS;
		// commandId 3 or higher counts as a large attack.
		if(3 <= commandId) {
			situType = SituationType.ShortAttackL;
		}

		playVoiceCurrentUnit(situType, unit);
	}
	public void longAttack(UnitBase unit, ShotDefine.CommandType commandType) {
		if(!ShotDefine.isShotCategoryCommandId((int)commandType)) { return; }

		SituationType situType = SituationType.LongAttackS;
		// Only Charge is a large ranged attack; other shot commands give LongAttackS.
		if(commandType == ShotDefine.CommandType.Charge) {
			situType = SituationType.LongAttackL;
		}

		playVoiceCurrentUnit(situType, unit);
	}
	public void receiveDamage(float damage, UnitBase unit) {
		if(null == unit) { return; }

		SituationType situType = SituationType.DamageS;
		// With 100 max HP, damage 30 gives 0.3, which is DamageM. Damage 60 gives 0.6, which is
		// DamageL because the check uses <=.
		float ratio = damage / unit.getMaxHitPoint();
		if(DAMAGE_L <= ratio) {
			situType = SituationType.DamageL;
		}
		else if(DAMAGE_M <= ratio) {
			situType = SituationType.DamageM;
		}

		playVoiceCurrentUnit(situType, unit);
	}
	public void receiceBadStatus(UnitBase unit) {
		// A bad status reuses the heavy-damage line.
		playVoiceCurrentUnit(SituationType.DamageL, unit);
	}
	public void HPLessPercent(UnitBase unit) {
		if(null == unit)	{ return; }
		if(!unit.isAlive)	{ return; }

		UnitVoiceData data = getUnitVoiceData(unit.ListIndex);
		if(data == null) { return; }

		// A ratio of 0.15 clears the flag. A later 0.08 then tries the line once, and it is not
		// tried again until HP rises above 10%.
		if(HP_PERCENT < unit.getHitPointRatio()) {
			data.HPLessPlayedFlag = false;
			return;
		}

		if(data.HPLessPlayedFlag) { return; }

		playVoiceCurrentUnit(SituationType.HPLess, unit);
		data.HPLessPlayedFlag = true;
	}
	public void gameOver() {
		playVoiceCurrentUnit(SituationType.GameOver, null);
	}
	public void gameContinue() {
		playVoiceCurrentUnit(SituationType.Continue, null);
	}
	public void areaClear() {
		playVoiceCurrentUnit(SituationType.AreaClear, null);
	}
	public void stageClear() {
		playVoiceCurrentUnit(SituationType.StageClear, null);
	}
	public void supporterUnitIn(UnitBase unit) {
		// Unlike most events, this speaks for the given unit, not the current player.
		playVoiceUnit(unit, (int)SituationType.SupporterUnitIn);
	}
	public void stepMove(UnitBase unit, UnitMoveCtrl.StepDirection direction) {
		if(UnitMoveCtrl.StepDirection.Right != direction &&
			UnitMoveCtrl.StepDirection.Left != direction) { return; }

		playVoiceCurrentUnit(SituationType.StepMove, unit);
	}
	public void playVoiceUnitForceEvent(UnitBase unit, uint forceEventId) {
		if(null == unit || null == unit.MainCtrl) { return; }

		Actress_Voice_Force_EventTableAccessor tbl = Actress_Voice_Force_EventTableAccessor.Instance;
		if(	(tbl == null) || !tbl.containsKeyHash(forceEventId)) { return; }

		// Replaces any pending request. Unknown event ids were already rejected above, so they
		// leave it intact.
		delaySituType_	= SituationType.ForceEvent;
		delayTime_		= tbl.getDelay(forceEventId);
		delayUnit_		= unit;
		delayForceEventId_ = forceEventId;
	}
	public void playVoiceUnitForceEvent(UnitBase unit, string forceEventCode) {
		// The code is hashed to the uint id that the force event table is keyed by.
		uint eventId = PMath.CRC32.compute(forceEventCode, uint.MaxValue);
		playVoiceUnitForceEvent(unit, eventId);
	}



	/// <summary>
	/// ★★★ ここから先は　非公開のメソッド ★★★
	/// </summary>

	private void resetDelayData() {
		delayTime_		= 0;
		delayUnit_		= null;
		// None makes update return at once.
		delaySituType_	= SituationType.None;
		delayForceEventId_ = 0;
	}
	private Dictionary<int, SituationData> makeSituationDatas(Actress_Voice_SituationTableAccessor voiceSituTbl) {
		Dictionary<int, SituationData> tbl = new Dictionary<int, SituationData>();
		uint[] voiceSituIds = voiceSituTbl.HashKeys;
		for(int i = 0; i < voiceSituIds.Length; ++i) {
			int situType	= voiceSituTbl.getSituationType(voiceSituIds[i]);
			int prio		= voiceSituTbl.getPriority(voiceSituIds[i]);
			float ratio		= voiceSituTbl.getPlayRatio(voiceSituIds[i]);
			SituationData data	= new SituationData(situType, prio, ratio);
			// If several rows share a situation type, the last one read wins.
			tbl[situType]		= data;
		}
		return tbl;
	}
	private Dictionary<int, string[]> makeSituationVoiceIds(Actress_Voice_SituationTableAccessor voiceSituTbl, string voiceIdentifier) {
		// An empty identifier gives null instead of a table.
		if(string.IsNullOrEmpty(voiceIdentifier)) { return null; }

		Dictionary<int, string[]> tbl = new Dictionary<int, string[]>();
		uint[] voiceSituIds = voiceSituTbl.HashKeys;
		for(int i = 0; i < voiceSituIds.Length; ++i) {
			int situType	= voiceSituTbl.getSituationType(voiceSituIds[i]);
			string[] idLst	= voiceSituTbl.getVoiceIds(voiceSituIds[i]).toArray();
			// An entry can map to null when the row lists no ids; getRandomVoiceId then returns
			// null.
			tbl[situType]	= makeActressVoiceIds(voiceIdentifier, idLst);
		}
		return tbl;
	}
	private string[] makeActressVoiceIds(string voiceIdentifier, string[] idLst) {
		if(idLst == null || idLst.Length == 0) { return null; }

		string[] actIdLst = new string[idLst.Length];
		for(int i = 0; i < idLst.Length; ++i) {
			actIdLst[i] = string.Format(idLst[i], voiceIdentifier);
		}
		return actIdLst;
	}
	private SituationData getSituationData(int situationType) {
		SituationData sd = null;
		situationDatas_.TryGetValue(situationType, out sd);
		return sd;
	}
	private ActressVoiceData getActressVoiceData(uint voiceId) {
		ActressVoiceData actCheckData = null;
		situationVoiceIds_.TryGetValue(voiceId, out actCheckData);
		return actCheckData;
	}
	private UnitVoiceData getUnitVoiceData(int index) {
		// An out-of-range index gives null, and callers treat that as no voice.
		if(0 > index || unitData_.Count <= index) { return null; }
		return unitData_[index];
	}
	private string getRandomVoiceId(string[] voiceIds) {
		if(voiceIds == null || voiceIds.Length == 0) { return null; }
		if(voiceIds.Length == 1) { return voiceIds[0]; }

		// Range(0, 1000) yields 0 to 999. With 3 ids, index 0 covers 334 of those values and the
		// other two indexes cover 333 each.
		int randId = UnityEngine.Random.Range(0, 1000) % voiceIds.Length;
		return voiceIds[randId];
	}
	private bool isPlayRatio(float ratio) {
		if(0 >= ratio) { return false; }
		if(1 <= ratio) { return true; }

		float decider = UnityEngine.Random.Range(0.0f, 1.0f);
		// A ratio of 0.3 passes about 30% of the time. Ratios at or below 0 never pass, and ratios
		// at or above 1 always pass.
		return (decider <= ratio);
	}
	private bool isPlayingHighPriority(SituationData playingSitu, SituationData targetSd) {
		if(	playingSitu == null) {
			return true;
		}
		// Equal priority does not interrupt: if priority 5 is playing, a new 5 is refused and a
		// new 6 stops it.
		if(	playingSitu.Priority >= targetSd.Priority) {
			return false;
		}
		return true;
	}
	private int playVoiceUnit(UnitBase unit, int situationType) {
		if(null == unit) { return -1; }

		// ExActressId is the key into situationVoiceIds_, and ListIndex selects the unit's voice
		// state.
		return playVoice(unit.MainCtrl.ExActressId, situationType, unit.ListIndex);
	}
	private int playVoiceDirectUnit(UnitBase unit, string voiceId) {
		if(null == unit) { return -1; }

		resetDelayData();
		return playVoiceDirect(voiceId, unit.MainCtrl.ExActressId, unit.ListIndex);
	}
	private int playVoice(uint actressId, int situationType, int index) {
		if(!IsEnableVoice) { return -1; }
		if(actressId == 0) { return -1; }
		if(situationType == 0) { return -1; }

		ActressVoiceData actCheckData	= getActressVoiceData(actressId);
		SituationData sd				= getSituationData(situationType);
		UnitVoiceData unitVoice			= getUnitVoiceData(index);

		if(actCheckData == null)	{ return -1; }
		if(sd == null)				{ return -1; }
		if(unitVoice == null)		{ return -1; }
		// The chance is drawn only after every lookup succeeds.
		if(!isPlayRatio(sd.PlayRatio))		{ return -1; }

		// A tracked voice that has already ended is not compared, so any priority may follow it.
		if(	(unitVoice.CurrentVoiceHandle != -1) &&
			(AliceVoicePlayer.Instance.isPlayVoice(unitVoice.CurrentVoiceHandle))) {
			if(!isPlayingHighPriority(unitVoice.CurrentVoiceSituData, sd)) { return -1; }

			AliceVoicePlayer.Instance.stopVoice(unitVoice.CurrentVoiceHandle);
			unitVoice.CurrentVoiceHandle = -1;
		}

		// situationType must have an entry in this voice's table, because the Dictionary indexer
		// throws on a missing key.
		string[] actVoiceIds	= actCheckData.SituationVoiceIds[situationType];
		string voiceId			= getRandomVoiceId(actVoiceIds);
		unitVoice.CurrentVoiceSituData = sd;
		unitVoice.CurrentVoiceHandle =
			AliceVoicePlayer.Instance.playVoice(actCheckData.Cuesheet, voiceId, index);

		currentPlayUnitData = unitVoice;
		// Starting a line cancels any pending delayed request.
		resetDelayData();
		return unitVoice.CurrentVoiceHandle;
	}
	private int playVoiceDirect(string voiceId, uint actressId, int index) {
		if(!IsEnableVoice) { return -1; }
		if(actressId == 0) { return -1; }
		if(string.IsNullOrEmpty(voiceId)) { return -1; }

		ActressVoiceData actCheckData	= getActressVoiceData(actressId);
		UnitVoiceData unitVoice			= getUnitVoiceData(index);

		if(actCheckData == null)	{ return -1; }
		if(unitVoice == null)		{ return -1; }

		// Index -1 is passed and the handle is not recorded, so this line cannot be interrupted
		// through the unit's state.
		return AliceVoicePlayer.Instance.playVoice(actCheckData.Cuesheet, voiceId, -1);
	}
	private int playVoiceForceEvent(UnitBase unit, int situationType, uint forceEventId) {
		if(null == unit || null == unit.MainCtrl) { return -1; }

		uint actressId = unit.MainCtrl.ExActressId;

		if(!IsEnableVoice) { return -1; }
		if(actressId == 0) { return -1; }

		Actress_Voice_Force_EventTableAccessor tbl = Actress_Voice_Force_EventTableAccessor.Instance;
		if(	(tbl == null) || !tbl.containsKeyHash(forceEventId)) { return -1; }


		ActressVoiceData actCheckData	= getActressVoiceData(actressId);
		// Priority and chance come from the force event row, not the situation table.
		SituationData sd = new SituationData(
			(int)SituationType.ForceEvent, tbl.getPriority(forceEventId), tbl.getPlayRatio(forceEventId)
		);
		UnitVoiceData unitVoice			= getUnitVoiceData(unit.ListIndex);

		if(actCheckData == null)	{ return -1; }
		if(sd == null)				{ return -1; }
		if(unitVoice == null)		{ return -1; }

		uint actressIdOfForce = tbl.getExactressId(forceEventId);
		// A nonzero actress id in the event row limits the event to that actress; 0 lets any
		// actress play it.
		if(	(actressIdOfForce != 0) &&
			(actressId != actressIdOfForce)) {
			return -1;
		}

		if(!isPlayRatio(sd.PlayRatio))		{ return -1; }

		if(	(unitVoice != null) &&
			(unitVoice.CurrentVoiceHandle != -1) &&
			(AliceVoicePlayer.Instance.isPlayVoice(unitVoice.CurrentVoiceHandle))) {
			if(!isPlayingHighPriority(unitVoice.CurrentVoiceSituData, sd)) { return -1; }

			AliceVoicePlayer.Instance.stopVoice(unitVoice.CurrentVoiceHandle);
			unitVoice.CurrentVoiceHandle = -1;
		}

		string voiceId = getRandomVoiceId(tbl.getVoiceIds(forceEventId).toArray());
		if(string.IsNullOrEmpty(unitVoice.ActressVoiceIdentifier)) {
			unitVoice.ActressVoiceIdentifier = Actress_VoiceTableAccessor.Instance.getVoiceIdentifier(
				unit.MainCtrl.ExActressId
			);
		}
		// The chosen id is a pattern, and {0} receives the unit's voice identifier.
		voiceId = string.Format(voiceId, unitVoice.ActressVoiceIdentifier);
		unitVoice.CurrentVoiceSituData = sd;
		unitVoice.CurrentVoiceHandle =
			AliceVoicePlayer.Instance.playVoice(actCheckData.Cuesheet, voiceId, unit.ListIndex);

		currentPlayUnitData = unitVoice;
		resetDelayData();
		return unitVoice.CurrentVoiceHandle;
	}
}
