/*
 * Drives one battle skill button through a state machine that mirrors an ActiveSkill. Its states
 * are ready, effect running, finish move ready, cooling down, out of uses and locked. Awake binds
 * the press handler and builds the states, and set binds a skill and picks the first state. Each
 * Update retries any buffered press and then updates the current state, whose handler re-reads the
 * skill and moves on when needed. A press goes through executeAction, which needs both isEnable_
 * (set from outside) and isEnableInner_ (set by the states) to be true.
 */
using System;
using UnityEngine;
using UI;
using UnityEngine.Events;
using UnitCtrl.Skill;

namespace BattleUI
{
	public class UISkillButton : MonoBehaviourEx {

		const float ON_ATTR_ALPHA = 1.0f;
		const float OFF_ATTR_ALPHA = 0.5f;
		/// <summary>
		/// Number of frames a press stays buffered when pre-input is on. Update retries the action
		/// once per frame until it succeeds or the count runs out.
		/// </summary>
		const int PRECEDE_INPUT_FRAME_INTERVAL = 10;

		/// <summary>
		/// The state handlers compare their signal argument against these values, and every handler
		/// returns 0.
		/// </summary>
		const int SIGNAL_ENTER = -3;
		const int SIGNAL_UPDATE = -2;
		const int SIGNAL_EXIT = -1;

		/// <summary>
		/// setAttr resets both attributes to this value before reading the skill table.
		/// ATTR_DEFAULT_DISPLAY is shown when the second attribute is not a valid second attribute.
		/// </summary>
		const byte ATTR_NONE = 0xFF;
		const byte ATTR_DEFAULT_DISPLAY = 4;

		[Serializable]
		class NodeSet {

			[SerializeField]
			GameObject obj_;
			[SerializeField]
			BarAnimBase bar1_;
			[SerializeField]
			BarAnimBase bar2_;

			public bool active {
				set {
					if (obj_ == null) {
						return;
					}
					obj_.SetActive( value );
				}
			}

			public void setBar(float rate1, float rate2 = 0.0f) {
				if (bar1_ != null) {
					bar1_.setRatio(rate1);
				}
				if (bar2_ != null) {
					bar2_.setRatio(rate2);
				}
			}

			public void reset() {
				active = false;
			}
		}


		/// <summary>
		/// Empty subclass that serves only as the button's state machine instance.
		/// </summary>
		private class State : StateMachineBase.FSMBase {
			
		}


		//----- params -----

		[SerializeField]
		NodeSet onNode_;
		[SerializeField]
		NodeSet offNode_;
		[SerializeField]
		NodeSet lockNode_;
		[SerializeField]
		NodeSet effectNode_;
		[SerializeField]
		NodeSet finishMoveNode_;
		[SerializeField]
		NodeSet coolNode_;
		[SerializeField]
		UIButtonEx button_;
		[SerializeField]
		UITextEx onText_;
		[SerializeField]
		UIRawImageEx icon_;
		[SerializeField]
		UIImageEx iconBase_;
		[SerializeField]
		SimpleAnim iconAnim_;
		[SerializeField, Range(0, 1)]
		float offIconAlpha_ = 0.3f;
		[SerializeField]
		string inactiveTappedSe_ = "system_dialog_push_cancel";

		// 種類
		public enum SkillType {
			Special = 0,
			First = 1,
			Second = 2,
		}

		[SerializeField]
		UISkillButton.SkillType skillType_;

		// 属性
		[SerializeField]
		UIAttributeRoot attr_;

		[SerializeField]
		UIResistIconCtrl resistIconCtrl_;

		[SerializeField]
		SkillWindow skillWindow_;

		[SerializeField]
		GameObject disableXMark_;

		[SerializeField]
		CanvasGroup cg_;

		[SerializeField]
		GameObject[] playOnAwakeList_;

		//----- field -----
		byte attr1st_ = 0xFF;
		/// <summary>
		/// Both values are filled by setAttr, but only attr2nd_ ever reaches the display.
		/// </summary>
		byte attr2nd_ = 0xFF;

		ActiveSkill activeSkill_ = null;
		bool isEnable_ = true;
		bool isEnableInner_ = true;
		State state_ = new State();

		bool forceLock_ = false;

