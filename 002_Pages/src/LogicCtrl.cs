/*
 * Runs one unit's scripted behaviour. Each frame it walks a chain of LogicSection entries taken
 * from a LogicPerson, evaluates their judges and picks the unit's next action for its action
 * controller. The constructor collects the unit's controllers, seeds a per-decision state table
 * (judgeCounts_) and starts the chain at section 0. Update advances a clock and measures the lock
 * target, then updates pattern selection or the branch and multi-jump decisions. Those decisions
 * move the chain through AdvanceSection, which cuts the chain, resets judge state with Enter or
 * BackEnter events and clears the running action. Every judge is folded left to right by
 * CheckJudgeParams, which sends each decision either to a static lambda table or to a type switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UniRx;

using Btl.UnitCtrl;
using Btl.UnitCtrl.UnitAction;

using Container;

using CoreDraft.SystemExt;

using Btl.UnitCtrl.Logic;

/// <summary>
/// ロジック管理。
/// </summary>
public sealed class LogicCtrl {

	/// <summary>
	/// Source of all sections. getSection is called with section ids and findSectionIndex returns
	/// list positions, so a section id here is its position in this person's section list.
	/// </summary>
	private LogicPerson logicPerson_;

	/// <summary>
	/// Lowest chain position that Update evaluates each frame. getIndependentSectionIndex
	/// recomputes it after every AdvanceSection.
	/// </summary>
	private int independentSectionIndex_;

	/// <summary>
	/// The chain of entered sections, oldest first; the last entry is the running one
	/// (currentRunIndex). Earlier entries stay so their branch or jump judges keep being checked.
	/// It starts with section 0, and AdvanceSection always appends after truncating, so it is never
	/// empty.
	/// </summary>
	private List<SectionCtrl> runSectionCtrls_ = new List<SectionCtrl>();

	/// <summary>
	/// Private generator for the multi-jump lottery and the RandomCount tables. The Random judge
	/// type uses UnityEngine.Random instead.
	/// </summary>
	private PMath.Xorshift rand_ = new PMath.Xorshift();

	// 実行しているアクション情報。
	private int runActionIndex_ = -1;

	/// <summary>
	/// Position of the playing action inside the chosen pattern. It is -1 until the first action
	/// starts, and it equals ActionCount once the last action has been handed out.
	/// </summary>
	private int runActionParamIndex_ = -1;

	private List<UnitBase> playerList_;

	private UnitBase unitBase_;

	/// <summary>
	/// Null for units that are not enemies; the constructor and several judges branch on it.
	/// </summary>
	private EnemyBase enemyBase_;

	private UnitMainCtrl mainCtrl_;

	private UnitLockCtrl lockCtrl_;

	private UnitSkillCtrl skillCtrl_;

	/// <summary>
	/// Shot controller used by the range judges. For enemies it is the first entry of shotCtrls,
	/// and it stays null when that list is empty.
	/// </summary>
	private ShotCtrl shotCtrl_;

	/// <summary>
	/// Only assigned for non-enemy units, so the AttackRange judge always fails for enemies.
	/// </summary>
	private AttackCtrl attackCtrl_;

	/// <summary>
	/// Plays the actions chosen by patterns. Its IsPlaying flag decides when the next action of a
	/// pattern is started.
	/// </summary>
	private ActionCtrlBase actionCtrl_;

	/// <summary>
	/// Non-boss enemies pass the Random and RandomCount judges without rolling, unless those judges
	/// are evaluated with contains set.
	/// </summary>
	private bool isBoss_;

	/// <summary>
	/// Set when a branch judge passes; while it is set, Update runs the tail section's action
	/// patterns instead of its branch judge. It is cleared when the patterns finish and the chain
	/// moves to TrueLink, and on a requested reset.
	/// </summary>
	private bool isCheckedBranch;

	/// <summary>
	/// Label of the latest entered section that has a non-empty label; sections without a label
	/// inherit it. findJumpTargets uses it to filter the multi-jump targets.
	/// </summary>
	private string lastSectionLabel_;

	/// <summary>
	/// Created lazily by getMultiJumpCtrl. It holds one LogicMultiJumpCtrl per jump-condition
	/// object, so sections sharing a condition share one controller.
	/// </summary>
	private Dictionary<LogicSectionMultiJumpCond, LogicMultiJumpCtrl> multiJumpCtrlDict_;

	/// <summary>
	/// ロジック管理を生成する。
	/// </summary>
	/// <param name="root"></param>
	public LogicCtrl(GameObject root, LogicPerson logicPerson) {
		{
			if (this.playerList_ == null) {
				this.playerList_ = UnitManager.Instance.getPlayerList();
			}
		}

		// The seed comes from the manager's shared generator; after that, each LogicCtrl draws
		// from its own xorshift sequence.
		this.rand_.Seed = UnitManager.Instance.Rand.Random;

		this.logicPerson_ = logicPerson;
		// root must carry a UnitBase, because every other controller reference is read from it.
		this.unitBase_ = root.GetComponent<UnitBase>();
		this.enemyBase_ = this.unitBase_.EnemyBase;
		this.mainCtrl_ = this.unitBase_.MainCtrl;
		this.lockCtrl_ = this.unitBase_.LockCtrl;
		this.skillCtrl_ = this.unitBase_.SkillCtrl;

		if (this.enemyBase_ != null) {

			// Only the first shot controller of an enemy is consulted by the WeaponRange judges.
			if (0 < this.enemyBase_.shotCtrls.Count) {
				this.shotCtrl_ = this.enemyBase_.shotCtrls[0];
			}
			this.isBoss_ = EnemyParams.isBossType(this.enemyBase_.enemyParams.type);
		}
		else {

			// Non-enemy units take both their shot and their attack controller from their action
			// controller.
			var actCtrl = this.unitBase_.ActionCtrl;
			this.shotCtrl_ = actCtrl.getShotCtrl();
			this.attackCtrl_ = actCtrl.getAttackCtrl();
		}

		// Enemies drive their own action controller; other units use the one owned by the main
		// controller.
		if (this.enemyBase_ != null) {
			this.actionCtrl_ = this.enemyBase_.ActionCtrl;

		}
		else if (this.mainCtrl_ != null) {
			this.actionCtrl_ = this.mainCtrl_.ActionCtrl;
		}

		// Looks up the unit action for the person's first action name and passes it to
		// prewarmFirstAction before any Update runs.
		string firstActName = logicPerson.findFirstActionName();
		var ua = UnitManager.Instance.getUnitAction(firstActName);
		this.actionCtrl_.prewarmFirstAction(ua);

		// プラットフォームの負荷軽減かもしれないので、
		// ロジック管理作成時に判定の事前キャッシュを行う。
		using (var tmp = TemporaryListPool.alloc<LogicJudgeDecision>()) {
			List<LogicJudgeDecision> paramList = tmp.List;
		
			// Gathers every decision that can be evaluated: the jump judges of sections with a
			// judge box, all pattern judges and each branch judge. Each one is then cached and,
			// for counter types, given its starting value in judgeCounts_.
			for (int i = 0, n = logicPerson.SectionCount; i < n; ++i) {
				LogicSection section = logicPerson.getSection(i);
				if (section.HasJudgeBox) {
					foreach (var iter2 in section.MultiJumpCond.judgeList) {
						paramList.addRange(iter2.judge.toArray());
					}
				}
				foreach (LogicActionPattern pattern in section.Patterns) {

					paramList.AddRange(pattern.Judge.toArray());
				}
				paramList.AddRange(section.BranchJudge.toArray());
			}

			foreach (LogicJudgeDecision param in paramList) {
				this.setupJudgeDecision(param);
			}
		}

		// The chain starts at section 0 with pass cleared. Its startTime is left at 0, which
		// matches elapsedTime_ at construction.
		runSectionCtrls_.Add(new SectionCtrl() {
			id = 0,
			data = logicPerson.getSection(0),
			pass = false,
		});
	}

	public LogicPerson Person {
		get {
			return this.logicPerson_;
		}
	}

	/// <summary>
	/// ToArray returns a new array, but its elements are the same SectionCtrl objects that this
	/// controller keeps changing.
	/// </summary>
	public SectionCtrl[] RunSectionCtrls {
		get { return this.runSectionCtrls_.ToArray(); }
	}

	/// <summary>
	/// Linear search by section id; returns the first chain position holding that id, or -1.
	/// AdvanceSection uses it to detect a return to a section already on the chain.
	/// </summary>
	public int indexOfRunSection(int sectionId) {
		for (int i = 0; i < this.runSectionCtrls_.Count; ++i) {
			if (this.runSectionCtrls_[i].id == sectionId) {
				return i;
			}
		}
		return -1;
	}

	public bool containsRunSection(int sectionId) {
		return 0 <= this.indexOfRunSection(sectionId);
	}

	public int IndependentSectionIndex {
		get { return this.independentSectionIndex_; }
	}

	public int RunActionIndex {
		get { return this.runActionIndex_; }
	}

	public int RunActionParamIndex {
		get { return this.runActionParamIndex_; }
	}

	// ---------------------------------------------

	private float elapsedTime_;

	private bool hasResetSection_;

	private float targetDist_ = -1.0f;

	private float targetAngle_ = -1.0f;

	/// <summary>
	/// Per-decision state whose meaning depends on the decision type. It holds check counts for the
	/// Repeat family, accumulated seconds for WaitTime and WaitTime2, and an absolute deadline on
	/// the elapsedTime_ clock for WaitTime3. It holds the last observed life for LifePast and
	/// PartLifePast, and the packed flag table for RandomCount. Entries come from
	/// setupJudgeDecision, except WaitTime3, which gets its entry the first time its section is
	/// entered.
	/// </summary>
	private Dictionary<LogicJudgeDecision, float> judgeCounts_ = new Dictionary<LogicJudgeDecision, float>();

	/// <summary>
	/// カウント判定のタイプかどうか。
	/// </summary>
	/// <param name="decision"></param>
	/// <returns></returns>
	public bool IsJudgeCount(LogicJudgeDecision decision) {
		// True only for decisions that currently have an entry in judgeCounts_; for WaitTime3 this
		// depends on whether its section has been entered yet.
		return this.judgeCounts_.ContainsKey(decision);
	}

	// このメソッドは Logic の可視化の用途でのみ使用可能。
	// それ以外の用途では使用禁止です。
	public float editorGetJudgeCount(LogicJudgeDecision decision) {
		// Returns -1 for decisions without a stored value.
		if (this.IsJudgeCount(decision) == true) {
			return this.judgeCounts_[decision];
		}
		return -1.0f;
	}

	/// <summary>
	/// Empty for decisions without a stored value; otherwise the value is formatted according to
	/// the decision type.
	/// </summary>
	public string editorGetFormatedJudgeCount(LogicJudgeDecision decision) {
		if (this.IsJudgeCount(decision) != true) {
			return string.Empty;
		}

		float itm = this.editorGetJudgeCount(decision);
		switch (decision.Type) {
		case LogicJudgeType.RandomCount:
			// For example, a stored 5 is shown as "101".
			return Convert.ToString((int)itm, 2); // 表示形式は 2 進数表記。
		case LogicJudgeType.WaitTime3:
			// WaitTime3 stores a deadline, so with a deadline of 12.5 and a clock of 10 this shows
			// "2.50", and "0.00" once the deadline has passed.
			return string.Format("{0:F2}", Mathf.Max(itm - this.elapsedTime_, 0.0f)); // 残り時間表示に。
		default:
			return string.Format("{0:F2}", itm);
		}
	}

	/// <summary>
	/// Calls cache on the decision and registers its starting state. Types not listed here get no
	/// entry, and Dictionary.Add throws if the same decision object is registered twice.
	/// </summary>
	private void setupJudgeDecision(LogicJudgeDecision decision) {
		decision.cache();

		switch (decision.Type) {
		case LogicJudgeType.RandomCount: { // 乱数列生成。
			this.judgeCounts_.Add(decision, 0.0f);
		}
		break;

		case LogicJudgeType.Repeat: // n回に一度以上判定。
		case LogicJudgeType.Repeat2: { // n回に一度以下判定。
			this.judgeCounts_.Add(decision, 0.0f);
		}
		break;

		case LogicJudgeType.RepeatOrUnder:
		case LogicJudgeType.RepeatOrOver: {
			this.judgeCounts_.Add(decision, 0.0f);
		}
		break;

		case LogicJudgeType.WaitTime: // n秒経過判定。
		case LogicJudgeType.WaitTime2: { // n秒経過判定。
			// WaitTime and WaitTime2 start from type parameter 1, so that many seconds count as
			// already waited until the first reset. With parameter 0 = 3 and parameter 1 = 1, the
			// judge passes after 2 more seconds of checks.
			this.judgeCounts_.Add(decision, decision.GetTypeParamFloat(1, 0.0f));
		}
		break;
		case LogicJudgeType.LifePast: {
			// Starting at 100 lets the first check detect a fall to or below any border under 100
			// (see LifePast in checkJudgeDecisionV1).
			this.judgeCounts_.Add(decision, 100.0f); // 初期値は 100。
		}
		break;
		case LogicJudgeType.PartLifePast: {
			this.judgeCounts_.Add(decision, 100.0f); // 初期値は 100。
		}
		break;
		}
	}

	/// <summary>
	/// 判定回数情報を持つかどうかを取得する。
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static bool HasCount(LogicJudgeType type) {
		switch (type) {
		case LogicJudgeType.RandomCount:
		case LogicJudgeType.Repeat:
		case LogicJudgeType.Repeat2:
		case LogicJudgeType.RepeatOrUnder:
		case LogicJudgeType.RepeatOrOver:
		case LogicJudgeType.LifePast:
		case LogicJudgeType.WaitTime:
		case LogicJudgeType.WaitTime2:
		case LogicJudgeType.WaitTime3:
		case LogicJudgeType.PartLifePast:
			return true;
		}
		return false;
	}

	/// <summary>
	/// 実行中のリストインデックスを取得する。
	/// </summary>
	/// <returns></returns>
	private int currentRunIndex {
		// Position of the running section, which is the tail of the chain.
		get { return this.runSectionCtrls_.Count - 1; }
	}

	/// <summary>
	/// Keys are copied to a pooled list first, because assigning through the indexer while
	/// enumerating the dictionary would invalidate the enumerator. Every entry becomes 0 rather
	/// than its setup value. LifePast and PartLifePast then cannot fire until a life above the
	/// border is recorded. A WaitTime3 deadline of 0 counts as already reached until its section is
	/// entered again.
	/// </summary>
	private void ResetAllDecision() {
		using (var tmp = TemporaryListPool.alloc<LogicJudgeDecision>())
		{
			foreach (var iter in this.judgeCounts_) {
				tmp.List.Add(iter.Key);
			}
			foreach (var key in tmp.List) {
				this.judgeCounts_[key] = 0.0f;
			}
		}
	}

	/// <summary>
	/// Because of the Conditional attribute, calls to this method are compiled only where
	/// UNITY_EDITOR is defined.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void DebugResetAllDecision() {
		this.ResetAllDecision();
	}

	/// <summary>
	/// １フレーム分の処理を行う。
	/// </summary>
	/// <returns></returns>
	public string Update(ActionCtrlBase actionController) {
		// elapsedTime_ is the clock behind section start times and WaitTime3 deadlines; it
		// advances once per Update.
		this.elapsedTime_ += Common.AppTime.DeltaTime;

		// ターゲットの距離と向きを計測。
		{
			// With no lock target, both measures become -1, which the OffenceDist and OffenceAngle
			// judges treat as failure.
			TargetBase target = this.lockCtrl_.getLockTarget();
			if (target != null) {
				Vector3 toTarget = target.transform.position - this.unitBase_.transform.position;
				// The angle is the y Euler component of the rotation from the unit's forward to
				// the target direction. It is passed through clampAngle and made absolute, so left
				// and right count alike.
				this.targetAngle_ = Quaternion.FromToRotation(this.unitBase_.transform.forward, toTarget.normalized).eulerAngles.y;
				this.targetAngle_ = Mathf.Abs(UnitActionUtility.clampAngle(this.targetAngle_));
				this.targetDist_ = this.lockCtrl_.getTargetDist();
			}
			else {
				this.targetAngle_ = -1.0f;
				this.targetDist_ = -1.0f;
			}
		}

		// 毎フレーム判定を行うセクションを更新する。
		string actionName = null;
		{
			// In persistence mode only the running section's patterns are updated. If that
			// finishes the pattern and moves the chain, the newly entered tail gets one decision
			// update in the same frame.
			LogicSection logicSection = this.runSectionCtrls_[this.currentRunIndex].data;
			bool isPersistenceMode = (0 <= this.runActionIndex_) && (logicSection.getPattern(this.runActionIndex_).Persistence == true);
			if (isPersistenceMode == true) {
				if (this.UpdateSectionPattern(this.currentRunIndex, out actionName) == true) {
					this.UpdateSectionDecision(this.currentRunIndex);
				}
			}
			else {
				// The loop bound is re-read on each pass, so a section appended by AdvanceSection
				// during this loop is processed in the same frame, and a truncation ends the loop
				// early. Positions below independentSectionIndex_ are skipped.
				for (int i = this.independentSectionIndex_; i < this.runSectionCtrls_.Count; ++i) {

					// Only the tail can run patterns.
					if (i < this.currentRunIndex) {
						this.UpdateSectionDecision(i); // 次のセクションへ進める判定のみ更新する。
						continue;
					}

					// For the tail, patterns run only after its branch judge has passed; until
					// then its branch and jump judges are checked.
					if (this.isCheckedBranch == true) {
						this.UpdateSectionPattern(i, out actionName); // 次のセクションに進む判定を更新する。
					}
					else {
						this.UpdateSectionDecision(i);
					}
				}
			}
		}

		// A reset requested during or before this frame takes effect only after every section has
		// been evaluated.
		this.resetSectionIfNeeded();

		// 判定フラグ。
		this.unitBase_.resetAimBullets();
		this.unitBase_.resetHitBullets();

		// Non-null only on a frame where a new action was handed to the action controller.
		return actionName;
	}

	/// <summary>
	/// Applies the reset rule from tryGetNextJudgeCount to each decision of the judge. Decisions
	/// with no rule for this event keep their value.
	/// </summary>
	private void ResetDecision(LogicJudge judge, LogicJudgeResetEventType evtType) {
		foreach (LogicJudgeDecision decision in judge) {
			float value;
			if (this.tryGetNextJudgeCount(decision, evtType, out value) == false) {
				continue;
			}
			this.judgeCounts_[decision] = value;
		}
	}

	/// <summary>
	/// Reset table: Repeat and WaitTime go to 0 on Complete, which happens when their pattern is
	/// chosen or their branch passes. Repeat2 resets on Enter, WaitTime2 on Enter and BackEnter,
	/// and WaitTime3 gets a deadline on Enter. Every other pairing returns false and leaves the
	/// stored value unchanged.
	/// </summary>
	private bool tryGetNextJudgeCount(LogicJudgeDecision decision, LogicJudgeResetEventType evtType, out float value) {
		switch (decision.Type) {
		case LogicJudgeType.Repeat: // n回に一度以上実行の場合。
		case LogicJudgeType.WaitTime: { // n秒経過判定の場合。
			if (evtType == LogicJudgeResetEventType.Complete) {
				value = 0.0f;
				return true;
			}
		}
		break;
		case LogicJudgeType.Repeat2: { // n回に一度以下実行の場合
			if (evtType == LogicJudgeResetEventType.Enter) {
				value = 0.0f;
				return true;
			}
		}
		break;
		case LogicJudgeType.WaitTime2:
		{ // n秒経過判定２の場合。// 実行待機型。
			switch (evtType) {
			case LogicJudgeResetEventType.Enter:
			case LogicJudgeResetEventType.BackEnter:
			{
				value = 0.0f;
				return true;
			}
			}
		}
		break;
		case LogicJudgeType.WaitTime3:
		{ // n秒経過判定３の場合。
			switch (evtType) {
			case LogicJudgeResetEventType.Enter:
			{
				float baseTime = decision.GetTypeParamFloat(0, 0.0f);
				// Deadline is the clock plus type parameter 0; entering at 10.0 with a parameter
				// of 2.5 stores 12.5.
				value = this.elapsedTime_ + baseTime;
				return true;
			}
			}
		}
		break;
		}

		value = 0.0f;
		return false;
	}

	/// <summary>
	/// セクションのアクションパターンを更新し、完了したら次のセクションに進める。
	/// </summary>
	/// <returns>次のセクションに進んだかどうか。</returns>
	public bool UpdateSectionPattern(int runIndex, out string actionName) {
		SectionCtrl sectionCtrl = this.runSectionCtrls_[runIndex];
		LogicSection section = sectionCtrl.data;
		actionName = null;

		bool isCompleted = this.UpdateSectionPattern2(runIndex, out actionName);
		if (isCompleted == false) {
			return false;
		}

		int nextSectionId = section.TrueLink.Id;
		this.AdvanceSection(runIndex + 1, nextSectionId, false, false);
		this.isCheckedBranch = false;
		return true;
	}

	/// <summary>
	/// Chooses a pattern and hands out its actions one at a time; returns true when the section has
	/// nothing more to run. With no pattern running, patterns are tried in order and the first
	/// whose judge passes is chosen. Later patterns are still evaluated in the same pass, with
	/// contains set, so they cannot replace it.
	/// </summary>
	private bool UpdateSectionPattern2(int runIndex, out string actionName) {
		SectionCtrl sectionCtrl = this.runSectionCtrls_[runIndex];
		LogicSection section = sectionCtrl.data;
		actionName = null;

		// A section with no patterns returns true at once.
		if (0 < section.PatternCount) {
			for (int i = 0; i < section.PatternCount; ++i) {
				LogicJudge judge = section.getPattern(i).Judge;
				if (this.runActionIndex_ == i) {
					continue;
				}

				// While a pattern runs, the other patterns' judges are checked with contains=true.
				// Counting types such as Repeat, Repeat2 and RandomCount then return false without
				// advancing their counters.
				bool isRunning = (0 <= this.runActionIndex_);
				if (this.CheckJudgeParams(judge, isRunning, false) == true) {
					if (isRunning) {
						continue;
					}
					// The chosen pattern starts before its first action (parameter index -1), and
					// its judge gets the Complete reset.
					this.runActionIndex_ = i;
					this.runActionParamIndex_ = -1;
					this.ResetDecision(judge, LogicJudgeResetEventType.Complete);
				}
			}

			// Example with two actions: the index goes from -1 to 0 and the first action is set,
			// then to 1 when the controller goes idle, then to 2 with no action set. On the next
			// frame 2 < 2 fails and the method returns true. If no pattern was chosen, the method
			// also returns true.
			if ((0 <= this.runActionIndex_) && (this.runActionParamIndex_ < section.getPattern(this.runActionIndex_).ActionCount)) {
				bool isIdle = (this.actionCtrl_.IsPlaying == false);
				if (isIdle) {
					LogicActionPattern pattern = section.getPattern(this.runActionIndex_);
					this.runActionParamIndex_ = this.getNextRunActionParamIndex(runIndex);
					if (this.runActionParamIndex_ < pattern.ActionCount) {
						actionName = pattern.getAction(this.runActionParamIndex_).Action;
						var ua = UnitManager.Instance.getUnitAction(actionName);
						this.actionCtrl_.SetAction(ua);
					}
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The next action is simply the one after the current index.
	/// </summary>
	private int getNextRunActionParamIndex(int runIndex) {
		return this.runActionParamIndex_ + 1;
	}

	/// <summary>
	/// セクションの初期化を要求する。
	/// </summary>
	public void requestResetSection() {
		this.hasResetSection_ = true;
	}

	/// <summary>
	/// Returns the progress time, the progress ratio and the playing action's name, or an empty
	/// name when no action is set.
	/// </summary>
	public UniRx.Tuple<float, float, string> editorGetActionProgressInfo() {
		string actionName = (this.actionCtrl_.Action == null) ? string.Empty : this.actionCtrl_.Action.name;
		return UniRx.Tuple.Create(this.actionCtrl_.ProgressTime, this.actionCtrl_.ProgressRatio01, actionName);
	}

	/// <summary>
	/// Zeros every counter, then forces the chain back to section 0 at position 0. force skips
	/// AdvanceSection's same-section guard, and if section 0 is still on the chain it is re-entered
	/// with BackEnter.
	/// </summary>
	private void resetSectionIfNeeded() {
		if (this.hasResetSection_ == false) {
			return;
		}
		this.hasResetSection_ = false;

		this.ResetAllDecision();
		this.AdvanceSection(0, 0, false, true);
		this.isCheckedBranch = false;
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void debugAdvanceSectionIfNeeded() {
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void debugSetPatternIfNeeded() {
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void debugSetNextSectionIdIfNeeded(int prevSectionId, ref int nextSectionId) {
	}

	/// <summary>
	/// 次の進むセクションID。
	/// </summary>
	/// <param name="runIndex">実行中リストのインデックス</param>
	/// <returns></returns>
	private int findNextSectionId(int runIndex) {

		int sectionId = this.runSectionCtrls_[runIndex].id;
		LogicSection section = this.logicPerson_.getSection(sectionId);
		if (section.MultiJumpCond.jumpList.Length <= 0) {
			return -1;
		}

		// チェックを行っていなかったら行う。
		LogicMultiJumpCtrl multiJumpCtrl = this.getMultiJumpCtrl(section.MultiJumpCond);

		SectionCtrl currentSectionCtrl = this.runSectionCtrls_[this.currentRunIndex];
		int currentSectionId = currentSectionCtrl.id;
		// When runIndex is the tail, local time becomes -1. Timed groups with a start time of 0 or
		// more then cannot fire, and untimed groups (start -1) fire instead. For sections behind
		// the tail it is the other way round: timed groups fire once the tail has run long enough.
		bool isTransLabelSection = (this.currentRunIndex == runIndex);
		float currentSectionLocalTime = this.elapsedTime_ - currentSectionCtrl.startTime;

		float sectionFrameTime = currentSectionLocalTime - Common.AppTime.DeltaTime;
		if (isTransLabelSection) {
			currentSectionLocalTime = -1f; // 実行中のセクションから遷移するのであれば、localTime は無効にする。
		}
		
		{
			var judgeCtrlList = currentSectionCtrl.multiJudgeCtrlList;
			if (judgeCtrlList == null) {
				judgeCtrlList = currentSectionCtrl.multiJudgeCtrlList = new List<SectionCtrl.SectionMultiJudgeCtrl>();
				{
					using (var _judgeListContainer = TemporaryListPool.alloc<LogicSectionMultiJumpCond.JudgeItem>())
					using (var _workListContainer = TemporaryListPool.alloc<LogicMultiJumpItemWork>())
					{
						List<LogicSectionMultiJumpCond.JudgeItem> judgeList = _judgeListContainer.List;
						List<LogicMultiJumpItemWork> workList = _workListContainer.List;

						// 判定リストを用意。
						judgeList.addRange_almetix(section.MultiJumpCond.judgeList);
						// A trailing null stands for judge id 0, the entries that need no judge.
						judgeList.Add(null);

						for (int iter1 = 0; iter1 < judgeList.Count; ++iter1) {
							LogicSectionMultiJumpCond.JudgeItem judgeItem = judgeList[iter1];
							int judgeId = (judgeItem != null) ? judgeItem.id : 0;

							// 対象の参照管理。
							workList.Clear();
							// Targets are filtered by the last section label, the judge id and the
							// round. Enemies supply their Round; other units supply getRound.
							LogicMultiJumpItemHelper.findJumpTargets(multiJumpCtrl.jumpItemList, this.lastSectionLabel_, judgeId, (this.enemyBase_ != null) ? this.enemyBase_.Round : this.unitBase_.getRound(), ref workList);
							foreach (var iter2 in workList) {
								SectionCtrl.SectionMultiJudgeCtrl sectionMultiJudgeCtrl;
								// Groups are keyed by judge id and start time. A new key appends a
								// group whose index records its creation order.
								int judgeIndex = judgeCtrlList.findIndex_almetix(UniRx.Tuple.Create(judgeId, iter2.jumpItem.judgeStartTime), (_item, _prm) => {
									if (_item.judgeId != _prm.Item1) {
										return false;
									}
									if (_item.judgeStartTime != _prm.Item2) {
										return false;
									}
									return true;
								});
								if (judgeIndex == -1) {
									// 生成。
									sectionMultiJudgeCtrl = new SectionCtrl.SectionMultiJudgeCtrl();
									sectionMultiJudgeCtrl.index = judgeCtrlList.Count;
									sectionMultiJudgeCtrl.judgeId = judgeId;
									sectionMultiJudgeCtrl.judgeStartTime = iter2.jumpItem.judgeStartTime;
									sectionMultiJudgeCtrl.jumpList = new List<LogicMultiJumpItemWork>();
									judgeCtrlList.Add(sectionMultiJudgeCtrl); // 登録。
								}
								else {
									// 参照。
									sectionMultiJudgeCtrl = judgeCtrlList[judgeIndex];
								}
								sectionMultiJudgeCtrl.jumpList.Add(iter2); // 登録。
							}
						}

						// ソート処理。
						judgeCtrlList.Sort((_a, _b) => {
							int diff;
							int judgeIdA = _a.judgeId;
							int judgeIdB = _b.judgeId;
							diff = (judgeIdA == 0).CompareTo(judgeIdB == 0);
							if (diff != 0) {
								return diff;
							}
							if (judgeIdA != judgeIdB) { // ジャンプ判定が異なる場合は、生成順に並び替える。
								diff = _a.index.CompareTo(_b.index);
								if (diff != 0) {
									return diff;
								}
							}
							float startTimeA = _a.judgeStartTime;
							float startTimeB = _b.judgeStartTime;
							diff = (startTimeA < 0f).CompareTo(startTimeB < 0f);
							if (diff != 0) {
								return diff;
							}
							diff = _a.judgeStartTime.CompareTo(_b.judgeStartTime);
							if (diff != 0) {
								return diff;
							}
							diff = _a.index.CompareTo(_b.index);
							return diff;
						});
					}
				}
			}

			// 抽選処理。
			int lastJudgeId = -1;
			bool lastJudgeResult = false;
			for (int iter1 = 0; iter1 < judgeCtrlList.Count; ++iter1) {
				SectionCtrl.SectionMultiJudgeCtrl ctrl = judgeCtrlList[iter1];
				int judgeId = ctrl.judgeId;

				bool result = false;
				if (lastJudgeId == judgeId) {
					// 連続だったら、直前の結果を纏める。
					result = lastJudgeResult;
				}
				else {
					// 判定
					if (judgeId == 0) {
						// Judge id 0, or an id with no matching judge item, always passes.
						result = true;
					}
					else {
						LogicSectionMultiJumpCond.JudgeItem judgeItem = section.MultiJumpCond.judgeList.find_almetix(judgeId, (_item, _judgeId) => _item.id == _judgeId);
						if (judgeItem == null) {
							result = true;
						}
						else {
							// Jump judges are checked with contains=false, so counting decisions
							// in them advance each time they are evaluated.
							result = this.CheckJudgeParams(judgeItem.judge, false, false);
						}
					}
				}

				// 次フレーム更新用。
				lastJudgeId = judgeId;
				lastJudgeResult = result;

				if (result == false) {
					// 判定通過しなかった。
					continue;
				}
				// hasChecked lives on the stored grouping, so each group is drawn at most once
				// while the tail stays the same SectionCtrl.
				if (ctrl.hasChecked) {
					// 確定済みの抽選は行わない。
					continue;
				}
				// Example: the tail was entered at 5.0 and the clock reads 7.5. A group of an
				// earlier section starting at 2.0 passes, because 2.0 ≤ 2.5.
				bool isRaceTiming = (ctrl.judgeStartTime != -1.0f)
					? (ctrl.judgeStartTime <= currentSectionLocalTime) // 指定の時間から判定を試みるタイプの場合。
					: isTransLabelSection // 無効な値が設定されている場合は、次のセクションに移るときにのみ。
				;
				if (isRaceTiming == false) {
					// 抽選が指定のタイミングでない。
					continue;
				}

				// The group is marked before the draw, so a draw that picks an entry with no
				// usable label still uses up the group.
				ctrl.hasChecked = true; // 判定した。

				var targetList = ctrl.jumpList;
				if (targetList.Count <= 0) {
					continue;
				}

				// findJumpItem picks from the group using rand_. A null result ends the whole
				// lottery with -1 instead of trying later groups.
				LogicMultiJumpItemWork jumpItemWork = LogicMultiJumpItemHelper.findJumpItem(targetList, this.rand_);
				if (jumpItemWork == null) {
					return -1;
				}

				LogicSectionMultiJumpCond.JumpItem jumpItem = jumpItemWork.jumpItem;
				if (string.IsNullOrEmpty(jumpItem.nextLabel)) {
					continue;
				}
				// The label is resolved to the first section carrying it; an unknown label moves
				// on to the next group.
				int index = this.findSectionIndex(jumpItem.nextLabel);
				if (index == -1) {
					continue;
				}

				this.logSectionLottery(targetList, jumpItemWork);

				return index;
			}
			return -1;
		}
	}

	/// <summary>
	/// ラベル名で探した要素番号。
	/// </summary>
	/// <param name="label"></param>
	/// <returns></returns>
	private int findSectionIndex(string label) {
		for (int i = 0, n = this.logicPerson_.SectionCount; i < n; ++i) {
			LogicSection data = this.logicPerson_.getSection(i);
			if (data.Label == label) {
				return i;
			}
		}
		return -1;
	}

	private LogicMultiJumpCtrl getMultiJumpCtrl(LogicSectionMultiJumpCond multiJumpCond) {
		if (this.multiJumpCtrlDict_ == null) {
			this.multiJumpCtrlDict_ = new Dictionary<LogicSectionMultiJumpCond, LogicMultiJumpCtrl>();
		}
		LogicMultiJumpCtrl multiJumpCtrl;
		if (this.multiJumpCtrlDict_.TryGetValue(multiJumpCond, out multiJumpCtrl) == false) {
			multiJumpCtrl = new LogicMultiJumpCtrl(multiJumpCond);
			this.multiJumpCtrlDict_.Add(multiJumpCond, multiJumpCtrl);
		}
		return multiJumpCtrl;
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void logSectionLottery(List<LogicMultiJumpItemWork> workJumpList, LogicMultiJumpItemWork jumpItemWork) {
	}

	/// <summary>
	/// セクションの判定を更新する。
	/// </summary>
	public void UpdateSectionDecision(int runIndex) {


		SectionCtrl curSectionCtrl = this.runSectionCtrls_[this.currentRunIndex];
		int curSectionId= curSectionCtrl.id;

		SectionCtrl sectionCtrl = this.runSectionCtrls_[runIndex];
		int sectionId = sectionCtrl.id;
		LogicSection section = this.logicPerson_.getSection(sectionId);

		bool hasSectionJudge = section.HasJudgeBox;
		if (hasSectionJudge == false) {
			switch(section.JudgeContinueType) {
				case LogicSectionJudgeContinueType.OneFrame:{
					if(runIndex < this.currentRunIndex) {
						return;
					}
				} break;
				case LogicSectionJudgeContinueType.FalseSection: {

					if(curSectionId != sectionId // 現在のセクションでもなく
					&& curSectionId != section.FalseLink.Id) // 現在のセクションからfalseでの遷移に伴う場合でもなかったら。
					{
						return;
					}
				} break;
			}
		}

		// 次のセクションの存在判定。
		int nextRunIndex = runIndex + 1;
		bool isNextSection = nextRunIndex < this.runSectionCtrls_.Count;

		// 先へ進める判定の遷移チェック。
		if(hasSectionJudge) {
			var nextSectionId = this.findNextSectionId(runIndex);
			if(nextSectionId != -1) {
				
				this.AdvanceSection(nextRunIndex, nextSectionId, true);
				return;

			} else {
				if(runIndex != this.currentRunIndex) { // 現在実行中のセクションと違うものを判定対象にしているので。であれば。
					return;
				}	
			}		
		}
		
		// 通過しているなら、早期リターンできる。
		if (isNextSection && sectionCtrl.pass == true) {
			return;
		}

		// 次のセクションに行くかチェック。※このブロックについて、０フレームでブランチ判定するケースが考えられるが、特に相殺する手がないので考えないことにする。
		bool result = this.CheckJudgeParams(section.BranchJudge, isNextSection);
		if (result == true) { // 判定が通ったら、次のセクションに進む。
			this.ResetDecision(section.BranchJudge, LogicJudgeResetEventType.Complete); // 判定がクリアして通過したのでリセット処理。

			// For a section behind the tail, AdvanceSection finds it on the chain, drops
			// everything after it and re-adds it with pass set and a BackEnter reset. The tail
			// instead only marks pass and holds.
			if (runIndex != this.currentRunIndex) {
				int nextSectionId = sectionId;
				this.AdvanceSection(runIndex, sectionId, true); // 現在のセクションではないときは通過フラグを上げたいので、ここでセクションの更新、先頭化。
			}
			else {
				sectionCtrl.pass = true; // 現在のセクションの進行を止める（足踏み）。
			}
			isCheckedBranch = true;
		}
		else {
			// 判定を通過しないかつ今の番号の次のセクションが存在しない場合は、falseOrderSectionLabelのセクションに。
			if (isNextSection == false) {
				sectionCtrl.pass = false;
				int nextSectionId = section.FalseLink.Id;
				this.AdvanceSection(nextRunIndex, section.FalseLink.Id, false);
			}
		}
	}

	/// <summary>
	/// セクションを進める。
	/// </summary>
	/// <param name="nextSectionId"></param>
	/// <param name="pass"></param>
	private void AdvanceSection(int nextIndex, int nextSectionId, bool pass = false, bool force = false) {
		SectionCtrl curSectionCtrl = runSectionCtrls_[this.currentRunIndex];
		string currSectionLabel = getNextLabel(this.lastSectionLabel_, curSectionCtrl);
		if (force == false) {
			if (nextIndex == this.currentRunIndex) {
				if (nextSectionId == curSectionCtrl.id) {
					return;
				}
			}
		}

		int nextExistIndex = this.indexOfRunSection(nextSectionId);
		if (0 <= nextExistIndex) {
			nextIndex = nextExistIndex;
		}

		LogicJudgeResetEventType eventType = (0 <= nextExistIndex)
			? LogicJudgeResetEventType.BackEnter // 既存のセクションに復帰
			: LogicJudgeResetEventType.Enter // 新規セクションに到達
			;

		while (nextIndex < runSectionCtrls_.Count) {
			SectionCtrl tmp = runSectionCtrls_[nextIndex];
			runSectionCtrls_.RemoveAt(nextIndex);
		}
		SectionCtrl nextSectionCtrl = new SectionCtrl() {
			id = nextSectionId,
			data = this.logicPerson_.getSection(nextSectionId),
			pass = pass,
			startTime = this.elapsedTime_,
		};

		LogicSection section = nextSectionCtrl.data;
		// Only branch and pattern judges get the entry reset; jump judges keep their state.
		this.ResetDecision(section.BranchJudge, eventType);
		// アクションパターン。
		for (int ii = 0, nn = section.PatternCount; ii < nn; ++ii) {
			LogicActionPattern pattern = section.getPattern(ii);
			this.ResetDecision(pattern.Judge, eventType);
		}

		this.runSectionCtrls_.Add(nextSectionCtrl);
		this.independentSectionIndex_ = getIndependentSectionIndex(this.runSectionCtrls_);

		string nextSectionLabel = getNextLabel(this.lastSectionLabel_, nextSectionCtrl);

		this.lastSectionLabel_ = nextSectionLabel;

		// アクションコントローラの初期化。
		{
			// The left section's action is dropped, and pattern choice in the new section starts
			// from no running pattern.
			this.actionCtrl_.SetAction(null);

			// 現在実行中のアクションインデックスの初期化。
			this.runActionIndex_ = -1;
			this.runActionParamIndex_ = -1;
		}
	}

	/// <summary>
	/// Scans from the tail down to position 1 and returns the highest position whose section is
	/// Independent, or 0. Example: Independent sections at positions 1 and 3 of a five-entry chain
	/// give 3, so Update then skips positions 0 to 2.
	/// </summary>
	private static int getIndependentSectionIndex(List<SectionCtrl> runSectionCtrls) {
		for (int i = runSectionCtrls.Count - 1; 0 < i; --i) {
			if (runSectionCtrls[i].data.Independent == true) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// A section with a null or empty label inherits the previous label.
	/// </summary>
	private static string getNextLabel(string lastSectionLabel, SectionCtrl sectionCtrl) {
		string label = sectionCtrl.data.Label;
		if (string.IsNullOrEmpty(label) == false) {
			return label;
		}
		return lastSectionLabel;
	}

	/// <summary>
	/// 全ての判定が通ったかどうか判定する。
	/// </summary>
	/// <param name="judge"></param>
	/// <returns></returns>
	private bool CheckJudgeParams(LogicJudge judge, bool contains = false, bool past = false) {
		bool result = true;
		bool checked_goto_and = false;
		for (int i = 0; i < judge.Count; ++i) {
			LogicJudgeDecision param = judge[i];

			bool isHeadItem = (i == 0);
			if (isHeadItem == false) {
				switch (param.Priority) {
				case LogicJudgePriority.And: { // "&&"
				} break;
				case LogicJudgePriority.Or: { // "||"
					if (result == true) { // orでかつresultがtrueならそれ以上のEvalが無意味なのでブレイクポイントを作る。
						checked_goto_and = true;
					}
				} break;
				}
			}

			bool rc = this.checkJudgeDecision(judge, contains, past, param);
			if (checked_goto_and == true) {
				continue;
			}

			if (isHeadItem) {
				result = rc;
			}
			else {
				switch (param.Priority) {
				case LogicJudgePriority.And: { // "&&"
					result &= rc;
				} break;
				case LogicJudgePriority.Or: { // "||"
					result |= rc;
				} break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Types present in checkJudgeDecisionFuncs_g_ are handled there and receive contains but not
	/// past; all other types go to the switch.
	/// </summary>
	private bool checkJudgeDecision(LogicJudge judge, bool contains, bool past, LogicJudgeDecision param) {
		Func<CheckJudgeDecisionParam, bool> func;
		if (checkJudgeDecisionFuncs_g_.TryGetValue((int)param.Type, out func) == true) {
			return func(new CheckJudgeDecisionParam() {
				logicCtrl = this,
				contains = contains,
				param = param,
			});
		}
		return this.checkJudgeDecisionV1(judge, contains, past, param);
	}

	/// <summary>
	/// 判定用の体力。ゲームオーバー時は最低値を保証する。
	/// </summary>
	private float getHitPointForJudge(UnitBase unitBase) {
		float hitPoint = unitBase.getHitPoint();
		AreaManager areaMan = Battle.Instance?.AreaMan;
		bool isGameOver = (null != areaMan) && areaMan.FinishCondition.IsGameOver;
		if (isGameOver == false) {
			return hitPoint;
		}
		hitPoint = Mathf.Max(hitPoint, 2.0f);
		return hitPoint;
	}

	/// <summary>
	/// Every caller in this class passes past=false, so the contains &amp;&amp; past branches below
	/// never apply and those types evaluate live. With contains alone, Random and Repeat return
	/// false. Unknown types return false.
	/// </summary>
	private bool checkJudgeDecisionV1(LogicJudge judge, bool contains, bool past, LogicJudgeDecision param) {
		bool result = false;
		switch (param.Type) {
		case LogicJudgeType.Random: {
			if (contains) {
				result = past;
			}
			else if (this.enemyBase_ != null && this.isBoss_ != true) {
				result = true;
			}
			else {
				// Range(0, 100) yields 0 to 99, so parameter 0 acts as a percentage; a value of 30
				// passes on 30 of the 100 outcomes.
				result = UnityEngine.Random.Range(0, 100) < param.GetTypeParamFloat(0, 0.0f);
			}
		}
		break;

		case LogicJudgeType.Repeat: {
			if (contains) {
				result = past;
			}
			else {
				// Example with parameter 0 = 3 starting from 0: checks see 0, 1 and 2 and fail,
				// and the fourth sees 3 and passes. The count keeps rising until a Complete reset
				// puts it back to 0.
				result = Mathf.CeilToInt(this.judgeCounts_[param]) >= param.GetTypeParamInt(0, 0);
				this.judgeCounts_[param] += 1.0f;
			}
		}
		break;

		case LogicJudgeType.LifeRate: {
			float life = 0.0f;
			// Parameter 2 picks absolute HP (0) or the HP ratio in percent (1); any other value
			// compares a life of 0.
			switch (param.GetTypeParamInt(2, 0)) {
			case 0:
				life = this.getHitPointForJudge(this.unitBase_);
				break;
			case 1:
				life = this.unitBase_.getHitPointRatio() * 100.0f;
				break;
			}
			float border = param.GetTypeParamFloat(0, 0.0f);
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			result = LogicJudgeOperantHelper.compareByOperant(opr, life, border);
		}
		break;

		case LogicJudgeType.LifePast: {
			if (contains && past) {
				result = past;
			}
			else {
				float life = 0.0f;
				switch (param.GetTypeParamInt(1, 0)) {
				case 0:
					life = this.getHitPointForJudge(this.unitBase_);
					break;
				case 1:
					life = this.unitBase_.getHitPointRatio() * 100.0f;
					break;
				}
				// Edge detection: passes only when the previously recorded life was above the
				// border and the current one is at or below it. With border 50, a previous 100 and
				// a current 48 pass; the next check finds 48 recorded and fails.
				int border = param.GetTypeParamInt(0, 0);
				if (this.judgeCounts_[param] > border) {
					result = (life <= border);
				}
				this.judgeCounts_[param] = life;
			}
		}
		break;

		case LogicJudgeType.WaitTime:
		case LogicJudgeType.WaitTime2: {
			result = this.isPassWaitTime(param);
		}
		break;

		case LogicJudgeType.OffenceDist: {
			// No lock target (-1) fails the judge.
			if (this.targetDist_ < 0.0f) {
				break;
			}
			float dist = param.GetTypeParamFloat(0, 0.0f);
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			result = LogicJudgeOperantHelper.compareByOperant(opr, this.targetDist_, dist);
		}
		break;

		case LogicJudgeType.DefenceDist: {
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			float dist = param.GetTypeParamFloat(0, 0.0f);
			result = ActionCtrlJudgeFuncs.isMatchDefenseDist(this.unitBase_, opr, dist);
		}
		break;

		case LogicJudgeType.AnybodyDist: {
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			float dist = param.GetTypeParamFloat(0, 0.0f);
			result = ActionCtrlJudgeFuncs.isMatchAnybodyDist(this.unitBase_, opr, dist);
		}
		break;

		case LogicJudgeType.OffenceAngle: {
			if (this.targetAngle_ < 0.0f) {
				break;
			}
			float angle = param.GetTypeParamFloat(0, 0.0f);
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			result = LogicJudgeOperantHelper.compareByOperant(opr, this.targetAngle_, angle);
		}
		break;

		case LogicJudgeType.DefenceAngle: {
			float angle = param.GetTypeParamFloat(0, 0.0f);
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			result = ActionCtrlJudgeFuncs.isMatchDefenseAngle(this.unitBase_, opr, angle);
		}
		break;

		case LogicJudgeType.AnybodyAngle: {
			float angle = param.GetTypeParamFloat(0, 0.0f);
			LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(1, 0);
			result = ActionCtrlJudgeFuncs.isMatchAnybodyAngle(this.unitBase_, opr, angle);
		}
		break;

		case LogicJudgeType.AttackRange: {
			if (this.attackCtrl_ != null) {
				AttackDefine.AttackType attackType = (AttackDefine.AttackType)param.GetTypeParamInt(0, 0);
				AttackBase attackBase = this.attackCtrl_.getAttackBase(attackType);
				if (attackBase != null) {
					// The compared distance is the target distance minus the second combo
					// pattern's chaseDist. Without a target, targetDist_ is -1 and enters the
					// subtraction as is.
					ComboPatterns.ComboPattern comboPattern = attackBase.comboPatterns.patternList[1];
					float distAndChase = this.targetDist_ - comboPattern.chaseDist;
					float dist = param.GetTypeParamFloat(1, 0.0f);
					LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(2, 0);
					result = LogicJudgeOperantHelper.compareByOperant(opr, distAndChase, dist);
				}
			}
		}
		break;

		case LogicJudgeType.WeaponRange: {
			if (this.shotCtrl_ != null) {
				// Same comparison using the shot range computed for type parameter 0.
				float shotRange = this.shotCtrl_.calcShotRange(this.unitBase_, param.GetTypeParamInt(0, 0));
				float distAndShotRange = this.targetDist_ - shotRange;
				float dist = param.GetTypeParamFloat(1, 0.0f);
				LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(2, 0);
				result = LogicJudgeOperantHelper.compareByOperant(opr, distAndShotRange, dist);
			}
		}
		break;

		case LogicJudgeType.PartLifeRate: {
			if (this.enemyBase_ != null) {
				int childIndex = param.GetTypeParamInt(0, 0);
				// A child index out of range fails the judge; a missing child counts as life 0.
				if (childIndex < this.enemyBase_.childUnits.Count) {
					UnitBase childUnit = this.enemyBase_.GetChildUnit(childIndex);
					float life = 0.0f;
					if (childUnit != null) {
						switch (param.GetTypeParamInt(3, 0)) {
						case 0:
							life = this.getHitPointForJudge(childUnit);
							break;
						case 1:
							life = childUnit.getHitPointRatio() * 100.0f;
							break;
						}
					}
					float border = param.GetTypeParamFloat(1, 0.0f);
					LogicJudgeOperant opr = (LogicJudgeOperant)param.GetTypeParamInt(2, 0);
					result = LogicJudgeOperantHelper.compareByOperant(opr, life, border);
				}
			}
		}
		break;

		case LogicJudgeType.PartLifePast: {
			if (this.enemyBase_ != null) {
				// Same edge detection as LifePast, applied to the child at parameter 0, with the
				// mode in parameter 2 and the border in parameter 1.
				if (contains && past) {
					result = past;
				}
				else {
					int childIndex = param.GetTypeParamInt(0, 0);
					if (childIndex < this.enemyBase_.childUnits.Count) {
						UnitBase childUnit = this.enemyBase_.GetChildUnit(childIndex);
						float life = 0.0f;
						if (childUnit != null) {
							switch (param.GetTypeParamInt(2, 0)) {
							case 0:
								life = this.getHitPointForJudge(childUnit);
								break;
							case 1:
								life = childUnit.getHitPointRatio() * 100.0f;
								break;
							}
						}
						int border = param.GetTypeParamInt(1, 0);
						if (this.judgeCounts_[param] > border) {
							result = (life <= border);
						}
						this.judgeCounts_[param] = life;
					}
				}
			}
		}
		break;

		case LogicJudgeType.SkillReady: {
			if (this.mainCtrl_ != null) {
				BattleUI.UISkillButton.SkillType skillType = (BattleUI.UISkillButton.SkillType)param.GetTypeParamInt(0, 0);
				// Category 0 accepts any ready skill, and a ready slot with no ActiveSkill also
				// passes. Units without a main controller fail.
				if (this.skillCtrl_.isSkillReady(skillType)) {
					UnitCtrl.Skill.ActiveSkill skill = this.skillCtrl_.getActiveSkill(skillType);
					if (skill != null) {
						int category = param.GetTypeParamInt(1, 0);
						result = (category == 0) || (category == skill.category);
					}
					else {
						result = true;
					}
				}
			}
		}
		break;

		case LogicJudgeType.SpecialEnd: {
			// Passes unless the special skill is ready or executing; units without a main
			// controller always pass.
			result = true;
			if (this.mainCtrl_ != null) {
				if (this.skillCtrl_.isSkillReady(BattleUI.UISkillButton.SkillType.Special) || this.skillCtrl_.IsExecSpSkill) {
					result = false;
				}
			}
		}
		break;

		case LogicJudgeType.IsLockOn: {
			bool isLocked = (this.lockCtrl_ != null) && (this.lockCtrl_.getLockTarget() != null);
			// Parameter 0 states whether a lock is expected.
			result = (param.GetTypeParamBool(0, false) == isLocked);
		}
		break;

		case LogicJudgeType.OnShot: {
			if (contains && past) {
				result = past;
			}
			else {
				result = this.isPassOnShot(param);
			}
		}
		break;

		case LogicJudgeType.BulletDistance: {
			result = this.isPassBulletDistance(param);
		}
		break;

		case LogicJudgeType.OnHit: {
			if (contains && past) {
				result = past;
			}
			else {
				result = this.isPassOnHit(param);
			}
		}
		break;

		case LogicJudgeType.BadStatus: {
			if (contains && past) {
				result = past;
			}
			else {
				result = this.unitBase_.BadStatusCtrl.isActiveBadStatus(param.GetTypeParamString(0));
			}
		}
		break;

		case LogicJudgeType.CrueAliveCount: {
			result = this.judgeCrueAliveCount(param);
		}
		break;

		case LogicJudgeType.IsInfighter: {
			// Passes when the special skill has the Attack category or the first or second skill
			// is AttackSupport. The break inside each check leaves the switch with result true.
			if (this.mainCtrl_ != null) {
				UnitCtrl.Skill.ActiveSkill specialSkill = this.skillCtrl_.getActiveSkill(BattleUI.UISkillButton.SkillType.Special);
				if (specialSkill != null && specialSkill.isCategory(UnitCtrl.Skill.ActiveSkill.Category.Attack)) {
					result = true;
					break;
				}
				UnitCtrl.Skill.ActiveSkill firstSkill = this.skillCtrl_.getActiveSkill(BattleUI.UISkillButton.SkillType.First);
				if (firstSkill != null && firstSkill.isCategory(UnitCtrl.Skill.ActiveSkill.Category.AttackSupport)) {
					result = true;
					break;
				}
				UnitCtrl.Skill.ActiveSkill secondSkill = this.skillCtrl_.getActiveSkill(BattleUI.UISkillButton.SkillType.Second);
				if (secondSkill != null && secondSkill.isCategory(UnitCtrl.Skill.ActiveSkill.Category.AttackSupport)) {
					result = true;
					break;
				}
			}
		}
		break;

		case LogicJudgeType.RingOut: {
			Vector3 position = this.unitBase_.transform.position;
			// With parameter 0 set, being above MovableHeight in absolute height counts as out;
			// otherwise only horizontal distance from the world origin matters. Example: radius 10
			// at (6, 0, 9) gives 117 > 100, so the unit is out.
			if (param.GetTypeParamBool(0, false) && Mathf.Abs(position.y) > UnitManager.Instance.MovableHeight) {
				result = true;
			}
			else {
				position.y = 0.0f;
				float radius = UnitManager.Instance.EnemyMovableRadius;
				result = position.sqrMagnitude > radius * radius;
			}
		}
		break;

		case LogicJudgeType.Round: {
			int round = this.unitBase_.getRound();
			int minRound = param.GetTypeParamInt(0, 0);
			int maxRound = param.GetTypeParamInt(1, 0);
			// A bound of 0 means no bound, and the range is [min, max); min 2 and max 4 pass
			// rounds 2 and 3.
			result = (minRound == 0 || minRound <= round) && (maxRound == 0 || round < maxRound);
		}
		break;

		case LogicJudgeType.StopLimit: {
			result = this.enemyBase_.IsStopedLimit;
		}
		break;
		}
		return result;
	}

	/// <summary>
	/// Carries the owning LogicCtrl into the static lambdas, which read its private fields through
	/// it.
	/// </summary>
	private struct CheckJudgeDecisionParam {
		public LogicCtrl logicCtrl;
		public LogicJudgeDecision param;
		public bool contains;
	}

	/// <summary>
	/// Per-type evaluators tried before checkJudgeDecisionV1, keyed by the enum value as int.
	/// </summary>
	private static readonly Dictionary<int, Func<CheckJudgeDecisionParam, bool>> checkJudgeDecisionFuncs_g_ = new Dictionary<int, Func<CheckJudgeDecisionParam, bool>>{
		{ (int)LogicJudgeType.Repeat2, _p => {
				if (_p.contains) {
					return false;
				}

				// Counts failed checks since the last Enter reset. With parameter 0 = 2, the first
				// two checks fail (count 0 to 1 to 2). Every later check passes without counting
				// until the section is entered again.
				int times = _p.param.GetTypeParamInt(0, 0);
				int currCount = Mathf.CeilToInt(_p.logicCtrl.judgeCounts_[_p.param]);
				if (currCount < times) {
					_p.logicCtrl.judgeCounts_[_p.param] = currCount + 1;
					return false;
				}

				return true;
			} },
				{ (int)LogicJudgeType.WaitTime3, _p => {
						// With no entry yet (section not entered), parameter 0 is used directly as
						// an absolute time on the clock.
						float baseTime;
						if (_p.logicCtrl.judgeCounts_.TryGetValue(_p.param, out baseTime) == false) {
							baseTime = _p.param.GetTypeParamFloat(0, 0.0f);
						}
						return baseTime <= _p.logicCtrl.elapsedTime_;
					} },
				{ (int)LogicJudgeType.RandomCount, _p => {

						if (_p.contains) {
							return false;
						}

						if (_p.logicCtrl.enemyBase_ !=  null && _p.logicCtrl.isBoss_ != true) {
							return true;
						}

						// The stored float holds the table's packed state. When Next returns
						// false, a new table is built from parameter 0 as seed, parameter 1 as
						// trueCount and rand_, then advanced once. Current is the result, and
						// Value is stored back.
						IntRandomFlagTable table = new IntRandomFlagTable((int)_p.logicCtrl.judgeCounts_[_p.param]);
						if (table.Next() != true) {

							int seed = _p.param.GetTypeParamInt(0, 0);
							int trueCount = _p.param.GetTypeParamInt(1, 0);

							table = IntRandomFlagTable.create(seed, trueCount, _p.logicCtrl.rand_);
							table.Next();
						}

						var result = table.Current;
						_p.logicCtrl.judgeCounts_[_p.param] = table.Value;

						return result;
					} },
						{ (int)LogicJudgeType.RepeatOrOver, _p => isPassRepeat(_p.logicCtrl, _p.param, LogicJudgeOperant.Above, _p.contains) },
						{ (int)LogicJudgeType.RepeatOrUnder, _p => isPassRepeat(_p.logicCtrl, _p.param, LogicJudgeOperant.Under, _p.contains) },
						{ (int)LogicJudgeType.LockInXZRect, _p => {
								float rectBase_x = _p.param.GetTypeParamFloat(0, 0.0f);
								float rectBase_y = _p.param.GetTypeParamFloat(1, 0.0f);
								float rectBase_z = _p.param.GetTypeParamFloat(2, 0.0f);
								float rectSide = _p.param.GetTypeParamFloat(3, 0.0f);
								bool reverse = _p.param.GetTypeParamBool(4, false);
								// Uses the lock controller's last target position; parameter 4
								// inverts the result.
								var lastPosition = _p.logicCtrl.lockCtrl_.getLastTargetPosition();
								var ret = ActionCtrlJudgeFuncs.isInLockXZRect(_p.logicCtrl.unitBase_, lastPosition, rectBase_x, rectBase_y, rectBase_z, rectSide);
								return (reverse == false) ? (ret) : (!ret);
							} },
						{ (int)LogicJudgeType.WeaponRange2, _p => {
								if (_p.logicCtrl.shotCtrl_ == null) {
									return false;
								}
								UnitActionWeaponRangeType rangeType = (UnitActionWeaponRangeType)_p.param.GetTypeParamInt(0, 0);
								float dist = _p.param.GetTypeParamFloat(1, 0.0f);
								LogicJudgeOperant type = (LogicJudgeOperant)_p.param.GetTypeParamInt(2, 0);
								// The range comes from getWeaponRange, which is 0 for every type
								// except AltSpFinish.
								float shotRangeDist = getWeaponRange(_p.logicCtrl, rangeType);
								float distAndShotRange = _p.logicCtrl.targetDist_ - shotRangeDist;
								return LogicJudgeOperantHelper.compareByOperant(type, distAndShotRange, dist);
							} },
						{ (int)LogicJudgeType.RingOut2, _p => {
								UnitActionAxisXYType axisType = (UnitActionAxisXYType)_p.param.GetTypeParamInt(0, 0);
								Vector2 baseXZ = new Vector2(_p.param.GetTypeParamFloat(1, 0.0f), _p.param.GetTypeParamFloat(2, 0.0f));
								var ret = ActionCtrlJudgeFuncs.isRingOut(_p.logicCtrl.unitBase_, axisType, baseXZ);
								return ret;
							} },
						{ (int)LogicJudgeType.AnyFlag, _p => {
								UnitActionAnyFlagType flagType = (UnitActionAnyFlagType)_p.param.GetTypeParamInt(0, 0);
								Func<CheckJudgeDecisionParam, bool> func;
								// Unknown flag types fail.
								if (checkAnyFlagFuncs_g_.TryGetValue((int)flagType, out func) == false) {
									return false;
								}
								return func(_p);
							} },
						{ (int)LogicJudgeType.SupportRestTime, _p => {
								float restTime = _p.param.GetTypeParamFloat(0, 0.0f);
								LogicJudgeOperant type = (LogicJudgeOperant)_p.param.GetTypeParamInt(1, 0);
								float actualRestTime = 0.0f;
								// No support controller, or a negative rest time, counts as
								// float.MaxValue in the comparison.
								UnitSupportCtrl supCtrl = findSupportCtrl(_p.logicCtrl.unitBase_);
								if (supCtrl == null) {
									actualRestTime = float.MaxValue;
								}
								else {
									var supInf = supCtrl.getSupportInfo();
									actualRestTime = supInf.activeRestTime;
									if (actualRestTime < 0) {
										actualRestTime = float.MaxValue;
									}
								}
								return LogicJudgeOperantHelper.compareByOperant(type, actualRestTime, restTime);
							} },
						{ (int)LogicJudgeType.SpAltShotRestTime, _p => {
								float restTime = _p.param.GetTypeParamFloat(0, 0.0f);
								LogicJudgeOperant type = (LogicJudgeOperant)_p.param.GetTypeParamInt(1, 0);
								float actualRestTime = 0.0f;
								// While no alt special shot is executing, the rest time is 0.
								// Otherwise it is the special skill's effect rest time, with
								// negatives treated as float.MaxValue.
								if (_p.logicCtrl.shotCtrl_.IsExecSpAltShot == false) {
									actualRestTime = 0.0f;
								}
								else {
									UnitCtrl.Skill.ActiveSkill skill;
									skill = _p.logicCtrl.skillCtrl_.getActiveSkill(BattleUI.UISkillButton.SkillType.Special);
									actualRestTime = skill.EffectRestTime;
									if (actualRestTime < 0) {
										actualRestTime = float.MaxValue;
									}
								}
								return LogicJudgeOperantHelper.compareByOperant(type, actualRestTime, restTime);
							} },
						{ (int)LogicJudgeType.SpecialRestTime, _p => {
								float restTime = _p.param.GetTypeParamFloat(0, 0.0f);
								LogicJudgeOperant type = (LogicJudgeOperant)_p.param.GetTypeParamInt(1, 0);
								float actualRestTime = 0.0f;
								UnitCtrl.Skill.ActiveSkill skill;
								// Without a special skill, the rest time stays 0.
								skill = _p.logicCtrl.skillCtrl_.getActiveSkill(BattleUI.UISkillButton.SkillType.Special);
								if (skill != null) {
									actualRestTime = skill.EffectRestTime;
									if (actualRestTime < 0) {
										actualRestTime = float.MaxValue;
									}
								}
								return LogicJudgeOperantHelper.compareByOperant(type, actualRestTime, restTime);
							} },
						{ (int)LogicJudgeType.TargetType, _p => {
								LogicJudgeTargetType targetType = (LogicJudgeTargetType)_p.param.GetTypeParamInt(0, 0);
								UnitBase myUnitBase = _p.logicCtrl.unitBase_;
								UnitBase selectedUnitBase = myUnitBase.LockCtrl.getLockTarget()?.getUnitBase();
								// With no lock target only None passes; with a target, None and
								// unlisted values fail.
								if (null == selectedUnitBase) {
									if (LogicJudgeTargetType.None == targetType) { // ターゲット対象の設定がされていなければ、trueを返す。
										return true;
									}
									else { // それ以外はfalseを返す。
										return false;
									}
								}
								switch (targetType) {
								case LogicJudgeTargetType.PlayerUnit: {
										if (false == selectedUnitBase.isPlayerUnit()) {
											return false;
										}
										return true;
									}
								case LogicJudgeTargetType.LocalPlayer: {
										if (false == selectedUnitBase.isCurrentPlayer()) {
											return false;
										}
										return true;
									}
								case LogicJudgeTargetType.Enemy: {
										// Enemy means the target has an EnemyBase and is not a
										// defense unit.
										if (null == selectedUnitBase.EnemyBase ||
										selectedUnitBase.isDefenseUnit()) {
											return false;
										}
										return true;
									}
								case LogicJudgeTargetType.Defense: {
										if (false == selectedUnitBase.isDefenseUnit()) {
											return false;
										}
										return true;
									}
								}
								return false;
							} },
						{ (int)LogicJudgeType.DemoState, _p => {
								var demoType = (LogicJudgeDemo)_p.param.GetTypeParamInt(0, 0);
								return ActionCtrlJudgeFuncs.isDemoState(_p.logicCtrl.unitBase_, demoType);
							} }
};

	/// <summary>
	/// Flag checks for the AnyFlag judge. With no support controller, the lifted int? comparisons
	/// are false, so all three supporter flags fail.
	/// </summary>
	private static readonly Dictionary<int, Func<CheckJudgeDecisionParam, bool>> checkAnyFlagFuncs_g_ = new Dictionary<int, Func<CheckJudgeDecisionParam, bool>>{
		{ (int)UnitActionAnyFlagType.VcolonyStage, _p => WaveManager.Instance.hasVMedium() },
		{ (int)UnitActionAnyFlagType.SupporterAppearCountIsFirst, _p => findSupportCtrl(_p.logicCtrl.unitBase_)?.ActivateCount == 1 },
		{ (int)UnitActionAnyFlagType.SupporterAppearCountIsOddNumber, _p => (findSupportCtrl(_p.logicCtrl.unitBase_)?.ActivateCount & 1) == 1 },
		{ (int)UnitActionAnyFlagType.SupporterAppearCountIsEvenNumber, _p => (findSupportCtrl(_p.logicCtrl.unitBase_)?.ActivateCount & 1) == 0 }
	};

	/// <summary>
	/// Matches a bullet against the tuple of owning controller, conscious kind and attribute flag.
	/// Self and Anybody add no owner filter here. Target requires the bullet's owner to be the
	/// locked target's unit, and passes that step when nothing is locked. Every kind must then pass
	/// isMatchAttr1st.
	/// </summary>
	private static readonly Func<BulletBase, UniRx.Tuple<LogicCtrl, LogicJudgeConscious, Common.Attribute.FirstFlag>, bool> bulletMatcher_g = (_item, _prm) => {
		var logicCtrl = _prm.Item1;
		var conscious = _prm.Item2;
		switch (conscious) {
		case LogicJudgeConscious.Self: { // 自分対象
		}
		break;
		case LogicJudgeConscious.Anybody: { // なんでもいい
		}
		break;
		case LogicJudgeConscious.Target: { // ターゲット対象
			TargetBase targetBase = logicCtrl.lockCtrl_.getLockTarget();
			if (targetBase != null) {
				if (isMatchOwner(_item, targetBase.getUnitBase()) != true) {
					return false;
				}
			}
		}
		break;
		}
		if (isMatchAttr1st(_item, _prm.Item3) != true) {
			return false;
		}
		return true;
	};

	/// <summary>
	/// Returns null as soon as the unit, its main controller or its support controller is missing.
	/// </summary>
	private static UnitSupportCtrl findSupportCtrl(UnitBase unitBase) {
		if (unitBase == null) {
			return null;
		}
		var mainCtrl = unitBase.MainCtrl;
		if (mainCtrl == null) {
			return null;
		}
		var supCtrl = mainCtrl.getSupportCtrl();
		if (supCtrl == null) {
			return null;
		}
		return supCtrl;
	}

	private static float getWeaponRange(LogicCtrl logicCtrl, UnitActionWeaponRangeType type) {
		switch (type) {
		case UnitActionWeaponRangeType.AltSpFinish: {
				return logicCtrl.shotCtrl_.calcFinishSpRange(logicCtrl.unitBase_);
			}
		}
		return 0.0f;
	}

	/// <summary>
	/// contains makes it fail without counting. Otherwise it compares the count with parameter 0,
	/// then counts up, capped at parameter 0 + 1; with 3 the stored value runs 0, 1, 2, 3, 4 and
	/// stays at 4. tryGetNextJudgeCount has no rule for these types, so only ResetAllDecision
	/// lowers the count.
	/// </summary>
	private static bool isPassRepeat(LogicCtrl logicCtrl, LogicJudgeDecision param, LogicJudgeOperant type, bool contains) {
		if (contains) {
			return false;
		}
		int times = param.GetTypeParamInt(0, 0);
		int beginCount = times + 1; // 加算前の値。
		int currCount = Mathf.CeilToInt(logicCtrl.judgeCounts_[param]);
		bool result = LogicJudgeOperantHelper.compareByOperant(type, currCount, times);
		logicCtrl.judgeCounts_[param] = Mathf.Min(currCount + 1, beginCount);
		return result;
	}

	/// <summary>
	/// The comparison uses the value before this frame's DeltaTime is added. Time accrues only on
	/// frames where the decision is evaluated, so a judge that is not checked pauses its clock.
	/// </summary>
	private bool isPassWaitTime(LogicJudgeDecision param) {
		float baseTime = param.GetTypeParamFloat(0, 0.0f);
		bool result = baseTime <= this.judgeCounts_[param];
		this.judgeCounts_[param] += Common.AppTime.DeltaTime;
		return result;
	}

	// 攻撃適正弾消費後、指定時間経過した後の判定量。
	private bool isPassOnShot(LogicJudgeDecision param) {
		LogicJudgeConscious conscious = (LogicJudgeConscious)param.GetTypeParamInt(0, 0);
		float distance = param.GetTypeParamFloat(1, 0.0f);
		float second = param.GetTypeParamFloat(2, 0.0f);
		return ActionCtrlJudgeFuncs.isMatchOnShot(this.unitBase_, conscious, distance, second);
	}

	// 飛翔弾への判定。
	private bool isPassBulletDistance(LogicJudgeDecision param) {
		float bulletRadius = param.GetTypeParamFloat(0, 0.0f);
		int type = param.GetTypeParamInt(1, 0);
		Common.Attribute.FirstFlag attr1stFlag = (Common.Attribute.FirstFlag)param.GetTypeParamInt(2, 0);
		// The radar is fetched from the manager per unit and radius; an empty radar fails before
		// any matching.
		var bulletRadar = BulletRadarManager.Instance.getOrAlloc(this.unitBase_, bulletRadius);
		if (bulletRadar.InsideBullets.Count <= 0) {
			return false;
		}
		int index = bulletRadar.InsideBullets.findIndex(UniRx.Tuple.Create(this, (LogicJudgeConscious)type, attr1stFlag), bulletMatcher_g);
		return (index != -1);
	}

	// 被弾適正弾消費時の判定量。
	private bool isPassOnHit(LogicJudgeDecision param) {
		int conscious = param.GetTypeParamInt(0, 0);
		Common.Attribute.FirstFlag attr1stFlag = (Common.Attribute.FirstFlag)param.GetTypeParamInt(1, 0);
		// HitBullets is cleared at the end of every Update, so this sees the hits recorded since
		// the previous frame's evaluation.
		var index = this.unitBase_.HitBullets.findIndex(UniRx.Tuple.Create(this, (LogicJudgeConscious)conscious, attr1stFlag), bulletMatcher_g);
		return (index != -1);
	}

	private static bool isMatchOwner(BulletBase bullet, UnitBase ownerUnit) {
		if (bullet == null) {
			return false;
		}
		// Unity's equality treats a destroyed object as null, so bullets whose GameObject was
		// destroyed fail.
		if (bullet.gameObject == null) {
			return false;
		}
		if (bullet.getOwnerUnit() != ownerUnit) { // 所持本体が異なる。
			return false;
		}
		return true;
	}

	private static bool isMatchAttr1st(BulletBase bullet, Common.Attribute.FirstFlag attr1stFlag) {
		if (attr1stFlag == Common.Attribute.FirstFlag.None) { // 属性指定なし、は全部通す。
			return true;
		}
		if (bullet == null) {
			return false;
		}
		Common.Attribute.First bulletAttr1st = (Common.Attribute.First)bullet.Attribute1st;
		// The bullet's first attribute must be among the requested flags.
		if (Common.Attribute.FirstFlagHelper.contains(attr1stFlag, bulletAttr1st) != true) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 存命雑魚数での判定。
	/// </summary>
	/// <returns></returns>
	private bool judgeCrueAliveCount(LogicJudgeDecision param) {

		// child ids を 存命の確認が需要の高い雑魚のキーワードとして利用する。
		var childIds = this.enemyBase_.enemyParams.childIds;

		int childIdIndex = param.GetTypeParamInt(0, 0);
		if (childIds.Count <= childIdIndex) {
			return false;
		}

		int aliveCount = param.GetTypeParamInt(1, 0);
		LogicJudgeOperant oprType = (LogicJudgeOperant)param.GetTypeParamInt(2, 0);
		if (oprType == LogicJudgeOperant.LessThan) {
			aliveCount -= 1;
			oprType = LogicJudgeOperant.Under;
		}

		bool isOprAbove = (oprType == LogicJudgeOperant.Above);

		UnitBase[] units = new UnitBase[enemyBase_.CrueUnits.Count + enemyBase_.childUnits.Count];
		int frontUnits = enemyBase_.CrueUnits.Count;
		for (int i = 0; i < frontUnits; ++i) {
			units[i] = enemyBase_.CrueUnits[i];
		}
		for (int i = 0; i < enemyBase_.childUnits.Count; ++i) {
			units[i + frontUnits] = enemyBase_.GetChildUnit(i);
		}

		// 参照不可能。
		if (units.Length < aliveCount) {
			// If fewer units exist than the count, Above fails and every other operator passes.
			return (isOprAbove != true);
		}

		// 参照成功の不等号なし。
		if ((isOprAbove != true) && (units.Length == aliveCount)) {
			// Example: with 4 units and a count of 4, Under passes without inspecting any unit.
			return true;
		}

		string childId = childIds[childIdIndex];

		int hikKouzokuCount = 0;

		for (int i = 0; i < units.Length; ++i) {
			UnitBase unitBase = units[i];
			if (unitBase == null || !unitBase.isAlive) {
				continue;
			}

			EnemyBase unitEnemy = unitBase.GetComponent<EnemyBase>();
			if (unitEnemy == null) {
				continue;
			}

			string enemyId = unitEnemy.enemyParams.enemyId;

			if (enemyId != childId) {
				continue;
			}

			++hikKouzokuCount;
			// Above passes as soon as the matches reach the count, and any operator returns
			// isOprAbove once the matches exceed it. Example: Under 2 with 3 matches fails at the
			// third match; with 1 match the loop ends and the judge passes.
			if (isOprAbove == true) {
				if (aliveCount == hikKouzokuCount) {
					return true;
				}
			}
			if (aliveCount < hikKouzokuCount) {
				return isOprAbove;
			}
		}

		// 参照できてるかつ不等号付きの判定はなぜかここまで到達する。
		return (isOprAbove != true);
	}

	//------------------------------------------

	/// <summary>
	/// 実行中のセクションID。
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private int findRunSectionIdByIndex(int index) {

		// An out-of-range index yields -1 when getOrElse returns its null default.
		SectionCtrl ctrl = this.runSectionCtrls_.getOrElse(index, null);
		if (ctrl == null) {
			return -1;
		}
		return ctrl.id;
	}

	/// <summary>
	/// 実行中セクションの管理情報。
	/// </summary>
	public sealed class SectionCtrl {
		public int id;
		public LogicSection data;
		/// <summary>
		/// Set when the branch judge passed or a jump entered the section. A passed section that
		/// has a successor is skipped by UpdateSectionDecision.
		/// </summary>
		public bool pass;
		/// <summary>
		/// Clock value at entry; jump groups with a start time are timed against the tail's start.
		/// </summary>
		public float startTime;
		/// <summary>
		/// Jump grouping built by findNextSectionId while this entry is the tail. It is null until
		/// then and is discarded with the entry.
		/// </summary>
		public List<SectionMultiJudgeCtrl> multiJudgeCtrlList;

		/// <summary>
		/// 複数ジャンプ判定の管理情報。
		/// </summary>
		public sealed class SectionMultiJudgeCtrl {
			/// <summary>
			/// Creation order, used as a tie-breaker when sorting.
			/// </summary>
			public int index;
			/// <summary>
			/// Judge id 0 means the group needs no judge.
			/// </summary>
			public int judgeId;
			/// <summary>
			/// Set once the group has been drawn, whatever the draw's outcome.
			/// </summary>
			public bool hasChecked;
			/// <summary>
			/// -1 means the group is drawn only when the jumping section is itself the tail. Other
			/// values are seconds after the tail's entry.
			/// </summary>
			public float judgeStartTime;
			public List<LogicMultiJumpItemWork> jumpList;
		}
	}
}