		/// <summary>
		/// Copied from the options in setup. While true, a press is buffered instead of acted on at
		/// once.
		/// </summary>
		bool isPrecedeInputGearSkill_ = false;
		int precedeInputBufferFrame_ = 0;

		//状態.
		StateMachineBase.FSMBase.State state_on_;
		StateMachineBase.FSMBase.State state_lock_;
		StateMachineBase.FSMBase.State state_cool_;
		StateMachineBase.FSMBase.State state_finishReady_;
		StateMachineBase.FSMBase.State state_zero_;
		StateMachineBase.FSMBase.State state_effect_;


		//----- property -----
		public ActiveSkill ActiveSkill {
			get {
				return activeSkill_;
			}
		}

		/// <summary>
		/// スキルの残り使用可能回数. 無制限の場合は-1.
		/// </summary>
		int Count {
			get {
				// Also returns -1 while no skill is bound, which getActiavteCount shows as "-".
				if (activeSkill_ == null || activeSkill_.ActivateLimit < 0) {
					return -1;
				}
				return activeSkill_.ReminingActivateCount;
			}
		}

		//----- method -----
		/// <summary>
		/// セットアップ.
		/// </summary>
		public void setup() {
			onNode_.active = true;
			offNode_.active = true;
			BattleUICtrl.Instance.ButtonCtrl.addActionButton(button_);
			Config.OptionParameters opt = Config.OptionParameters.Instance;
			// The option is read once here, so a later change only takes effect when setup runs
			// again.
			isPrecedeInputGearSkill_ = opt.IsPrecedeInputGearSkill.Value;

			if (activeSkill_ != null) {
				activeSkill_.reset();
			}

			onNode_.active = true;
			offNode_.reset();
			lockNode_.reset();

			if(resistIconCtrl_ != null) {
				resistIconCtrl_.clear();
			}

			precedeInputBufferFrame_ = 0;
		}


		public void set(ActiveSkill skill) {
			// スキルが無い場合は無効にする
			if (skill == null) {
				setInnerEnable(false);
				lockButton(true);
				return;
			}

			SkillactiveTableAccessor skillTable = Singleton<SkillactiveTableAccessor>.Instance;

			// スキルの発動状態か.
			bool isExecState = skill.IsExecuteState;

			// スキル情報セット
			activeSkill_ = skill;
			// スキル回数
			onText_.text = getActiavteCount(isExecState);
			// スキルボタンアイコン
			string iconKey = skillTable.getButtonIcon(activeSkill_.SheetId);
			Texture tex = BattleUICtrl.Instance.Textures.get(iconKey);
			icon_.texture = tex;
			// 属性情報
			setAttr(skill.SheetId);
			if (attr_ != null) {
				// The second attribute is shown only when Common.Attribute.isSecondAttribute
				// accepts it. Otherwise the default value is shown.
				if (Common.Attribute.isSecondAttribute(attr2nd_)) {
					attr_.setAttr(attr2nd_);
				}
				else {
					attr_.setAttr(ATTR_DEFAULT_DISPLAY);
				}
			}

			// ロック解除
			lockButton(false);
			// 押せるボタンにする
			enableButton(true, false);

			// Under a forced lock, the lock state entered by lockButton stays. Otherwise, zero
			// uses outside execution go to the zero state, which disables the button again.
			if (forceLock_) {
				return;
			}
			// 0回でクールタイム中ならば
			if (Count == 0 && !isExecState) {
				// 使用不可
				state_.transition(state_zero_);
			}
			else {
				// 状態に各々の表示をする
				setState();
			}
		}

		public void setResistIcons(UnitBase player, UnitBase target) {
			if (resistIconCtrl_ == null) {
				return;
			}
			if (player == null || target == null) {
				resistIconCtrl_.clear();
				return;
			}

			UnitBattleParam playerParam = player.getBattleParam();
			UnitBattleParam targetParam = target.getBattleParam();

			// Only First maps to the FirstSkill part, so Second and Special both use SecondSkill,
			// with Special passing true. The result goes to resist icon 0.
			float val = playerParam.calcAttackAvailability(
				player,
				(skillType_ == SkillType.First) ? UnitBattleParam.WeaponAttackParamSet.Part.FirstSkill : UnitBattleParam.WeaponAttackParamSet.Part.SecondSkill,
				(skillType_ == SkillType.Special) ? true : false,
				targetParam.attrResistList );

			resistIconCtrl_.set(0, val);
		}

		public bool enableSkillWindow() {
			if (activeSkill_ == null) {
				return false;
			}
			return (skillWindow_.IsPlayed == false);
		}

		public void playSkillWindow(float time = -1f) {
			if (skillWindow_ == null) {
				return;
			}
			if (activeSkill_ == null) {
				return;
			}

			// The window plays only if setSkill accepts the owner unit, sheet id and skill type.
			if (skillWindow_.setSkill(activeSkill_.getOwnerUnit(), activeSkill_.SheetId, skillType_)) {
				skillWindow_.play(time);
			}
		}

		public void stopSkillWindow() {
			if(skillWindow_ == null) {
				return;
			}
			skillWindow_.stop();
		}

		public void forceLock(bool forceLock) {
			// Clearing the lock lets lockButton rebuild the state from the skill through setState.
			forceLock_ = forceLock;
			lockButton(forceLock);
		}


		/// <summary>
		/// ボタンを有効にするか.
		/// </summary>
		/// <param name="enable">有効にするかどうかのフラグ</param>
		public void enableButton(bool enable, bool withXMark = false) {
			// Changing isEnable_ by itself changes no visuals. The X mark shows only when the
			// button is disabled and withXMark is true.
			isEnable_ = enable;

			if (disableXMark_ != null) {
				disableXMark_.SetActive(withXMark && (!enable));
			}
		}

		/// <summary>
		/// ゲーム再開時のリセット.
		/// </summary>
		public void restart() {
			resetSkillWindow();
		}

		public void onRemove() {
			if(resistIconCtrl_ != null) {
				resistIconCtrl_.clear();
			}
			state_.exit();
			if (activeSkill_ != null) {
				activeSkill_.reset();
			}
			activeSkill_ = null;
		}

		public bool IsEnable {
			get {
				return isEnable_;
			}
		}

		public static SkillType intToSkillType(int typeId) {
			// Plain cast with no range check. An id outside 0 to 2 gives an unnamed value, which
			// calcType maps to None.
			return (SkillType)typeId;
		}

		/// <summary>
		/// ボタンのロック状態を設定.
		/// </summary>
		void lockButton(bool isLock) {
			// forceLock_ overrides any unlock request.
			if (isLock || forceLock_) {
				state_.transition(state_lock_);
			}
			else {
				setState();
			}
		}

		/// <summary>
		/// Returns whether the press was used. A false result makes onPushButton play the reject
		/// sound, or keeps a buffered press counting down.
		/// </summary>
		bool executeAction() {
			if (isEnable_ == false) {
				return false;
			}
			if (isEnableInner_ == false) {
				return false;
			}
			if (activeSkill_ == null || activeSkill_.getOwnerUnit().isAlive == false) {
				return false;
			}
			// While the skill is executing, a press fires the finish move if there is one, instead
			// of executing again.
			if (activeSkill_.getState() == ActiveSkill.State.Execute) {
				if (activeSkill_.onFinishMove == null) {
					return false;
				}
				else {
					activeSkill_.onFinishMove();
				}
				return true;
			}
			if (!activeSkill_.execute()) {
				return false;
			}
			// The seed stays 0 when the owner has no ActionCtrl. The skill and the synchronized
			// command are given the same seed.
			uint randSeed = 0;
			var actionCtrl = activeSkill_.getOwnerUnit()?.ActionCtrl;
			if (null != actionCtrl) {
				randSeed = activeSkill_.createRandomSeed();
				activeSkill_.setExecRuntimeRandomSeed(randSeed);
			}
			SynchronizedObject2 syncObj2 = activeSkill_.getOwnerUnit().GetComponent<SynchronizedObject2>();
			if (null != syncObj2) {
				syncObj2.requestActionCommand(UnitActionCommand.Command.Skill, (int)skillType_, Vector3.zero, randSeed);
			}
			// A non-zero effect time leads to the effect state, otherwise straight to cooldown.
			state_.transition(activeSkill_.EffectTime != 0.0f ? state_effect_ : state_cool_);
			return true;
		}

		void setInnerEnable(bool isEnable) {
			isEnableInner_ = isEnable;
		}

		void setAttrAlpha(float alpha) {
			if (attr_ == null) {
				return;
			}
			attr_.setAlpha(alpha);
		}
		/// <summary>
		/// Maps the skill's state onto a UI state, and any other skill state leaves the UI state as
		/// it is. Each update handler calls this, so the UI follows skill changes made elsewhere.
		/// </summary>
		void setState() {
			if (activeSkill_ == null) {
				return;
			}
			switch (activeSkill_.getState()) {
				case ActiveSkill.State.Wait:
					transition(state_on_);
					break;
				case ActiveSkill.State.Execute:
					if (activeSkill_.onFinishMove == null) {
						transition(state_effect_);
					}
					else {
						transition(state_finishReady_);
					}
					break;
				case ActiveSkill.State.Cool:
					transition(state_cool_);
					break;
				case ActiveSkill.State.Disable:
					transition(state_zero_);
					break;
			}
		}

		/// <summary>
		/// 状態遷移. UI同じ処理を防ぐ
		/// </summary>
		void transition(StateMachineBase.FSMBase.State state) {
			// Skips re-entering the current state so enter actions such as sounds and animations
			// don't repeat every frame. Direct state_.transition calls have no such guard.
			if (state_.equals(state)) {
				return;
			}
			state_.transition(state);
		}

		/// <summary>
		/// SkillTypeからButtonTypeへの変換処理.
		/// </summary>
		/// <returns>BattleButtonSetupUtilityで使用できるenum.</returns>
		BattleInput.ButtonType calcType(){
			var buttonType = BattleInput.ButtonType.None;

			switch (skillType_) {
				case SkillType.First:
					buttonType = BattleInput.ButtonType.SkillTop;
				break;
				case SkillType.Second:
					buttonType = BattleInput.ButtonType.SkillButtom;
					break;
				case SkillType.Special:
					buttonType = BattleInput.ButtonType.SkillSp;
					break;
			}

			return buttonType;
		}

		//----- MonoBehaviour method -----
		void Awake() {
			
			// スキルボタン
			BattleButtonSetupUtility.setupButton(button_, onPushButton, calcType());

			// Each state wraps one state__ handler. set and lockButton transition into these
			// states, so Awake must run before them.
			state_on_ = new StateMachineBase.FSMBase.State(this.state__on);
			state_lock_ = new StateMachineBase.FSMBase.State(this.state__lock);
			state_cool_ = new StateMachineBase.FSMBase.State(this.state__cool);
			state_finishReady_ = new StateMachineBase.FSMBase.State(this.state__finishReady);
			state_zero_ = new StateMachineBase.FSMBase.State(this.state__zero);
			state_effect_ = new StateMachineBase.FSMBase.State(this.state__effect);
		}

		void Update() {
			if (isPrecedeInputGearSkill_) {
				// A success clears the buffer. Each failure counts down, so one press gets at most
				// 10 attempts.
				if (0 < precedeInputBufferFrame_) {
					if (executeAction()) {
						precedeInputBufferFrame_ = 0;
					}
					else {
						precedeInputBufferFrame_ = Mathf.Max(precedeInputBufferFrame_ - 1, 0);
					}
				}
			}
			state_.update();
		}

		void onPushButton() {
			// With pre-input on, a press only arms the buffer and never plays the reject sound.
			if (isPrecedeInputGearSkill_) {
				precedeInputBufferFrame_ = PRECEDE_INPUT_FRAME_INTERVAL;
				return;
			}
			if (!executeAction()) {
				Sound.Player.playSE(inactiveTappedSe_);
			}
		}

		void setIconAlpha(float alpha) {
			// Alpha goes to icon_ and then iconBase_. A missing icon_ skips both.
			if (icon_ == null) {
				return;
			}
			{
				Color col = icon_.color;
				col.a = alpha;
				icon_.color = col;
			}
			if (iconBase_ == null) {
				return;
			}
			{
				Color col = iconBase_.color;
				col.a = alpha;
				iconBase_.color = col;
			}
		}

		public void setVisible(bool visible)
		{
			// Hides the button by alpha and by blocking raycasts, without deactivating this
			// object, so Update and the state machine keep running.
			if (null != cg_)
			{
				cg_.alpha = visible ? 1.0f : 0.0f;
				cg_.interactable = visible;
				cg_.blocksRaycasts = visible;
			}

			if (null != playOnAwakeList_)
			{
				foreach (var go in playOnAwakeList_)
				{
					go.SetActive(visible);
				}
			}
		}

		//----- function -----
		void resetSkillWindow() {
			if (skillWindow_ == null) {
				return;
			}
			skillWindow_.reset();
		}


		//----- state -----
		/// <summary>
		/// 状態：使用可能.
		/// </summary>
		/// <param name="signal">シグナル.</param>
		/// <returns>遷移先のstate</returns>
		int state__on(int signal) {
			// state__global has already hidden every node set on enter, so this state shows only
			// its own.
			state__global(signal);
			switch (signal) {
				case SIGNAL_ENTER: {
					setInnerEnable(true);
					setAttrAlpha(ON_ATTR_ALPHA);
					onNode_.active = true;
					iconAnim_.play();
					setIconAlpha(1.0f);
					// The Special button uses a different ready sound. Sounds play only while a
					// battle is running.
					var sound = "se_spskill_gauge_max_01";
					if (skillType_ != SkillType.Special) {
						sound = "se_cooltime_end_01";
					}
					if( Battle.Instance?.IsinBattle == true )
						Sound.Player.playSE( sound );
				}
				break;
				case SIGNAL_UPDATE: {
					float chargeRatio = activeSkill_.ChargeNormalizedRatio;
					// The second bar shows the charge above full. For example, a ratio of 1.4 sets
					// the bars to 1.0 and 0.4.
					coolNode_.setBar(Mathf.Min(chargeRatio, 1.0f), Mathf.Max(0.0f, chargeRatio - 1.0f));
					setState();
				}
				break;
			}
			return 0;
		}

		/// <summary>
		/// Inner input stays disabled while the effect bar drains. When it reaches 0, the next
		/// state is zero or cooldown, depending on the remaining count.
		/// </summary>
		int state__effect(int signal) {
			state__global(signal);
			switch (signal) {
				case SIGNAL_ENTER: {
						setInnerEnable(false);
						setAttrAlpha(OFF_ATTR_ALPHA);
						offNode_.active = true;
						effectNode_.active = true;
						setIconAlpha(offIconAlpha_);
					}
					break;
				case SIGNAL_UPDATE: {
						var effectRate = activeSkill_.EffectTimeNormalizedRatio;
						effectNode_.setBar(effectRate, 0.0f);
						if (effectRate <= 0.0f) {
							if (Count == 0)
							{
								state_.transition(state_zero_);
							}
							else
							{
								state_.transition(state_cool_);
							}
						}
						else {
							setState();
						}
					}
					break;
					case SIGNAL_EXIT: {
						effectNode_.setBar(0.0f, 0.0f);
					}
					break;
			}
			return 0;
		}

		/// <summary>
		/// Works like the effect state, but input stays enabled so a press can fire the finish
		/// move. The icon stays dimmed.
		/// </summary>
		int state__finishReady(int signal) {
			state__global(signal);
			switch (signal) {
				case SIGNAL_ENTER: {
						setInnerEnable(true);
						setAttrAlpha(ON_ATTR_ALPHA);
						finishMoveNode_.active = true;
						effectNode_.active = true;
						iconAnim_.play();
						setIconAlpha(offIconAlpha_);
						var sound = "se_spskill_gauge_max_01";
						if (skillType_ != SkillType.Special) {
							sound = "se_cooltime_end_01";
						}
						if (Battle.Instance?.IsinBattle == true)
						{
							Sound.Player.playSE( sound );
						}
					}
					break;
				case SIGNAL_UPDATE: {
						var effectRate = activeSkill_.EffectTimeNormalizedRatio;
						effectNode_.setBar(effectRate, 0.0f);
						if (effectRate <= 0.0f) {
							if (Count == 0)
							{
								state_.transition(state_zero_);
							}
							else
							{
								state_.transition(state_cool_);
							}
						}
						else {
							setState();
						}
					}
					break;
					case SIGNAL_EXIT: {
						effectNode_.setBar(0.0f, 0.0f);
					}
					break;
			}
			return 0;
		}

		int state__cool(int signal) {
			state__global(signal);
			switch (signal) {
				case SIGNAL_ENTER: {
						setAttrAlpha(OFF_ATTR_ALPHA);
						setInnerEnable(false);
						offNode_.active = true;
						setIconAlpha(offIconAlpha_);
					}
					break;
				case SIGNAL_UPDATE: {
						float chargeRatio = activeSkill_.ChargeNormalizedRatio;
						coolNode_.setBar(Mathf.Min(chargeRatio, 1.0f), Mathf.Max(0.0f, chargeRatio - 1.0f));
						// Once full charge is reached, a skill with uses left becomes ready and
						// one without goes to the zero state.
						if (1.0f <= chargeRatio) {
							if (Count == 0)
							{
								state_.transition(state_zero_);
							}
							else
							{
								state_.transition(state_on_);
							}
						}
						else {
							setState();
						}
					}
					break;
			}
			return 0;
		}

		int state__zero(int signal) {
			state__global(signal);
			if (signal != SIGNAL_ENTER) {
				return 0;
			}
			coolNode_.active = false;
			setAttrAlpha(OFF_ATTR_ALPHA);
			// The button is disabled through enableButton, so isEnable_ stays false until set runs
			// again.
			enableButton(false);
			offNode_.active = true;
			setIconAlpha(offIconAlpha_);
			return 0;
		}


		int state__lock(int signal) {
			state__global(signal);
			if (signal != SIGNAL_ENTER) {
				return 0;
			}
			coolNode_.active = false;
			setAttrAlpha(OFF_ATTR_ALPHA);
			offNode_.active = true;
			lockNode_.active = true;
			// Inner input stays off until some other state's enter turns it back on.
			isEnableInner_ = false;
			setIconAlpha(offIconAlpha_);
			return 0;
		}

		void state__global(int signal) {
			// Runs on the enter of every state. It refreshes the count text, hides every node set
			// except the cool node, stops the icon animation and resets its scale.
			if (signal != SIGNAL_ENTER) {
				return;
			}
			onText_.text = getActiavteCount();
			onNode_.active = false;
			offNode_.active = false;
			finishMoveNode_.active = false;
			coolNode_.active = true;
			effectNode_.active = false;
			lockNode_.active = false;

			iconAnim_.stop(false);
			icon_.transform.localScale = Vector2.one;
		}

		/// <summary>
		/// スキルの使用可能回数の文字列を取得します.
		/// </summary>
		/// <param name="isExecState">スキル発動中かどうか</param>
		/// <returns>回数もしくはマイナスの文字列</returns>
		string getActiavteCount(bool isExecState = false) {
			int count = Count;
			// 無制限もしくはスキル所有スキルがない(レガシー)場合
			if (count < 0) {
				return "-";
			}
			// 発動中は回数を加算
			if (isExecState) {
				// For example, 2 uses left while executing shows "3".
				count++;
			}
			return count.ToString();
		}

		/// <summary>
		/// 表示属性の設定.
		/// </summary>
		void setAttr(string skillId) {
			// Later table entries override earlier ones. Shot and attack entries both set both
			// attributes, and a shield entry replaces only the second. With none of them, both
			// stay ATTR_NONE.
			attr1st_ = ATTR_NONE;
			attr2nd_ = ATTR_NONE;

			// スキルシートのID
			uint skill_sheet_id = StrId.cnv(skillId);
			var skillTable = Singleton<SkillactiveTableAccessor>.Instance;

			var shotId = skillTable.getShotId( skill_sheet_id );
			if( !string.IsNullOrEmpty( shotId ) ) {
				attr1st_ = skillTable.getAttribute1st( skill_sheet_id );
				attr2nd_ = skillTable.getAttribute2nd( skill_sheet_id );
			}

			var atkId = skillTable.getAttackId(skill_sheet_id);
			if( !string.IsNullOrEmpty( atkId ) ) {
				var cmbId = skillTable.getComboId( skill_sheet_id );
				attr1st_ = skillTable.getAttribute1st( skill_sheet_id );
				attr2nd_ = skillTable.getAttribute2nd( skill_sheet_id );
			}

			var shieldId = skillTable.getShieldId( skill_sheet_id );
			if( !string.IsNullOrEmpty( shieldId ) ) {
				attr2nd_ = getAttributeFromSield( shieldId );
			}
		}

		byte getAttributeFromSield( string shdId ) {
			var shdTable = Singleton<ShieldparameterTableAccessor>.Instance;
			byte attr = shdTable.getAttribute( shdId );
			return attr;
		}
	}
}
