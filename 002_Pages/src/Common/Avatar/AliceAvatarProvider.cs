/*
 * Assembles a character avatar from three blending parts (body, arm, leg) and a set of categorized
 * attachment prefabs, then acts as the one control point for their materials, renderers and
 * animators. setup must run first: it sorts attachments by category string, gathers materials and
 * then renderers into shared lists, and only then builds the home render-queue order and the
 * battle sync controllers, since both read those lists. Shader setters, alpha and stealth fades
 * walk allMaterialList_ and allRendererList_. Playback methods record the current state name hash
 * and frame, which playAnimationEnd and IsAnimationUpdated read later. Special attack calls depend
 * on setupSp, and endSpSkill reuses the index given to startSpSkill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

namespace Common.Avatar
{
	using Anim;

	public class AliceAvatarProvider : MonoBehaviourEx
	{
		private enum OptionPartsCategory{
			Arm,
			Leg,
			Vernier
		}

		/// <summary>
		/// Only materials whose shader name begins with this prefix receive the line, ambient,
		/// emission, rim and fog setters and the device-specific offset in setupHome; materials
		/// with other shaders are skipped without notice.
		/// </summary>
		private new const string SHADER_PREFIX_NAME = "Alice/Alice_Toon_";

		private const string DEFAULT_STATE = "default";

		/// <summary>
		/// Trigger name shared by the body animator and the special attack body: startSpSkill
		/// resets it on both before entry, and endSpSkill sets it on the attack body.
		/// </summary>
		private const string SP_OUT_TRIGGER = "spOutTrigger";

		/// <summary>
		/// Set by armSkillLoopEnd and reset by armSkillStart, so a trigger left over from an
		/// earlier skill cannot end the next loop at once.
		/// </summary>
		private const string ARM_LOOP_OUT_TRIGGER = "armSkillOutTrigger";

		private const string LEG_LOOP_OUT_TRIGGER = "legSkillOutTrigger";

		/// <summary>
		/// Scale applied to each RGB channel of the ambient color to derive the rim color in
		/// setCustomAmbientColor.
		/// </summary>
		private const float defaultRimColorRatio_g = 0.23529f;

		/// <summary>
		/// Set true by armSkillStart and hangerArmSkillStart and false by the matching end calls;
		/// while true, setAttachBlendParameter forwards movement input to the arm attachments.
		/// </summary>
		private bool armSkillFlag_;

		private bool legSkillFlag_;

		public bool ArmSkillFlag { get { return this.armSkillFlag_; } }

		public bool LegSkillFlag { get { return this.legSkillFlag_; } }

		/// <summary>
		/// Starts true, so a first setAlphaBlend(true) returns early without touching any material;
		/// only a real change of value reaches the materials.
		/// </summary>
		public bool IsAlphaBlend { get; private set; } = true; // 通常の透過処理を切り替える

		/// <summary>
		/// 武器リスト取得
		/// </summary>
		public List<ShortWeaponPartsSyncAnimController> getShortWeapon()
		{
			// Returns the live list, not a copy; setup assigns a new list, so a reference kept
			// across setup goes stale.
			return shortWepSyncAnimMngList_;
		}

		public List<LongWeaponPartsSyncAnimController> getLongWeapon()
		{
			return longWepSyncAnimMngList_;
		}

		/// <summary>
		/// Returns the live list; clear() empties it in place at the start of every setup and on
		/// destroy, and setup then assigns a fresh list.
		/// </summary>
		public List<AvatarAssetsCache.AttachmentParts> getAllSpAttack()
		{
			return spAttackList_;
		}

		public List<SpPartsSyncAnimController> getAllSPCombo()
		{
			return spComboList_;
		}

		public List<AvatarAssetsCache.AttachmentParts> getAccessory()
		{
			return accessoryList_;
		}

		public List<AvatarAssetsCache.AttachmentParts> getArmAttach()
		{
			return armAttachList_;
		}

		public List<AvatarAssetsCache.AttachmentParts> getLegAttach()
		{
			return legAttachList_;
		}

		public List<AvatarAssetsCache.AttachmentParts> getVernier()
		{
			return vernierList_;
		}

		/// <summary>
		/// Shader property IDs are cached in statics shared by every instance; 0 marks an ID not
		/// yet looked up, so checkHash must run before any setter uses them.
		/// </summary>
		private static int lineColor_g = 0;
		private static int lineWidth_g = 0;
		private static int ambientColor_g = 0;
		private static int ambientLight_g = 0;
		private static int emissionColor_g = 0;
		private static int rimColor_g = 0;
		private static int fogColor_g = 0;
		/// <summary>
		/// Resolves each property name once for all instances; later calls find nonzero IDs and do
		/// nothing.
		/// </summary>
		private static void checkHash()
		{
			if (lineColor_g == 0) {
				lineColor_g = Shader.PropertyToID("_LineColor");
			}
			if (lineWidth_g == 0) {
				lineWidth_g = Shader.PropertyToID("_LineWidth");
			}
			if (ambientColor_g == 0) {
				ambientColor_g = Shader.PropertyToID("_AmbientColor");
			}
			if (ambientLight_g == 0) {
				ambientLight_g = Shader.PropertyToID("_AmbientLight");
			}
			if (emissionColor_g == 0) {
				emissionColor_g = Shader.PropertyToID("_EmissionColor");
			}
			if (rimColor_g == 0) {
				rimColor_g = Shader.PropertyToID("_RimColor");
			}
			if (fogColor_g == 0) {
				fogColor_g = Shader.PropertyToID("_FogColor");
			}
		}

		/// <summary>
		/// Each setter below follows the same pattern: resolve the IDs, then write the value to
		/// every non-null material in allMaterialList_ whose shader has the toon prefix. Before
		/// setup has collected materials the list is empty and the call does nothing.
		/// </summary>
		public void setLineColor(Color color)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetColor(lineColor_g, color);
				}
			}
		}

		public void setOutLineWidth(float width)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetFloat(lineWidth_g, width);
				}
			}
		}

		public void setAmbientColor(Color color)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetColor(ambientColor_g, color);
				}
			}
		}

		public void setAmbientLight(Color color)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetColor(ambientLight_g, color);
				}
			}
		}

		public void setEmissionColor(Color color)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetColor(emissionColor_g, color);
				}
			}
		}

		public void setRimColor(Color color)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetColor(rimColor_g, color);
				}
			}
		}

		public void setFogColor(Color color)
		{
			checkHash();
			foreach (Material material in this.allMaterialList_) {
				if (material != null && material.shader.name.StartsWith(SHADER_PREFIX_NAME)) {
					material.SetColor(fogColor_g, color);
				}
			}
		}

		/// <summary>
		/// Switches non-transparent materials between the Transparent and Opaque blend modes, while
		/// materials classed as transparent by shader name always stay Transparent with _Cutoff
		/// forced to 1.
		/// </summary>
		public void setAlphaBlend(bool flag)
		{
			// An unchanged flag returns at once, which also keeps the render queue bump below from
			// stacking on repeated calls with true.
			if (this.IsAlphaBlend == flag) {
				return;
			}
			this.IsAlphaBlend = flag;
			// The _Cutoff ID belongs to the second hash group, so checkSNHash is needed here
			// rather than checkHash.
			checkSNHash();
			global::Fx.BlendModeUtils.Mode blendMode = (flag) ? (global::Fx.BlendModeUtils.Mode.Transparent) : (global::Fx.BlendModeUtils.Mode.Opaque);
			foreach (Material mat in this.NonTransparentMaterials) {
				if (mat != null) {
					global::Fx.BlendModeUtils.setBlendMode(mat, blendMode);
				}
			}
			foreach (Material mat in this.TransparentMaterials) {
				if (mat == null) {
					continue;
				}
				global::Fx.BlendModeUtils.setBlendMode(mat, global::Fx.BlendModeUtils.Mode.Transparent);
				mat.SetFloat(sNHashCutoff_g, 1f);
				if (flag) {
					// Each change to true raises the queue of these materials by one, so they draw
					// after materials left at the old queue; switching back to false does not
					// lower it, so two false-to-true changes leave them two above the value set by
					// collectMaterials or setupHome.
					mat.renderQueue++;
				}
			}
		}

		/// <summary>
		/// Five state names per limb, indexed by the part-change state: playArmPartsChange(2) plays
		/// the third arm name, and state 5 or -1 is ignored. The names reach playAnimation as
		/// strings.
		/// </summary>
		private static readonly string[] armChangeStateHash_g = new string[] { "v50", "v51", "v52", "v53", "v54" };

		private static readonly string[] legChangeStateHash_g = new string[] { "w50", "w51", "w52", "w53", "w54" };

		/// <summary>
		/// Animator parameter hashes for the two blend tree inputs, X at index 0 and Y at index 1.
		/// </summary>
		private static readonly int[] setBlendTreeParameterStateHash_g = new int[] {
			Animator.StringToHash("DirectionX"),
			Animator.StringToHash("DirectionY"),
		};

		/// <summary>
		/// The four special attack tables run in parallel, nine entries each, indexed by the same
		/// special attack index: entry i of this table starts the body, entry i of the timing enter
		/// table starts the attack body, and the two exit tables close them in endSpSkill. An index
		/// outside 0 to 8 throws.
		/// </summary>
		private static readonly int[] spEnterStataHash_g = new int[] {
			Animator.StringToHash("e01"),
			Animator.StringToHash("e04"),
			Animator.StringToHash("e07"),
			Animator.StringToHash("e10"),
			Animator.StringToHash("e13"),
			Animator.StringToHash("e16"),
			Animator.StringToHash("e19"),
			Animator.StringToHash("e22"),
			Animator.StringToHash("e25"),
		};

		private static readonly int[] spExitStateHash_g = new int[] {
			Animator.StringToHash("e01_e03"),
			Animator.StringToHash("e04_e06"),
			Animator.StringToHash("e07_e09"),
			Animator.StringToHash("e10_e12"),
			Animator.StringToHash("e13_e15"),
			Animator.StringToHash("e16_e18"),
			Animator.StringToHash("e19_e21"),
			Animator.StringToHash("e22_e24"),
			Animator.StringToHash("e25_e27"),
		};

		private static readonly int[] spTimingEnterStateHash_g = new int[] {
			Animator.StringToHash("h01"),
			Animator.StringToHash("h04"),
			Animator.StringToHash("h07"),
			Animator.StringToHash("h10"),
			Animator.StringToHash("h13"),
			Animator.StringToHash("h16"),
			Animator.StringToHash("h19"),
			Animator.StringToHash("h22"),
			Animator.StringToHash("h25"),
		};

		private static readonly int[] spTimingExitStateHash_g = new int[] {
			Animator.StringToHash("h03"),
			Animator.StringToHash("h06"),
			Animator.StringToHash("h09"),
			Animator.StringToHash("h12"),
			Animator.StringToHash("h15"),
			Animator.StringToHash("h18"),
			Animator.StringToHash("h21"),
			Animator.StringToHash("h24"),
			Animator.StringToHash("h27"),
		};

		/*
		 * バトルに関する処理
		 */
		#region Battle

		/// <summary>
		/// 腕アタッチ必殺技開始
		/// </summary>
		public void armSkillStart(bool crossFade = false, float transitionDuration = 0f)
		{
			// The flag is set first so blend input sent during the skill already reaches the arm
			// attachments.
			this.armSkillFlag_ = true;
			this.body_.Avatar.Anim.ResetTrigger(ARM_LOOP_OUT_TRIGGER);
			foreach (OptionPartsSyncAnimController tmpController in this.armOptSyncAnimMngList_) {
				tmpController.startSkill(crossFade, transitionDuration);
			}
		}

		/// <summary>
		/// 腕アタッチ必殺技ループ終了
		/// </summary>
		public void armSkillLoopEnd()
		{
			this.body_.Avatar.Anim.SetTrigger(ARM_LOOP_OUT_TRIGGER);
		}

		/// <summary>
		/// 腕フレーム変形中のアニメーション
		/// </summary>
		public void playArmPartsChange(int state, System.Action callback = null, float normalizedTime = float.NegativeInfinity)
		{
			// An out-of-range state returns here, so the callback is never invoked in that case.
			if (state < 0 || AliceAvatarProvider.armChangeStateHash_g.Length <= state) {
				return;
			}
			this.playAnimation(AliceAvatarProvider.armChangeStateHash_g[state], callback, normalizedTime);
		}

		/// <summary>
		/// アニメーションに割り込みで変形ステートを設定
		/// </summary>
		public void changeArmOptionParts(int state, bool isImmediate = false)
		{
			// Same range as playArmPartsChange; the state goes to every arm option controller
			// rather than to the body animator, with isImmediate passed through.
			if (state < 0 || AliceAvatarProvider.armChangeStateHash_g.Length <= state) {
				return;
			}
			foreach (OptionPartsSyncAnimController tmpController in this.armOptSyncAnimMngList_) {
				tmpController.changeState(state, isImmediate);
			}
		}

		/// <summary>
		/// 腕アタッチ必殺技終了開始
		/// </summary>
		public void armSkillEnd(bool crossFade = false, float transitionDuration = 0f)
		{
			// Clearing the flag stops setAttachBlendParameter from forwarding input to the arm
			// attachments.
			this.armSkillFlag_ = false;
			foreach (OptionPartsSyncAnimController tmpController in this.armOptSyncAnimMngList_) {
				tmpController.endSkill(crossFade, transitionDuration);
			}
		}

		/// <summary>
		/// 足アタッチ必殺技開始
		/// </summary>
		public void legSkillStart(bool crossFade = false, float transitionDuration = 0f)
		{
			this.legSkillFlag_ = true;
			foreach (OptionPartsSyncAnimController tmpController in this.legOptSyncAnimMngList_) {
				tmpController.startSkill(crossFade, transitionDuration);
			}
		}

		/// <summary>
		/// 足アタッチ必殺技ループ終了
		/// </summary>
		public void legSkillLoopEnd()
		{
			this.body_.Avatar.Anim.SetTrigger(LEG_LOOP_OUT_TRIGGER);
		}

		/// <summary>
		/// 足フレーム変形中のアニメーション
		/// </summary>
		public void playLegPartsChange(int state, System.Action callback = null, float normalizedTime = float.NegativeInfinity)
		{
			if (state < 0 || AliceAvatarProvider.legChangeStateHash_g.Length <= state) {
				return;
			}
			this.playAnimation(AliceAvatarProvider.legChangeStateHash_g[state], callback, normalizedTime);
		}

		/// <summary>
		/// アニメーションに割り込みで変形ステートを設定
		/// </summary>
		public void changeLegOptionParts(int state, bool isImmediate = false)
		{
			if (state < 0 || AliceAvatarProvider.legChangeStateHash_g.Length <= state) {
				return;
			}
			foreach (OptionPartsSyncAnimController tmpController in this.legOptSyncAnimMngList_) {
				tmpController.changeState(state, isImmediate);
			}
		}

		/// <summary>
		/// 足アタッチ必殺技終了開始
		/// </summary>
		public void legSkillEnd(bool crossFade = false, float transitionDuration = 0f)
		{
			this.legSkillFlag_ = false;
			foreach (OptionPartsSyncAnimController tmpController in this.legOptSyncAnimMngList_) {
				tmpController.endSkill(crossFade, transitionDuration);
			}
		}

		/// <summary>
		/// 再生とシンクロ再生
		/// </summary>
		public void playSyncAnimation(string stateName, int layer, System.Action callBack, float fixedTime = 0f)
		{
			// The body plays on the given layer at fixedTime; option parts and weapons are then
			// asked for the same state name with zero transition and the same start time, so all
			// pieces start together. A callback, when given, goes through setAnimationEndCallback,
			// which disposes the previous end handler.
			this.BodyAnimator.playInFixedTime(stateName, layer, fixedTime);
			this.selectOptionPartsAnimation(stateName, false, 0f, fixedTime);
			this.selectWeaopnPartsAnimation(stateName, 0f, fixedTime);
			if (callBack != null) {
				this.setAnimationEndCallback(callBack);
			}
		}

		public void playSyncCrossFadeAnimation(string stateName, float transitionDuration, System.Action callBack, float fixedTime = 0f)
		{
			// Cross-fade variant: the body always fades on layer 0, and the same
			// transitionDuration goes to the arm, leg and weapon controllers.
			this.BodyAnimator.crossFadeInFixedTime(stateName, transitionDuration, 0, fixedTime);
			this.selectOptionPartsAnimation(stateName, true, transitionDuration, fixedTime);
			this.selectWeaopnPartsAnimation(stateName, transitionDuration, fixedTime);
			if (callBack != null) {
				this.setAnimationEndCallback(callBack);
			}
		}

		/// <summary>
		/// オプションパーツを同期アニメ
		/// </summary>
		private void selectOptionPartsAnimation(string stateName, bool crossFade = false, float transitionDuration = 0f, float fixedTime = 0f)
		{
			// Every controller receives the state name; what it plays for that name is decided
			// inside the controller.
			foreach (OptionPartsSyncAnimController tmpController in this.armOptSyncAnimMngList_) {
				tmpController.request(stateName, transitionDuration, fixedTime);
			}
			foreach (OptionPartsSyncAnimController tmpController in this.legOptSyncAnimMngList_) {
				tmpController.request(stateName, transitionDuration, fixedTime);
			}
			foreach (OptionPartsSyncAnimController tmpController in this.vnrOptSyncAnimMngList_) {
				// Vernier controllers always get a zero transition, even in the cross-fade path.
				tmpController.request(stateName, 0f, fixedTime);
			}
		}

		/// <summary>
		/// 武器を同じタイミングでアニメ
		/// </summary>
		private void selectWeaopnPartsAnimation(string stateName, float transDuration = 0f, float fixedTime = 0f)
		{
			foreach (SpPartsSyncAnimController tmpController in this.spComboList_) {
				tmpController.request(stateName, transDuration, fixedTime);
			}
			foreach (ShortWeaponPartsSyncAnimController tmpController in this.shortWepSyncAnimMngList_) {
				tmpController.request(stateName, transDuration, fixedTime);
			}
			foreach (LongWeaponPartsSyncAnimController tmpController in this.longWepSyncAnimMngList_) {
				tmpController.request(stateName, transDuration, fixedTime);
			}
		}

		/// <summary>
		/// ブレンドツリーの入力のセット
		/// </summary>
		public void setAttachBlendParameter(float directionX, float directionY)
		{
			// Movement input reaches arm attachments only during an arm skill; leg attachments
			// never receive it here.
			if (this.armSkillFlag_) {
				foreach (AvatarAssetsCache.AttachmentParts attach in this.armAttachList_) {
					attach.setMoveBlendTreeParameter(directionX, directionY);
				}
			}
		}

		/// <summary>
		/// ヴェルニエアニメの起動
		/// </summary>
		public void setVernierAnim(string stateName)
		{
			// Plays a vernier state only when the table has a row for this body state and marks it
			// for vernier animation; the state to play comes from the table and starts on layer 0
			// from time 0. Unknown names do nothing.
			AvataroptionpartssyncanimationlistTableAccessor table = Singleton<AvataroptionpartssyncanimationlistTableAccessor>.Instance;
			if (table.containsKey(stateName) && table.getVernierAnimationFlag(stateName)) {
				foreach (AvatarAssetsCache.AttachmentParts attach in vernierList_) {
					attach.playAnim(table.getCallVernierState(stateName), 0, 0f);
				}
			}
		}

		/// <summary>
		/// SPアタックのコールバック登録
		/// </summary>
		public void setSpAttackCallBack(SpAttackEvent.SpAttackEventCallback callBack, bool isAdd = false)
		{
			// Ignored until setupSp has found an SpAttackBody; isAdd is passed through unchanged.
			if (this.spAtkBody_ == null) {
				return;
			}
			this.spAtkBody_.setSpAttackEventCallBack(callBack, isAdd);
		}

		public void setSpAttackCallBack(SpAttackEvent.SpAttackSoundEventCallback callBack, bool isAdd = false)
		{
			if (this.spAtkBody_ == null) {
				return;
			}
			this.spAtkBody_.setSpAttackEventCallBack(callBack, isAdd);
		}

		public void setSpEffectCallBack(SpAttackEvent.SpAttackEffectCallBack callBack, bool isAdd = false)
		{
			if (this.spAtkBody_ == null) {
				return;
			}
			this.spAtkBody_.setSpEffectEventCallBack(callBack, isAdd);
		}

		public void setBlendTreeParameter(float directionX, float directionY)
		{
			this.Avatar.Anim.SetFloat(AliceAvatarProvider.setBlendTreeParameterStateHash_g[0], directionX);
			this.Avatar.Anim.SetFloat(AliceAvatarProvider.setBlendTreeParameterStateHash_g[1], directionY);
			// The body animator always receives both inputs; the arm attachments receive them only
			// while the arm skill flag is set.
			this.setAttachBlendParameter(directionX, directionY);
		}

		public void setShortWeaponAnimSpeed(float speed)
		{
			foreach (ShortWeaponPartsSyncAnimController tmpController in this.shortWepSyncAnimMngList_) {
				tmpController.setAnimSpeed(speed);
			}
		}

		public void setLongWeaponAnimSpeed(float speed)
		{
			foreach (LongWeaponPartsSyncAnimController tmpController in this.longWepSyncAnimMngList_) {
				tmpController.setAnimSpeed(speed);
			}
		}

		/// <summary>
		/// SP技の初期化
		/// </summary>
		public void setupSp(AvatarAssetsCache.AttachmentParts spAtkParts)
		{
			// Must run before startSpSkill, which reads the attachment, the body and the cached
			// callback stored here. A prefab without SpAttackBody leaves spAtkBody_ null and
			// returns before the UI objects and the callback are prepared.
			this.spAtkAttach_ = spAtkParts;
			this.spAtkBody_ = spAtkParts.Prefab.GetComponent<SpAttackBody>();
			if (this.spAtkBody_ == null) {
				return;
			}
			// Inactive children are included; each UI object is set up against its current parent
			// transform.
			this.spUIObjs_ = spAtkParts.Prefab.GetComponentsInChildren<LiveCameraUIObject>(true);
			for (int i = 0; i < this.spUIObjs_.Length; i++) {
				this.spUIObjs_[i].setup(this.spUIObjs_[i].transform.parent);
			}
			// Built once and appended at every startSpSkill; on the ControlleOn event it hides
			// every non-combo child of every special attack prefab, the same work abortSpSkill
			// does. Other event types are ignored.
			this.endSpProcessCache_ = delegate(SpAttackEvent.EventType eventType) {
				if (eventType != SpAttackEvent.EventType.ControlleOn) {
					return;
				}
				foreach (List<Transform> itemList in this.spObjExcludeSpComboList_) {
					foreach (Transform item in itemList) {
						item.gameObject.SetActive(value: false);
					}
				}
			};
		}

		/// <summary>
		/// SP技の開始
		/// </summary>
		public void startSpSkill(int index, SpAttackEvent.SpAttackEventCallback eventCallBack, SpAttackEvent.SpAttackSoundEventCallback soundCallBack, SpAttackEvent.SpAttackEffectCallBack effectCallBack)
		{
			// Index and running flag are kept for endSpSkill, which plays the exit states with
			// this same index.
			this.currentSpIndex_ = index;
			this.isSpRunning_ = true;
			// コールバック登録
			this.setSpAttackCallBack(eventCallBack);
			// The event, sound and effect callbacks are registered without isAdd, while the end
			// handler and the combo handler that follow are registered with isAdd true.
			this.setSpAttackCallBack(soundCallBack);
			this.setSpEffectCallBack(effectCallBack);
			this.setSpAttackCallBack(this.endSpProcessCache_, isAdd: true);
			// リセットしないとループにしてても変になる
			this.BodyAnimator.ResetTrigger(SP_OUT_TRIGGER);

			// アニメーション開始
			this.BodyAnimator.Play(AliceAvatarProvider.spEnterStataHash_g[index]);
			// 武器の表示
			foreach (Transform item in this.spAtkAttach_.ChildrenPrefab) {
				// Shows every child of the attack prefab, combo objects included; the non-combo
				// ones are hidden again by the ControlleOn handler or by abortSpSkill.
				item.gameObject.SetActive(value: true);
			}
			// SP技アニメーション
			this.spAtkBody_.resetAnimTrigger(SP_OUT_TRIGGER);
			this.spAtkBody_.playAnim(AliceAvatarProvider.spTimingEnterStateHash_g[index]);
			// SP技コンボした際のアニメーションに切り替える
			foreach (SpPartsSyncAnimController tmpController in this.spComboList_) {
				// Each combo controller drops its cached state before the combo handler is
				// appended, so the new attack starts with nothing cached.
				tmpController.clearCache();
			}
			this.setSpAttackCallBack(new SpAttackEvent.SpAttackEventCallback(this.applySpComboAnimation), isAdd: true);

			// LiveCameraUIObject 登録
			var cameraSwitcher = BattleCameraSwitcher.Instance;
			// UI objects are registered only when a camera switcher and its live camera manager
			// both exist; a missing manager returns here, and nothing follows this step.
			if (null != cameraSwitcher) {
				var liveCamManager = cameraSwitcher.getLiveCameraManager();
				if (null == liveCamManager)
					return;
				liveCamManager.registUIObject(this.spUIObjs_);
			}
		}

		/// <summary>
		/// SP技の終了
		/// </summary>
		public void endSpSkill()
		{
			// A second call, or a call without startSpSkill, returns here, so the exit states play
			// once per start.
			if (!this.isSpRunning_) {
				return;
			}
			this.isSpRunning_ = false;
			// 再生
			this.BodyAnimator.PlayInFixedTime(AliceAvatarProvider.spExitStateHash_g[this.currentSpIndex_], 0, 0f);
			// SP技アニメーション
			this.spAtkBody_.setAnimTrigger(SP_OUT_TRIGGER);
			// Exit timing state for the index saved at start; the body exit plays on layer 0 from
			// time 0 just above.
			this.spAtkBody_.playAnim(AliceAvatarProvider.spTimingExitStateHash_g[this.currentSpIndex_]);
		}

		/// <summary>
		/// SP技の中断
		/// </summary>
		public void abortSpSkill()
		{
			// Hides the non-combo children without waiting for the ControlleOn event; it stops no
			// animation and leaves isSpRunning_ unchanged.
			foreach (List<Transform> itemList in this.spObjExcludeSpComboList_) {
				foreach (Transform item in itemList) {
					item.gameObject.SetActive(value: false);
				}
			}
		}

		/// <summary>
		/// SP技アニメーション再生速度
		/// </summary>
		public void setSpSkillAnimSpeed(float speed)
		{
			// Needs setupSp to have found an SpAttackBody.
			this.spAtkBody_.setAnimSpeed(speed);
		}

		public void applyAlterAnimation(AvatarAnimation.AlterType type)
		{
			// Write defaults are reset on the avatar even when setup received no animation
			// manager.
			this.Avatar?.resetWriteDefault();
			if (this.animMng_ == null) {
				return;
			}
			this.animMng_.applyAlterAnimation(type);
		}

		public void revertAlterAnimation()
		{
			this.Avatar?.resetWriteDefault();
			if (this.animMng_ == null) {
				return;
			}
			this.animMng_.revertAlterAnimation();
		}

		private void applySpComboAnimation(SpAttackEvent.EventType type)
		{
			//  ここでコールバックを受け取り、指定のアニメーションを適用する
			switch (type) {
			// The arm sync event is accepted but changes nothing; only the leg sync event applies
			// the SpComboMelee alter animation, which revertAlterAnimation, called by reset,
			// undoes.
			case SpAttackEvent.EventType.SpComboMeleeArmOptionSync:
				break;
			case SpAttackEvent.EventType.SpComboMeleeLegOptionSync:
				applyAlterAnimation(AvatarAnimation.AlterType.SpComboMelee);
				break;
			default:
				break;
			}
		}

		#region Setup

		private void setupBattle()
		{
			// Builds one sync controller per attachment in each category list. It runs only from
			// setup when the battle load flags are accepted; otherwise the controller lists stay
			// empty and every sync call loops over nothing.
			this.shortWepSyncAnimMngList_ = this.shortWeaponList_.Select((wep) => new ShortWeaponPartsSyncAnimController(wep, false)).ToList();
			this.longWepSyncAnimMngList_ = this.longWeaponList_.Select((wep) => new LongWeaponPartsSyncAnimController(wep, false)).ToList();
			this.armOptSyncAnimMngList_ = this.armAttachList_.Select((opt) => new OptionPartsSyncAnimController(opt, OptionPartsSyncAnimController.Category.Arm)).ToList();
			this.legOptSyncAnimMngList_ = this.legAttachList_.Select((opt) => new OptionPartsSyncAnimController(opt, OptionPartsSyncAnimController.Category.Leg)).ToList();
			this.vnrOptSyncAnimMngList_ = this.vernierList_.Select((vnr) => new OptionPartsSyncAnimController(vnr, OptionPartsSyncAnimController.Category.Vernier)).ToList();
		}

		#endregion
		#endregion

		/* * * * * * * * * * * * *
		 *　エフェクトの弄り方変更 *
		 *  ブレンドモードの変更　*
		 * * * * * * * * * * * * */
		private static int sNHashCutoff_g = 0;
		private static int sNHashCheekColor_g = 0;
		private static int sNHashFxRate_g = 0;
		/// <summary>
		/// Second lazily cached ID group, used by the alpha, cheek and phantom code; 0 again marks
		/// an ID not yet looked up.
		/// </summary>
		private static void checkSNHash()
		{
			if (sNHashCutoff_g == 0) {
				sNHashCutoff_g = Shader.PropertyToID("_Cutoff");
			}
			if (sNHashCheekColor_g == 0) {
				sNHashCheekColor_g = Shader.PropertyToID("_CheekColor");
			}
			if (sNHashFxRate_g == 0) {
				sNHashFxRate_g = Shader.PropertyToID("_FxRate");
			}
		}

		/// <summary>
		/// Home render queues start at 3000 and step by 10 per group, leaving room for setupHome to
		/// add a per-material offset: hair 3010, face 3020, skirt 3030, body 3040, modify 3050,
		/// alpha 3100.
		/// </summary>
		private const int ETC_QUEUE_ID = 3000;
		private const int HAIR_QUEUE_ID = ETC_QUEUE_ID + 10;
		private const int FACE_QUEUE_ID = ETC_QUEUE_ID + 20;
		private const int SKIRT_QUEUE_ID = ETC_QUEUE_ID + 30;
		private const int BODY_QUEUE_ID = ETC_QUEUE_ID + 40;
		private const int FRONT_QUEUE_ID = ETC_QUEUE_ID + 50;
		private const int ALPHA_QUEUE_ID = ETC_QUEUE_ID + 100;
		/// <summary>
		/// Matching ignores case and the first hit wins in the order written: a node named
		/// "Hair_HOM_alpha_hom" gets 3010, not 3100. "modify" must begin the name, while the other
		/// markers may appear anywhere. Anything else gets 3000.
		/// </summary>
		private static int getHomeQueueIndex(string nodeName)
		{
			string name = nodeName.ToLower();
			if (name.Contains("hair_hom")) {
				return HAIR_QUEUE_ID;
			}
			if (name.Contains("face_hom")) {
				return FACE_QUEUE_ID;
			}
			if (name.Contains("skirt_hom")) {
				return SKIRT_QUEUE_ID;
			}
			if (name.Contains("body_hom")) {
				return BODY_QUEUE_ID;
			}
			if (name.Contains("alpha_hom")) {
				return ALPHA_QUEUE_ID;
			}
			if (name.StartsWith("modify")) {
				return FRONT_QUEUE_ID;
			}
			return ETC_QUEUE_ID;
		}

		/// <summary>
		/// Needs allRendererList_ and allMaterialList_ from collectRenderers and collectMaterials,
		/// which is why setup calls it after them.
		/// </summary>
		private void setupHome()
		{
			foreach (Renderer mat in this.allRendererList_) {
				int queueId = getHomeQueueIndex(mat.gameObject.name);
				int queue = queueId;
				// Reading materials gives this renderer its own instances; they are edited in this
				// array and assigned back at the end of the loop.
				Material[] mats = mat.materials;
				if (1 < mats.Length) {
					int count = 0;
					// Sorts a multi-material renderer by a key made of the last character of each
					// material name followed by its slot index in two digits. Example: slots
					// "Face_1 (Instance)" and "Eye_2 (Instance)" give "100" and "201", so Face
					// gets queueId and Eye queueId + 1. When the last character is not a digit the
					// parse fails and the key stays the plain slot index. Two slots that produce
					// the same key make ToDictionary throw.
					Dictionary<int, Material> dicMat = mats.ToDictionary(
						k => {
							var value = count++;
							var key = k.name.Replace("(Instance)", string.Empty).TrimEnd();
							int len = key.Length;
							int num = 0;
							if (int.TryParse(string.Format("{0}{1:D2}", key.Substring(len - 1, 1), value), out num)) {
								value = num;
							}
							return value;
						},
						k => k);
					// sortMat holds the same instances as mats, so setting their queues changes
					// the array assigned back below.
					Material[] sortMat = dicMat.OrderBy(x => x.Key).Select(j => j.Value).ToArray();
					for (int i = 0; i < sortMat.Length; i++) {
						sortMat[i].renderQueue = queueId + i;
					}
				} else {
					// A single material simply takes the group queue.
					mats[0].renderQueue = queue;
				}
				mat.materials = mats;
			}
			// The controller created here is the one setAvatarAlpha, setCustomAmbientColor and
			// setDynamicAccessory use later; without the home body setting it stays null and those
			// calls skip it.
			this.dynamicAccessoryCtrl_ = this.Avatar.gameObject.AddComponent<DynamicAccessoryController>();
			this.dynamicAccessoryCtrl_.setup(this.Avatar);
			// On devices whose graphics device name starts with this string, toon materials that
			// expose _OffsetFactor get _OffsetFactor -0.1 and _OffsetUnit -1; both names are
			// looked up by string on each call.
			if (SystemInfo.graphicsDeviceName.StartsWith("PowerVR")) {
				// アルファブレンド回避
				foreach (var mat in allMaterialList_) {
					if (mat.shader.name.StartsWith(SHADER_PREFIX_NAME) && mat.HasProperty("_OffsetFactor")) {
						mat.SetFloat("_OffsetFactor", -0.1f);
						mat.SetFloat("_OffsetUnit", -1f);
					}
				}
			}
		}

		/// <summary>
		/// Writes alpha into _Cutoff on skin, accessory, dynamic accessory and all collected
		/// materials, passes it to the shadow, then enables every renderer for alpha above 0 and
		/// disables it at 0 or below. Example: 0.5 keeps renderers on with cutoff 0.5, while 0
		/// hides them entirely.
		/// </summary>
		public void setAvatarAlpha(float alpha)
		{
			// IDs are resolved before the null check so later calls find them ready.
			checkSNHash();
			if (this.gameObject == null) {
				return;
			}
			if (this.allSkinMaterialList_ != null) {
				foreach (Material mat in this.allSkinMaterialList_) {
					if (mat != null) {
						mat.SetFloat(sNHashCutoff_g, alpha);
					}
				}
			}
			// Accessory materials come from each prefab's PrefabSkinMeshs; parts without that
			// component are skipped.
			if (this.accessoryList_ != null) {
				foreach (AvatarAssetsCache.AttachmentParts part in this.accessoryList_) {
					if (part != null && part.Prefab != null) {
						PrefabSkinMeshs skin = part.Prefab.GetComponent<PrefabSkinMeshs>();
						if (skin == null) {
							continue;
						}
						foreach (Material mat in skin.AllMaterial) {
							if (null != mat) {
								mat.SetFloat(sNHashCutoff_g, alpha);
							}
						}
					}
				}
			}
			if (this.dynamicAccessoryCtrl_ != null) {
				this.dynamicAccessoryCtrl_.setAlpha(alpha);
			}
			if (this.allMaterialList_ != null) {
				foreach (Material mat in this.allMaterialList_) {
					if (mat != null) {
						mat.SetFloat(sNHashCutoff_g, alpha);
					}
				}
			}
			if (null != this.avatarShadow_) {
				this.avatarShadow_.setAlpha(alpha);
			}
			foreach (Renderer item in this.allRendererList_) {
				if (item != null) {
					item.enabled = 0f < alpha;
				}
			}
		}

		/// <summary>
		/// Original shader of each material while a stealth fade has swapped it; filled by
		/// beginStealthFade and emptied once the shaders are restored.
		/// </summary>
		private Dictionary<Material, Shader> smShaderCache_ = new Dictionary<Material, Shader>();
		/// <summary>
		/// Key holds the fade direction and Value the running subscription; null when no fade is
		/// active, which stopStealthFade checks first.
		/// </summary>
		private KeyValuePair<bool, IDisposable>? stealthFadeHdl_;

		public void beginStealthFade(bool dir, float timeLen)
		{
			Shader stealthShader = SceneResources.findShader("Alice/Alice_Toon_Line_01_Stealth");
			// Starting a fade over a running one cancels its subscription and puts back the
			// shaders cached by that fade before caching again; otherwise the stealth shader would
			// be cached as the original.
			stealthFadeHdl_?.Value?.Dispose();
			allMaterialList_.Do(mat => {
				Shader cacheShader;
				if (smShaderCache_.TryGetValue(mat, out cacheShader)) {
					mat.shader = cacheShader;
				}
			});
			smShaderCache_.Clear();
			// Every renderer is enabled for the fade, so an avatar hidden earlier can fade in.
			allRendererList_?.Do(i => i.enabled = true);
			allMaterialList_.Do(mat => {
				smShaderCache_[mat] = mat.shader;
				mat.shader = stealthShader;
			});
			int StColOfs_PropId = Shader.PropertyToID("_StColOfs");
			Action<float> setShaderParam = (rate) => {
				allMaterialList_.Do(mat => mat.SetFloat(StColOfs_PropId, rate));
			};
			// With dir true, _StColOfs starts at 0 and eases to 1; with false it starts at 1 and
			// eases to 0.
			setShaderParam(dir ? 0 : 1);
			var startTime = Time.fixedTime;
			stealthFadeHdl_ = new KeyValuePair<bool, IDisposable>(dir,
				UpdateAsObservable().Do(_ => {
					// Progress is clamped to 0..1 so the last frames hold the curve's end value.
					float t = Mathf.Clamp01((Time.fixedTime - startTime) / timeLen);
					float t2 = t * t;
					float t3 = t2 * t;
					// f(x)=−3.145 x^5+12.085 x^4−16.385 x^3+8.095 x^2+0.35 x
					float tn = -3.145f * t3 * t2 + 12.085f * t2 * t2 + -16.385f * t3 + 8.095f * t2 + 0.35f * t;
					// The curve meets its ends: at t = 1 the terms sum to -3.145 + 12.085 - 16.385
					// + 8.095 + 0.35 = 1, and at t = 0 to 0. At t = 0.5 it is about 0.81, so most
					// of the change happens in the first half.
					setShaderParam(dir ? tn : (1f - tn));
				}).First(_ => timeLen < (Time.fixedTime - startTime)).Subscribe(_ => {
						stopStealthFade();
					},
					_ => {
						stopStealthFade();
						},
					() => {
						stopStealthFade();
					}).AddTo(this.gameObject)
			);
		}

		public void stopStealthFade()
		{
			// Without an active fade nothing happens, which also covers the second handler call
			// when a fade finishes.
			if (!stealthFadeHdl_.HasValue) {
				return;
			}
			if (this.gameObject == null) {
				return;
			}
			// The subscription ends before the shaders are restored, so no later frame writes
			// _StColOfs.
			stealthFadeHdl_.Value.Value.Dispose();
			allMaterialList_.Do(mat => {
				Shader cacheShader;
				if (smShaderCache_.TryGetValue(mat, out cacheShader)) {
					mat.shader = cacheShader;
				}
			});
			// The final state is set through _Cutoff: a fade with dir true leaves cutoff 0 and the
			// renderers disabled, and one with false leaves cutoff 1 and the renderers enabled.
			int cutoff_PropId = Shader.PropertyToID("_Cutoff");
			Action<float> setShaderParam = (rate) => {
				allMaterialList_.Do(mat => mat.SetFloat(cutoff_PropId, rate));
			};
			setShaderParam(stealthFadeHdl_.Value.Key ? 0 : 1);
			allRendererList_?.Do(i => i.enabled = !stealthFadeHdl_.Value.Key);
			smShaderCache_.Clear();
			this.stealthFadeHdl_ = null;
		}

		public void setAvatarShadowEnable(bool flag)
		{
			if (this.avatarShadow_ != null) {
				this.avatarShadow_.gameObject.SetActive(flag);
			}
		}

		public void setLookAt(bool flag, GameObject obj = null)
		{
			this.Avatar?.setIkLookAt(flag, obj);
		}

		public void setLookAtWeight(float ratio, float sec = 0f)
		{
			this.Avatar?.setIkLookAtWeight(ratio, sec);
		}

		public void setLookAtMinY(bool flag, float limit)
		{
			this.Avatar?.setIkLookAtMinY(flag, limit);
		}

		/// <summary>
		/// Without an avatar the returned observable emits one value and completes at once, so
		/// callers waiting on lip sync carry on.
		/// </summary>
		public UniRx.IObservable<Unit> playLipSync(string msg)
		{
			if (null == this.Avatar) {
				return Observable.ReturnUnit();
			}
			return this.Avatar?.playLipSync(msg);
		}

		public UniRx.IObservable<Unit> playLipSyncTimer(string msg, float duration)
		{
			if (null == this.Avatar) {
				return Observable.ReturnUnit();
			}
			return this.Avatar?.playLipSyncTimer(msg, duration);
		}

		public UniRx.IObservable<Unit> playLipSyncProgress(string msg, float speed)
		{
			if (null == this.Avatar) {
				return Observable.ReturnUnit();
			}
			return this.Avatar?.playLipSyncProgress(msg, speed);
		}

		/// <summary>
		/// ファントムのレート設定
		/// </summary>
		public void setPhantomRate(float rate)
		{
			checkSNHash();
			allMaterialList_.Do(mat => {
				// Only materials whose shader name ends with "Phantom" receive _FxRate; the rest
				// keep their value.
				if (mat.shader.name.EndsWith(PHANTOM_SHADER_SUFFIX_NAME)) {
					mat.SetFloat(sNHashFxRate_g, rate);
				}
			});
		}

		/// <summary>
		/// Tweens only the alpha of _CheekColor on the home face materials over 0.2 s with an
		/// ease-in-out curve, keeping each material's RGB as read at the call. A later call
		/// disposes the running tween, and the new tween starts from whatever partly tweened color
		/// is current.
		/// </summary>
		public void setsCheekColor(float alpha)
		{
			const float duration = 0.2f;

			// Null materials and materials without the property are skipped; homeFaceMtl_ is
			// filled by collectMaterials, so this needs setup first.
			var strm = homeFaceMtl_
				.Where(a => a?.HasProperty(sNHashCheekColor_g) == true)
				.Select(a => {
					var baseColor = a.GetColor(sNHashCheekColor_g);
					var tmpcolor = baseColor;
					tmpcolor.a = alpha;
					return PMath.NTween.tweenColorAsObservable(duration, baseColor, tmpcolor, PMath.NTweener.easeInOutQuad)
						.Do(c => a.SetColor(sNHashCheekColor_g, c));
				}).ToArray();

			cheekColorDisp_?.Dispose();
			cheekColorDisp_ = null;
			// The single-assignment wrapper is disposed once all tweens complete, and disposing
			// it, on completion, from a later call or from clear(), also runs the action that sets
			// cheekColorDisp_ to null.
			SingleAssignmentDisposable dispoise = new SingleAssignmentDisposable();
			this.cheekColorDisp_ = dispoise;
			dispoise.Disposable = new CompositeDisposable(
				Observable.Create<Unit>(obs => Observable.WhenAll(strm).Select(_ => Unit.Default).Subscribe(obs)).Subscribe(_ => { },
				() => { dispoise.Dispose(); }),
				dispoise,
				Disposable.Create(() => {
					cheekColorDisp_ = null;
					this.homeFaceMtl_
					.Where(a => a?.HasProperty(sNHashCheekColor_g) == true)
					.Select(a => {
						var color = a.GetColor(sNHashCheekColor_g);
						color.a = alpha;
						a.SetColor(sNHashCheekColor_g, color);
						return a;
					});
				})
			);
		}

		/* * * * * * * *
		 * 表情に関する *
		 * * * * * * * */
		public bool EnableWink {
			get {
				// When auto wink is off in the setting, the getter reports false and the setter is
				// ignored, whatever the avatar holds.
				if (!this.currentSetting_.EnableAutoWink) {
					return false;
				}
				return this.Avatar.EnableWink;
			}
			set {
				if (!this.currentSetting_.EnableAutoWink) {
					return;
				}
				this.Avatar.EnableWink = value;
			}
		}

		/// <summary>
		/// 再生可能時設定可能
		/// </summary>
		public void playAnimFace(string name, float normalizedTime = float.NegativeInfinity)
		{
			// Face animation works only when the setting uses the home face mesh; otherwise each
			// face call here returns.
			if (!this.currentSetting_.isHomeMesh(AvatarSetting.BodyMeshFlag.Face)) {
				return;
			}
			// The face state plays on layer index 3; layer 0 weight drops to 0 and layer 3 rises
			// to 1 at once, with no blend.
			this.Avatar.Anim.Play(name, 3, normalizedTime);
			this.Avatar.requestAutoWinkOverride(name, 0f);
			this.Avatar.Anim.SetLayerWeight(0, 0f);
			this.Avatar.Anim.SetLayerWeight(3, 1f);
		}

		/// <summary>
		/// 再生不可能時設定可能
		/// </summary>
		public void stopAnimFace()
		{
			if (!this.currentSetting_.isHomeMesh(AvatarSetting.BodyMeshFlag.Face)) {
				return;
			}
			// Undoes playAnimFace: the auto wink override is dropped, layer 0 returns to 1 and
			// layer 3 to 0, while the face state keeps playing at zero weight.
			this.Avatar.disableOverrideAutoWinl(0f);
			this.Avatar.Anim.SetLayerWeight(0, 1f);
			this.Avatar.Anim.SetLayerWeight(3, 0f);
		}

		private SerialDisposable faceAnimObserve_ = new SerialDisposable();

		/// <summary>
		/// 再生可能時設定可能
		/// </summary>
		public void playAnimCrossFadeFace(string name, float transDuration, float normalizedTime = float.NegativeInfinity)
		{
			if (!this.currentSetting_.isHomeMesh(AvatarSetting.BodyMeshFlag.Face)) {
				return;
			}
			this.Avatar.Anim.CrossFadeInFixedTime(name, transDuration, 3, normalizedTime);
			this.Avatar.requestAutoWinkOverride(name, transDuration);
			// Assigning to the SerialDisposable cancels a weight fade still running from an
			// earlier call, so only the newest fade writes layer weights; the subscription also
			// ends with the avatar's game object.
			faceAnimObserve_.Disposable =
				Observable.FromCoroutine(cancel => fadeWeight(transDuration, true, cancel))
				.Subscribe()
				.AddTo(this.Avatar.gameObject);
		}

		/// <summary>
		/// 再生不可能時設定可能
		/// </summary>
		public void stopAnimCrossFadeFace(float transDuration)
		{
			if (!this.currentSetting_.isHomeMesh(AvatarSetting.BodyMeshFlag.Face)) {
				return;
			}
			this.Avatar.disableOverrideAutoWinl(transDuration);
			// Same replacement rule as playAnimCrossFadeFace, fading the weights the other way.
			faceAnimObserve_.Disposable =
				Observable.FromCoroutine(cancel => fadeWeight(transDuration, false, cancel))
				.Subscribe()
				.AddTo(this.Avatar.gameObject);
		}

		/// <summary>
		/// Blends the layer 0 and layer 3 weights linearly from their current values to the targets
		/// over duration seconds of Time.deltaTime. Example: enabling with layer 0 at 1 and
		/// duration 0.5, after 0.25 s layer 0 is at 0.5 and layer 3 is halfway from its start
		/// toward 1. Cancellation or a lost avatar or animator ends it without setting the final
		/// weights.
		/// </summary>
		private IEnumerator fadeWeight(float duration, bool enable, UniRx.CancellationToken cancel)
		{
			if (cancel.IsCancellationRequested) {
				yield break;
			}
			if (this.Avatar == null) {
				yield break;
			}
			if (this.Avatar.Anim == null) {
				yield break;
			}

			// Start weights are read now, so a fade that replaced an unfinished one continues from
			// the partial weights.
			float baseStartWeight = 0f;
			float baseTargetWeight = 0f;
			float faceStartWeight = 0f;
			float faceTargetWeight = 0f;
			if (enable) {
				baseStartWeight = this.Avatar.Anim.GetLayerWeight(0);
				baseTargetWeight = 0f;
				faceStartWeight = this.Avatar.Anim.GetLayerWeight(3);
				faceTargetWeight = 1f;
			} else {
				baseStartWeight = this.Avatar.Anim.GetLayerWeight(0);
				baseTargetWeight = 1f;
				faceStartWeight = this.Avatar.Anim.GetLayerWeight(3);
				faceTargetWeight = 0f;
			}
			float timeCnt = 0f;
			// A zero or negative duration skips the loop and the targets are applied at once.
			while (timeCnt < duration) {
				if (cancel.IsCancellationRequested) {
					yield break;
				}
				if (this.Avatar == null) {
					yield break;
				}
				if (this.Avatar.Anim == null) {
					yield break;
				}
				timeCnt += Time.deltaTime;
				// Min keeps the last step from overshooting when deltaTime passes the end.
				float rate = Mathf.Min(1f, timeCnt / duration);
				float baseWeight = (baseStartWeight + ((baseTargetWeight - baseStartWeight) * rate));
				float faceWeight = (faceStartWeight + ((faceTargetWeight - faceStartWeight) * rate));
				this.Avatar.Anim.SetLayerWeight(0, baseWeight);
				this.Avatar.Anim.SetLayerWeight(3, faceWeight);
				yield return null;
			}

			if (cancel.IsCancellationRequested) {
				yield break;
			}
			if (this.Avatar == null) {
				yield break;
			}
			if (this.Avatar.Anim == null) {
				yield break;
			}

			this.Avatar.Anim.SetLayerWeight(0, baseTargetWeight);
			this.Avatar.Anim.SetLayerWeight(3, faceTargetWeight);
			if (!enable) {
				// After the face layer fades out, the animator is told to play the state named
				// "empty".
				this.Avatar.Anim.Play("empty");
			}
		}

		/* * * * * * * * * * *
		 * PhysicAccessory __*
		 * * * * * * * * * * */
		public void setDynamicAccessory(global::Scenario.DynamicAccessory.Root root)
		{
			// Without the home setup there is no controller and the root is dropped.
			if (this.dynamicAccessoryCtrl_ == null) {
				return;
			}
			this.dynamicAccessoryCtrl_.setRoot(root);
		}

		/* * * * * * * * * *
		 * カットイン　移動 *
		 * * * * * * * * * */
		public float HomeMoveMaxSpd {
			get {
				return this.Avatar.MoveCtrl.MaxSpeed;
			}
		}

		public void playMove(Vector3 spd)
		{
			this.Avatar?.MoveCtrl?.playMove(spd);
		}

		/* * * * * * * * *
		 * アニメ　ハッシュ *
		 * * * * * * * * */
		private static ANHashT aNHash_g = null;
		/// <summary>
		/// Built on first access and shared by every instance.
		/// </summary>
		public static ANHashT ANHash {
			get {
				if (aNHash_g == null) {
					aNHash_g = new ANHashT();
				}
				return aNHash_g;
			}
		}

		/// <summary>
		/// Attachment animator state hashes for the hanger skill calls; each phase has a normal
		/// state and a variant chosen when momentFlag is set.
		/// </summary>
		public class ANHashT {
			public readonly int armSkillStart;
			public readonly int armSkillStartLoop;
			public readonly int armSkillEnd;
			public readonly int armSkillEndLoop;
			public readonly int legSkillStart;
			public readonly int legSkillStartLoop;
			public readonly int legSkillEnd;
			public readonly int legSkillEndLoop;

			public ANHashT() {
				this.armSkillStart = Animator.StringToHash("k02");
				this.armSkillStartLoop = Animator.StringToHash("moveBlendTree");
				this.armSkillEnd = Animator.StringToHash("k04");
				this.armSkillEndLoop = Animator.StringToHash("k01");
				this.legSkillStart = Animator.StringToHash("l02");
				this.legSkillStartLoop = Animator.StringToHash("l03");
				this.legSkillEnd = Animator.StringToHash("l04");
				this.legSkillEndLoop = Animator.StringToHash("l01");
			}
		}

		/// <summary>
		/// Sets the arm skill flag like armSkillStart, but plays directly on the arm attachments'
		/// animators instead of the option sync controllers. momentFlag picks the loop state
		/// instead of the start state; the result is true when at least one attachment had an
		/// animator.
		/// </summary>
		public bool hangerArmSkillStart(bool momentFlag = false, bool crossFade = false)
		{
			this.armSkillFlag_ = true;
			return this.playAnim(this.armAttachList_, (momentFlag) ? (ANHash.armSkillStartLoop) : (ANHash.armSkillStart), crossFade);
		}

		public bool hangerArmSkillEnd(bool momentFlag = false, bool crossFade = false)
		{
			this.armSkillFlag_ = false;
			return this.playAnim(this.armAttachList_, (momentFlag) ? (ANHash.armSkillEndLoop) : (ANHash.armSkillEnd), crossFade);
		}

		public bool hangerLegSkillStart(bool momentFlag = false, bool crossFade = false)
		{
			this.legSkillFlag_ = true;
			return this.playAnim(this.legAttachList_, (momentFlag) ? (ANHash.legSkillStartLoop) : (ANHash.legSkillStart), crossFade);
		}

		public bool hangerLegSkillEnd(bool momentFlag = false, bool crossFade = false)
		{
			this.legSkillFlag_ = false;
			return this.playAnim(this.legAttachList_, (momentFlag) ? (ANHash.legSkillEndLoop) : (ANHash.legSkillEnd), crossFade);
		}
		/// <summary>
		/// Attachments without animators are skipped, and the result is false for an empty list or
		/// when none had any. crossFade uses the attachment's cross-fade call; otherwise the state
		/// plays on layer 0 from time 0.
		/// </summary>
		private bool playAnim(List<AvatarAssetsCache.AttachmentParts> atchLst, int aNHash, bool crossFade = false)
		{
			bool rt = false;
			foreach (AvatarAssetsCache.AttachmentParts attachment in atchLst) {
				if (attachment.getAnimes().Length == 0) {
					continue;
				}
				rt = true;
				if (crossFade) {
					attachment.playCrossFadeAnim(aNHash);
				} else {
					attachment.playAnim(aNHash, 0, 0f);
				}
			}
			return rt;
		}

		/* * * * * * * * * * * * * * * * * *
		 * instanceIdがMatcapのものかを調べる *
		 * * * * * * * * * * * * * * * * * */
		public bool isMatcapMaterial(int instanceId)
		{
			// True only when the shader info collected for this material instance id contains
			// "Matcap"; unknown ids give false.
			string value = string.Empty;
			if (this.materialShaderInfo_.TryGetValue(instanceId, out value)) {
				if (value.IndexOf("Matcap") != -1) {
					return true;
				}
				return false;
			}
			return false;
		}



		/* * * *
		 * 情報 *
		 * * * */
		public AliceAvatar Avatar
		{
			get {
				// Null until setup assigns body_, and again after clear().
				return (this.body_ != null) ? (this.body_.Avatar) : (null);
			}
		}

		public AvatarAssetsCache.BlendingParts Body { get { return this.body_; } }

		public DynamicAccessoryController DynamicAccessoryCtrl { get { return this.dynamicAccessoryCtrl_; } }

		private List<Material> BodyMaterialList {
			get {
				return this.bodyMaterialList_;
			}
		}

		private List<Material> ArmMaterialList {
			get {
				return this.armMaterialList_;
			}
		}

		private List<Material> LegMaterialList {
			get {
				return this.legMaterialList_;
			}
		}

		public List<Material> SpModelMaterialList {
			get {
				return this.spModelMaterialList_;
			}
		}

		private List<Material> AllSkinMaterialList {
			get {
				return this.allSkinMaterialList_;
			}
		}

		private List<Material> shortWeaponMaterialList {
			get {
				return this.shortWeaponMaterialList_;
			}
		}

		private List<Material> longWeaponMaterialList {
			get {
				return this.longWeaponMaterialList_;
			}
		}

		private List<Material> accessoryMaterialList {
			get {
				return this.accessoryMaterialList_;
			}
		}

		/// <summary>
		/// These renderer lists are the live ones, refilled in place by collectRenderers.
		/// </summary>
		public List<Renderer> BodyRenderers{ get { return this.bodyRendererList_; } }
		public List<Renderer> ArmRenderers{ get { return this.armRendererList_; } }
		public List<Renderer> LegRenderers{ get { return this.legRendererList_; } }
		public List<Renderer> SpModelRenderers { get { return this.spModelRendererList_; } }
		public List<Renderer> Renderers { get { return this.allRendererList_; } }

		/// <summary>
		/// Null when there is no avatar, so callers of the body animator must check it.
		/// </summary>
		public Animator BodyAnimator {
			get {
				var avatar = this.Avatar; ;
				return avatar?.Anim;
			}
		}

		public List<AvatarAssetsCache.AttachmentParts> AccessoryList {
			get {
				return accessoryList_;
			}
		}

		public AnimatorStateInfo PlayingAnimName
		{
			get {
				var anim = this.Avatar?.Anim;
				// Without an animator a default state info is returned, whose hashes are 0.
				return null == anim ? default(AnimatorStateInfo) : anim.GetCurrentAnimatorStateInfo(0);
			}
		}

		public float AnimationNormalizedTime
		{
			get {
				var anim = this.Avatar?.Anim;
				return null == anim ? 0f : anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
			}
		}

		/// <summary>
		/// CRC32 of the last name given to playAnimation, playAnimationCrossFade or
		/// playAnimationEnd, unlike playingAnimName_, which holds the Animator.StringToHash of it.
		/// </summary>
		public uint PlayingAnimNameHash { get { return playingAnimNameHash_; } }
		public float LastTransDuration { get { return lastTransDuration_; } }

		/// <summary>
		/// 再生アニメの名称の比較を行う。
		/// </summary>
		/// <param name="name">再生中</param>
		public bool IsAnimationPlaying(string name)
		{
			// Compares against the CRC32 stored at the last play call, not against the animator,
			// so the result can stay true after the state has ended on its own.
			return IsAnimationPlaying(PMath.CRC32.compute(name));
		}

		/// <summary>
		/// 再生アニメハッシュの比較を行う。
		/// </summary>
		/// <param name="hash">再生中</param>
		public bool IsAnimationPlaying(uint hash)
		{
			return playingAnimNameHash_ == hash;
		}

		public List<Material> Materials { get { return allMaterialList_; } }

		public void init()
		{
			// Only clears the setup flag; lists and references stay until the next setup or
			// destroy.
			this.isSetup_ = false;
		}

		/// <summary>
		/// 割り込みのあるTransition の クロスフェイドが正常に終了しない問題対策
		/// リセットする
		/// </summary>
		public void reset()
		{
			// Undoes an applied alter animation, reactivates the object, resets every sync
			// controller and returns speed to 1 through setAnimSpeed, which also covers the arm
			// and leg attachments and the auto wink speed.
			this.revertAlterAnimation();
			this.gameObject.SetActive(value: true);
			foreach (ShortWeaponPartsSyncAnimController item in this.shortWepSyncAnimMngList_)
			{
				item.reset();
			}
			foreach (LongWeaponPartsSyncAnimController item2 in this.longWepSyncAnimMngList_)
			{
				item2.reset();
			}
			foreach (OptionPartsSyncAnimController item3 in this.armOptSyncAnimMngList_)
			{
				item3.reset();
			}
			foreach (OptionPartsSyncAnimController item4 in this.legOptSyncAnimMngList_)
			{
				item4.reset();
			}
			foreach (OptionPartsSyncAnimController item5 in this.vnrOptSyncAnimMngList_)
			{
				item5.reset();
			}
			foreach (SpPartsSyncAnimController spCombo in this.spComboList_)
			{
				spCombo.reset();
			}
			this.setAnimSpeed(1f);
		}

		/// <summary>
		/// 即時リセット
		/// 手から服が出たままになってしまう時用
		/// </summary>
		public void resetSplingManagerImmediate()
		{
			// Each part whose spring manager is active is toggled off and on and reset within this
			// frame; inactive managers are left alone.
			if (this.body_ != null && this.body_.getSpringManagerActive())
			{
				this.body_.setSpringManagerActive(false);
				this.body_.setSpringManagerActive(true);
				this.body_.resetSplingManager();
			}
			if (this.arm_ != null && this.arm_.getSpringManagerActive())
			{
				this.arm_.setSpringManagerActive(false);
				this.arm_.setSpringManagerActive(true);
				this.arm_.resetSplingManager();
			}
			if (this.leg_ != null && this.leg_.getSpringManagerActive())
			{
				this.leg_.setSpringManagerActive(false);
				this.leg_.setSpringManagerActive(true);
				this.leg_.resetSplingManager();
			}
			// One LateUpdate pass of reset and zero-step update follows.
			this.resetPhysCnt_ = 1;
		}

		public void resetSplingManager()
		{
			// Unlike the immediate version, active managers stay disabled until the next frame;
			// these flags record which ones to turn back on.
			bool isResetBody = false;
			if (this.body_ != null && this.body_.getSpringManagerActive())
			{
				isResetBody = true;
				this.body_.setSpringManagerActive(false);
				this.body_.resetSplingManager();
			}
			bool isResetArm = false;
			if (this.arm_ != null && this.arm_.getSpringManagerActive())
			{
				isResetArm = true;
				this.arm_.setSpringManagerActive(false);
				this.arm_.resetSplingManager();
			}
			bool isResetLeg = false;
			if (this.leg_ != null && this.leg_.getSpringManagerActive())
			{
				isResetLeg = true;
				this.leg_.setSpringManagerActive(false);
				this.leg_.resetSplingManager();
			}
			// SerialDisposable: a newer call drops a re-enable still pending from an earlier one.
			this.resetSplingManagerDisposable_.Disposable =
				Observable.NextFrame().Subscribe(_ =>
				{
					// Managers come back only while the object is active in the hierarchy; if it
					// was deactivated in between, they stay off.
					if (this.gameObject != null && this.gameObject.activeInHierarchy)
					{
						if (isResetBody)
						{
							this.body_.setSpringManagerActive(true);
						}
						if (isResetArm && this.arm_ != null)
						{
							this.arm_.setSpringManagerActive(true);
						}
						if (isResetLeg && this.leg_ != null)
						{
							this.leg_.setSpringManagerActive(true);
						}
					}
				}).AddTo(this.gameObject);
			// Two LateUpdate passes of reset and zero-step update follow.
			this.resetPhysCnt_ = 2;
		}

		/// <summary>
		/// Remaining LateUpdate passes; the reset methods set 1 or 2, and each pass subtracts one.
		/// </summary>
		private int resetPhysCnt_ = 0;
		private UniRx.SerialDisposable resetSplingManagerDisposable_ = new UniRx.SerialDisposable();

		private void LateUpdate()
		{
			if (this.resetPhysCnt_ != 0)
			{
				// Each pass resets all three spring managers, then steps each by zero time,
				// whatever their active state.
				resetPhysCnt_--;
				if (this.body_ != null)
				{
					this.body_.resetSplingManager();
				}
				if (this.arm_ != null)
				{
					this.arm_.resetSplingManager();
				}
				if (this.leg_ != null)
				{
					this.leg_.resetSplingManager();
				}
				if (this.body_ != null)
				{
					this.body_.updateSpringManager(0f);
				}
				if (this.arm_ != null)
				{
					this.arm_.updateSpringManager(0f);
				}
				if (this.leg_ != null)
				{
					this.leg_.updateSpringManager(0f);
				}
			}
		}

		public void playAnimationEnd(uint hashName = 0, System.Action callBack = null)
		{
			var src = String.Empty;
			// Hash 0 means no name, so the empty string goes on and leaves playingAnimNameHash_
			// unchanged below.
			if (hashName != 0) {
				src = Singleton<Alice_State_ListTableAccessor>.Instance.getKeyFromHash(hashName);
			}
			playAnimationEnd(src, callBack);
		}

		/// <summary>
		/// Moves the current layer-0 state to its last frame so its exit transitions run, then
		/// records the frame, pauses the spring managers and sets the end callback.
		/// </summary>
		public void playAnimationEnd(string name, System.Action callBack = null)
		{
			// An inactive object returns without calling back, a missing avatar calls back at
			// once, and a playingAnimName_ of 0, meaning nothing has been played yet, returns.
			if (!this.gameObject.activeInHierarchy) {
				return;
			}

			var avatar = this.Avatar;
			if (null == avatar) {
				callBack?.Invoke();
				return;
			}

			if (playingAnimName_ == 0) {
				return;
			}

			// When the avatar is not in motion and at least a frame has passed since the last play
			// call, nothing happens.
			if (!avatar.IsInMotion) {
				if (this.IsAnimationUpdated) {
					return;
				}
			}

			var animHash = PMath.CRC32.compute(name);
			// A non-empty name only updates the stored CRC32; the name itself is not played.
			if (!string.IsNullOrEmpty(name) && this.playingAnimNameHash_ != animHash) {
				this.playingAnimNameHash_ = animHash;
			}

			var info = avatar.Anim.GetCurrentAnimatorStateInfo(0);
			// The jump happens only while the animator is still in the state last started by
			// playAnimation or playAnimationCrossFade; otherwise only the bookkeeping below runs.
			if (info.shortNameHash == this.playingAnimName_) {
				var clips = avatar.Anim.GetCurrentAnimatorClipInfo(0);
				// A state without a clip on layer 0 returns before the frame stamp, the spring
				// reset and the callback.
				if (clips == null || clips.Length == 0 || clips[0].clip == null) {
					return;
				}

				dynamicAccessoryCtrl_?.tryCallAnimEventOut(0f);
				avatar.Anim.play(info.nameHash, -1, 0.99999f); // 後方を拾うので、最終フレームの1つ前から再生する事で正常に再生してくれる
			}

			// The frame stamp makes IsAnimationUpdated false for the rest of this frame.
			this.playingAnimLastFrame_ = Time.frameCount;
			this.resetSplingManager();

			if (callBack != null) {
				this.setAnimationEndCallback(callBack);
			}
		}

		public void updateAnimation()
		{
			var avatar = this.Avatar;
			if (null == avatar) {
				return;
			}
			// A zero-step evaluation applies pending parameter and state changes without advancing
			// time.
			avatar.Anim?.Update(0f);
		}

		public void playAnimation(uint hashName, System.Action callBack, float normalizedTime = float.NegativeInfinity)
		{
			var alice_State_ListTable = Singleton<Alice_State_ListTableAccessor>.Instance;
			var src = alice_State_ListTable.getKeyFromHash(hashName);
			playAnimation(src, callBack, normalizedTime);
		}

		public void playAnimation(string name, System.Action callBack = null, float normalizedTime = float.NegativeInfinity)
		{
			// Same early exits as playAnimationEnd: an inactive object returns silently, and a
			// missing avatar calls back at once.
			if (!this.gameObject.activeInHierarchy) {
				return;
			}

			var avatar = this.Avatar;
			if (null == avatar) {
				callBack?.Invoke();
				return;
			}

			if (currentSetting_.EnableAutoWink) {
				avatar.requestAutoWink(name);
			}

			// The accessory out event fires before the state changes and the in event after it,
			// with the new start time.
			dynamicAccessoryCtrl_?.tryCallAnimEventOut(0f);

			// Zero-step updates on both sides of the play call evaluate the animator now instead
			// of waiting for its regular update.
			avatar.Anim.Update(0f);
			avatar.Anim.play(name, -1, normalizedTime);
			avatar.Anim.Update(0f);

			dynamicAccessoryCtrl_?.tryCallAnimEventIn(normalizedTime);

			// A hard play records a transition time of 0; the frame, CRC32 and Animator hash feed
			// IsAnimationUpdated, IsAnimationPlaying and playAnimationEnd.
			this.lastTransDuration_ = 0f;
			this.playingAnimLastFrame_ = Time.frameCount;
			this.playingAnimNameHash_ = PMath.CRC32.compute(name);
			this.playingAnimName_ = Animator.StringToHash(name);

			if (callBack != null) {
				this.setAnimationEndCallback(callBack);
			}

			// Spring managers are paused for one frame after every hard play.
			this.resetSplingManager();
		}

		/// <summary>
		/// Resolves the state name from the hash through the state list table, then cross-fades by
		/// name.
		/// </summary>
		public void playAnimationCrossFade(uint hashName, float transitionDuration, System.Action callBack, float normalizedTime = float.NegativeInfinity)
		{
			var alice_State_ListTable = Singleton<Alice_State_ListTableAccessor>.Instance;
			var src = alice_State_ListTable.getKeyFromHash(hashName);
			playAnimationCrossFade(src, transitionDuration, callBack, normalizedTime);
		}

		public void playAnimationCrossFade(string name, float transitionDuration, System.Action callBack = null, float normalizedTime = float.NegativeInfinity)
		{
			if (!this.gameObject.activeInHierarchy) {
				return;
			}

			var avatar = this.Avatar;
			if (null == avatar) {
				callBack?.Invoke();
				return;
			}

			// A transition of float.Epsilon or less is treated as a cut and also pauses the spring
			// managers; longer fades leave them running.
			if (transitionDuration <= float.Epsilon) {
				this.resetSplingManager();
			}
			// When a play call already happened this frame, or none ever did, the animator is
			// evaluated first so the state info read below is current.
			if (!IsAnimationUpdated) {
				avatar.Anim?.Update(0f);
			}
			this.playingAnimLastFrame_ = Time.frameCount;

			var info = avatar.Anim.GetCurrentAnimatorStateInfo(0);

			// Seconds become a fraction of the current state's length: 0.3 s over a 1.5 s state
			// gives 0.2. A zero-length state gives 0, a cut.
			var duration = info.length != 0f ? transitionDuration / info.length : 0f;

			dynamicAccessoryCtrl_?.tryCallAnimEventOut(0f);

			avatar.Anim.Update(0f);
			avatar.Anim.crossFade(name, duration, -1, normalizedTime);
			avatar.Anim.Update(0f);

			dynamicAccessoryCtrl_?.tryCallAnimEventIn(normalizedTime);

			this.lastTransDuration_ = transitionDuration;
			this.playingAnimNameHash_ = PMath.CRC32.compute(name);
			this.playingAnimName_ = Animator.StringToHash(name);

			// Called even with a null callback, which disposes the previous end handler, so an
			// earlier callback no longer fires after a cross-fade.
			this.setAnimationEndCallback(callBack);

			if (currentSetting_.EnableAutoWink) {
				avatar.requestAutoWink(name);
			}
		}

		/// <summary>
		/// Current end-callback subscription; disposed and replaced by every
		/// setAnimationEndCallback.
		/// </summary>
		private IDisposable handle_;

		private List<UniRx.IObservable<UniRx.Triggers.ObservableStateMachineTrigger.OnStateInfo>> obsCacheList_;

		private void setAnimationEndCallback(System.Action callback)
		{
			// Without state machine triggers the new callback is dropped, and the previous handler
			// stays in place.
			if (this.Avatar?.StateMachineTrigger == null) {
				return;
			}
			if (this.handle_ != null) {
				this.handle_.Dispose();
			}
			if (this.obsCacheList_ == null) {
				this.obsCacheList_ = new List<UniRx.IObservable<UniRx.Triggers.ObservableStateMachineTrigger.OnStateInfo>>();
			}
			// The cache list is reused across calls.
			this.obsCacheList_.Clear();
			foreach (var trigger in this.Avatar.StateMachineTrigger) {
				const int LAYER_INDEX = 0;
				// Each trigger gives two ways to finish on layer 0: entering a state named "end",
				// or a non-looping state reaching normalizedTime 1.
				this.obsCacheList_.Add(
					trigger.OnStateEnterAsObservable().Where(
						i => i.LayerIndex == LAYER_INDEX && i.StateInfo.IsName("end")
					)
				);
				this.obsCacheList_.Add(
					trigger.OnStateUpdateAsObservable().Where(
						i => i.LayerIndex == LAYER_INDEX && !i.StateInfo.loop && 1f <= i.StateInfo.normalizedTime
					)
				);
			}

			// Amb follows whichever source emits first and First takes one value, so the callback
			// runs at most once; the subscription is not tied to the game object and lasts until
			// the next call replaces it.
			this.handle_ = this.obsCacheList_.Amb().First().Subscribe(_ => {
				callback?.Invoke();
			});
		}

		/// <summary>
		/// タグを子Objectから探しリストにぶち込む
		/// </summary>
		/// <param name="target">child侍ち受け人</param>
		private List<Transform> getChildObjects<T>(Transform target)
		{
			// Recursive: each child's matching descendants are listed before the child itself, the
			// target itself is never included, and the component filter is applied at every level.
			var objList = new List<Transform>();
			for (int cnt = 0; cnt < target.childCount; ++cnt) {
				var item = target.GetChild(cnt);
				objList.AddRange(this.getChildObjects<T>(item));
				objList.Add(target.GetChild(cnt));
			}
			objList = objList
				.Where(i => i.GetComponent(typeof(T)) != null)
				.ToList();
			return objList;
		}

		public void setup(Dictionary<int, AvatarAssetsCache.BlendingParts> parts, Dictionary<string, AvatarAssetsCache.AttachmentParts> attaches, AvatarAnimation animMng, AvatarSetting setting)
		{
			// Empties the previous lists and drops references before reading the new parts.
			this.clear();
			this.animMng_ = animMng;
			this.currentSetting_ = setting;

			// Keys 1, 2 and 3 must be present for body, arm and leg; a missing key throws before
			// anything else is set.
			this.body_ = parts[1];
			this.arm_ = parts[2];
			this.leg_ = parts[3];
			this.attaches_ = attaches;
			this.shortWeaponList_ = new List<AvatarAssetsCache.AttachmentParts>();
			this.longWeaponList_ = new List<AvatarAssetsCache.AttachmentParts>();
			this.spAttackList_ = new List<AvatarAssetsCache.AttachmentParts>();
			this.accessoryList_ = new List<AvatarAssetsCache.AttachmentParts>();
			this.armAttachList_ = new List<AvatarAssetsCache.AttachmentParts>();
			this.legAttachList_ = new List<AvatarAssetsCache.AttachmentParts>();
			this.vernierList_ = new List<AvatarAssetsCache.AttachmentParts>();
			// Category strings are matched exactly; an attachment in any other category stays in
			// attaches_ but joins no list.
			foreach (AvatarAssetsCache.AttachmentParts att in this.attaches_.Values) {
				if (att.Category == "shortWeapon") {
					this.shortWeaponList_.Add(att);
				} else if (att.Category == "longWeapon") {
					this.longWeaponList_.Add(att);
				} else if (att.Category == "spSkill") {
					this.spAttackList_.Add(att);
				} else if (att.Category == "accessory") {
					this.accessoryList_.Add(att);
				} else if (att.Category == "armAttach") {
					this.armAttachList_.Add(att);
				} else if (att.Category == "legAttach") {
					this.legAttachList_.Add(att);
				} else if (att.Category == "vernier") {
					this.vernierList_.Add(att);
				}
			}
			// When several special attack parts carry PrefabSkinMeshs, the last one sets the sp
			// model lists.
			foreach (AvatarAssetsCache.AttachmentParts atAttachment in this.spAttackList_) {
				var psm = atAttachment != null ? atAttachment.Prefab.GetComponent<PrefabSkinMeshs>() : null;
				if (null != psm) {
					this.spModelMaterialList_ = psm.AllMaterial;
					this.spModelRendererList_ = psm.getAllRenderers();
				}
			}
			// One list per special attack, in spAttackList_ order and aligned with spComboList_,
			// holding each entry of ChildrenPrefab that lacks an SPComboObject.
			this.spObjExcludeSpComboList_ = new List<List<Transform>>();
			this.spComboList_ = new List<SpPartsSyncAnimController>(spAttackList_.Count);
			foreach (AvatarAssetsCache.AttachmentParts spAttackPrefab in this.spAttackList_) {
				this.spComboList_.Add(new SpPartsSyncAnimController(spAttackPrefab));
				var exObjectList = new List<Transform>();
				foreach (Transform child in spAttackPrefab.ChildrenPrefab) {
					var comboObj = child.gameObject.GetComponent<SPComboObject>();
					if (comboObj != null) {
						continue;
					}
					exObjectList.Add(child);
				}
				this.spObjExcludeSpComboList_.Add(exObjectList);
			}

			// Materials are collected before renderers, and both before setupHome, which reads
			// these lists.
			this.collectMaterials();
			this.collectRenderers();

			// Sync controller lists start empty and are filled only by setupBattle.
			this.shortWepSyncAnimMngList_ = new List<ShortWeaponPartsSyncAnimController>();
			this.longWepSyncAnimMngList_ = new List<LongWeaponPartsSyncAnimController>();
			this.armOptSyncAnimMngList_ = new List<OptionPartsSyncAnimController>();
			this.legOptSyncAnimMngList_ = new List<OptionPartsSyncAnimController>();
			this.vnrOptSyncAnimMngList_ = new List<OptionPartsSyncAnimController>();

			if (this.currentSetting_.isHomeMesh(AvatarSetting.BodyMeshFlag.Body)) {
				this.setupHome();
			}
			if (this.currentSetting_.isLoad(AvatarSetting.LoadPartsFlag.ArmOpt | AvatarSetting.LoadPartsFlag.LegOpt | AvatarSetting.LoadPartsFlag.ArmVer | AvatarSetting.LoadPartsFlag.LegVer | AvatarSetting.LoadPartsFlag.LongWep | AvatarSetting.LoadPartsFlag.ShortWep)) {
				this.setupBattle();
			}

			// Home and the enum's default value enable the accessory animators, and Organization
			// disables them; any other mode leaves them as they are.
			switch (setting.AcsMode) {
			case AvatarSetting.AccessoryMode.Home:
				setEnableAllAccessoryAnim(true);
				break;
			case AvatarSetting.AccessoryMode.Organization:
				setEnableAllAccessoryAnim(false);
				break;
			case default(AvatarSetting.AccessoryMode):
				setEnableAllAccessoryAnim(true);
				break;
			}
			this.isSetup_ = true;
		}

		private void collectRenderers()
		{
			// Lists are cleared and refilled in place, so references returned by the renderer
			// getters see the new contents.
			this.allRendererList_.Clear();
			this.bodyRendererList_.Clear();
			this.armRendererList_.Clear();
			this.legRendererList_.Clear();
			this.bodyRendererList_.AddRange(this.body_.SkinMesh.getRendererList());
			this.armRendererList_.AddRange(this.arm_.SkinMesh.getRendererList());
			this.legRendererList_.AddRange(this.leg_.SkinMesh.getRendererList());
			// Arm and leg attachments without a Mesh are skipped.
			this.armRendererList_.AddRange(this.armAttachList_?.Where((i) => i.Mesh != null).SelectMany((i) => i.Mesh.getAllRenderers()).ToList());
			this.legRendererList_.AddRange(this.legAttachList_?.Where((i) => i.Mesh != null).SelectMany((i) => i.Mesh.getAllRenderers()).ToList());
			this.allRendererList_.AddRange(this.bodyRendererList_);
			this.allRendererList_.AddRange(this.armRendererList_);
			this.allRendererList_.AddRange(this.legRendererList_);
			if (this.shortWeaponList_.Count > 0) {
				this.allRendererList_.AddRange(this.shortWeaponList_.SelectMany((i) => i.Mesh.getAllRenderers()));
			}
			if (this.longWeaponList_.Count > 0) {
				this.allRendererList_.AddRange(this.longWeaponList_.SelectMany((i) => i.Mesh.getAllRenderers()));
			}
			if (this.accessoryList_.Count > 0) {
				this.allRendererList_.AddRange(this.accessoryList_.SelectMany((i) => i.Mesh.getAllRenderers()));
			}
			// Special attack renderers come from SPComboObject for each part.
			foreach (AvatarAssetsCache.AttachmentParts part in this.spAttackList_) {
				this.allRendererList_.AddRange(SPComboObject.getAllRenderer(part));
			}
		}

		/// <summary>
		/// フィールドとアイテムでMaterialが重複しないのは確認済み
		/// </summary>
		private void collectMaterials()
		{
			// The all-skin, all-material and shader-info collections are cleared here, while the
			// short, long and accessory material lists are replaced only when their category is
			// non-empty.
			this.allSkinMaterialList_.Clear();
			this.allMaterialList_.Clear();
			this.materialShaderInfo_.Clear();
			// Materialここから
			this.bodyMaterialList_ = this.body_.SkinMesh.getMaterialList();
			this.legMaterialList_ = this.leg_.SkinMesh.getMaterialList();
			this.armMaterialList_ = this.arm_.SkinMesh.getMaterialList();
			// Each merge rebuilds the dictionary; a material instance id found in two parts makes
			// ToDictionary throw.
			this.materialShaderInfo_ = this.materialShaderInfo_.Concat(this.body_.SkinMesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
			this.materialShaderInfo_ = this.materialShaderInfo_.Concat(this.leg_.SkinMesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
			this.materialShaderInfo_ = this.materialShaderInfo_.Concat(this.arm_.SkinMesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
			if (this.shortWeaponList_.Count > 0) {
				this.shortWeaponMaterialList_ = this.shortWeaponList_.SelectMany((i) => i.Mesh.AllMaterial.Select(j => j).ToList()).ToList();
				foreach (var wep in this.shortWeaponList_) {
					this.materialShaderInfo_ = this.materialShaderInfo_.Concat(wep.Mesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
				}
			}
			if (this.longWeaponList_.Count > 0) {
				this.longWeaponMaterialList_ = this.longWeaponList_.SelectMany((i) => i.Mesh.AllMaterial.Select(j => j).ToList()).ToList();
				foreach (var wep in this.longWeaponList_) {
					this.materialShaderInfo_ = this.materialShaderInfo_.Concat(wep.Mesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
				}
			}
			if (this.accessoryList_.Count > 0) {
				this.accessoryMaterialList_ = this.accessoryList_.SelectMany((i) => i.Mesh.AllMaterial.Select(j => j).ToList()).ToList();
				foreach (var acs in this.accessoryList_) {
					this.materialShaderInfo_ = this.materialShaderInfo_.Concat(acs.Mesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
				}
			}
			if (this.bodyMaterialList_ != null) {
				this.allSkinMaterialList_.AddRange(this.bodyMaterialList_);
			}
			if (this.legMaterialList_ != null) {
				this.allSkinMaterialList_.AddRange(this.legMaterialList_);
			}
			if (this.armMaterialList_ != null) {
				this.allSkinMaterialList_.AddRange(this.armMaterialList_);
			}
			this.allMaterialList_.AddRange(this.allSkinMaterialList_);
			if (this.shortWeaponMaterialList_ != null) {
				this.allMaterialList_.AddRange(this.shortWeaponMaterialList_);
			}
			if (this.longWeaponMaterialList_ != null) {
				this.allMaterialList_.AddRange(this.longWeaponMaterialList_);
			}
			if (this.accessoryMaterialList_ != null) {
				this.allMaterialList_.AddRange(this.accessoryMaterialList_);
			}
			if (this.legAttachList_ != null) {
				foreach (AvatarAssetsCache.AttachmentParts part in this.legAttachList_) {
					if (part != null && part.AllMaterial != null) {
						this.allMaterialList_.AddRange(part.AllMaterial);
					}
				}
			}
			if (this.armAttachList_ != null) {
				foreach (AvatarAssetsCache.AttachmentParts part in this.armAttachList_) {
					this.materialShaderInfo_ = this.materialShaderInfo_.Concat(part.Mesh.getMaterialShaderInfo()).ToDictionary((value) => value.Key, (value) => value.Value);
					if (part != null && part.AllMaterial != null) {
						this.allMaterialList_.AddRange(part.AllMaterial);
					}
				}
			}
			foreach (AvatarAssetsCache.AttachmentParts part in this.spAttackList_) {
				this.allMaterialList_.AddRange(SPComboObject.getAllMaterial(part));
			}
			var homeRenderer = body_.Prefab.GetComponent<Core.Mesh.RelocatedSkinMeshPrefab>().Meshes;
			// Home face materials from the prefab's meshes join allMaterialList_, so the shader
			// setters reach them too.
			allMaterialList_.AddRange(homeRenderer.Where(i => i != null && i.name.Contains("face")).SelectMany(i => i.materials));
			var otherSkins = body_.Prefab.GetComponent<Core.Mesh.RelocatedSkinMeshPrefab>().OtherSkins;
			// homeFaceMtl_ comes from other skins whose names contain both "face" and "hom", and
			// only setsCheekColor reads it.
			homeFaceMtl_ = otherSkins.Where(i => i != null && i.name.Contains("face") && i.name.Contains("hom")).SelectMany(i => i.materials).ToArray();

			// A queue of -1 hands each material back to its shader's own queue; setupHome and
			// setAlphaBlend adjust it from there.
			foreach (var mat in this.allMaterialList_) {
				mat.renderQueue = -1;
			}
			// Shader names in transparentShader_g_ decide which list a material joins, and
			// setAlphaBlend treats the two lists differently.
			foreach (var mat in this.allMaterialList_) {
				if (transparentShader_g_.Contains(mat.shader.name)) {
					this.TransparentMaterials.Add(mat);
				} else {
					this.NonTransparentMaterials.Add(mat);
				}
			}
		}

		/// <summary>
		/// Returns null when there is no avatar or no node by that name.
		/// </summary>
		public GameObject getNodeObject(string name)
		{
			var avatar = this.Avatar;
			if (null == avatar) {
				return null;
			}
			var node = avatar.getCollectNode(name);
			if (null == node) {
				return null;
			}
			return node.gameObject;
		}

		public void setAnimSpeed(float speed)
		{
			var anim = this.BodyAnimator;
			if (null == anim) {
				return;
			}
			// Without an animator nothing is stored either, so getAnimSpeed keeps its old value.
			this.animSpeed_ = speed;
			anim.speed = this.animSpeed_;
			foreach (AvatarAssetsCache.AttachmentParts attach in this.armAttachList_) {
				attach.setAnimSpeed(this.animSpeed_);
			}
			foreach (AvatarAssetsCache.AttachmentParts attach in this.legAttachList_) {
				attach.setAnimSpeed(this.animSpeed_);
			}
			this.Avatar.AutoWinkSpeed = speed;
		}

		public float getAnimSpeed()
		{
			return this.animSpeed_;
		}

		public Vector3 getAvatarRootScale()
		{
			var avatar = this.Avatar;
			return avatar != null ? avatar.RootScale : Vector3.one;
		}

		public Vector3 getAvatarFaceScale()
		{
			var avatar = this.Avatar;
			return avatar != null ? avatar.FaceScale : Vector3.one;
		}

		/// <summary>
		/// The shadow object must carry a ShadowBase; otherwise avatarShadow_ becomes null and the
		/// shadow calls skip it.
		/// </summary>
		public void setShadow(GameObject shadow)
		{
			this.avatarShadow_ = shadow.GetComponent<ShadowBase>();
		}

		public void setAnimationEnable(bool flag)
		{
			this.Avatar.Anim.enabled = flag;
		}

		public void setPresetAmbientColor(string name)
		{
			var table = Singleton<AvatarambientcolorTableAccessor>.Instance;
			var color = table.getColor(name);
			if (color == null) {
				return;
			}
			// Uses the first three table values as r, g and b, with alpha 1.
			Color ambColor = new Color(color[0], color[1], color[2]);
			this.setCustomAmbientColor(ambColor);
		}

		public void setCustomAmbientColor(Color ambColor)
		{
			// Rim is the ambient color scaled by defaultRimColorRatio_g per channel: ambient (1,
			// 0.5, 0) gives a rim of about (0.235, 0.118, 0), alpha 1.
			Color rimColor = new Color(ambColor.r * defaultRimColorRatio_g, ambColor.g * defaultRimColorRatio_g, ambColor.b * defaultRimColorRatio_g);
			this.setAmbientColor(ambColor);
			this.setRimColor(rimColor);
			if (this.dynamicAccessoryCtrl_ != null) {
				this.dynamicAccessoryCtrl_.setAmbientColor(ambColor);
			}
		}

		public void setEnableAllAccessoryAnim(bool flag)
		{
			if (this.accessoryList_ == null) {
				return;
			}
			foreach (AvatarAssetsCache.AttachmentParts part in this.accessoryList_) {
				Animator[] animes = part.getAnimes();
				if (animes == null) {
					return;
				}
				foreach (Animator anim in animes) {
					anim.enabled = flag;
				}
			}
		}

		public void setActiveAccessoryHomeObj(bool active)
		{
			if (this.accessoryList_ == null) {
				return;
			}
			foreach (AvatarAssetsCache.AttachmentParts part in this.accessoryList_) {
				// Parts without AccessoryDataCluster are skipped.
				var cluster = part.Prefab.GetComponent<AccessoryDataCluster>();
				if (cluster != null) {
					cluster.setActiveHomeOnlyObject(active);
				}
			}
		}

		private const string HOMESHARDERNAME = "Alice/Alice_Toon_Line_01_Home";
		private const string PHANTOM_SHADER_SUFFIX_NAME = "Phantom";
		public const string HAIRSHADERNAME = "Alice/Alice_Toon_Line_Hair_01";

		/// <summary>
		/// 透明扱いするシェーダ名
		/// </summary>
		private static readonly HashSet<string> transparentShader_g_ =
			new HashSet<string> { "Common/SimpleGlasses", };

		/// <summary>
		/// Filled by collectMaterials; setAlphaBlend forces these to Transparent blend with cutoff
		/// 1.
		/// </summary>
		public List<Material> TransparentMaterials {
			get;
			private set;
		} = new List<Material>();

		public List<Material> NonTransparentMaterials {
			get;
			private set;
		} = new List<Material>();

		private AvatarAssetsCache.BlendingParts body_;

		private AvatarAssetsCache.BlendingParts arm_;

		private AvatarAssetsCache.BlendingParts leg_;

		private Dictionary<string, AvatarAssetsCache.AttachmentParts> attaches_;

		private List<AvatarAssetsCache.AttachmentParts> shortWeaponList_;

		private List<AvatarAssetsCache.AttachmentParts> longWeaponList_;

		private List<AvatarAssetsCache.AttachmentParts> spAttackList_;
		private AvatarAssetsCache.AttachmentParts spAtkAttach_;
		private SpAttackBody spAtkBody_;
		private LiveCameraUIObject[] spUIObjs_;
		private bool isSpRunning_ = false;
		private int currentSpIndex_ = -1;
		private SpAttackEvent.SpAttackEventCallback endSpProcessCache_;

		private List<AvatarAssetsCache.AttachmentParts> accessoryList_;

		private List<AvatarAssetsCache.AttachmentParts> armAttachList_;

		private List<AvatarAssetsCache.AttachmentParts> legAttachList_;

		private List<AvatarAssetsCache.AttachmentParts> vernierList_;

		/// <summary>
		/// Per special attack, the children hidden on ControlleOn and by abortSpSkill.
		/// </summary>
		private List<List<Transform>> spObjExcludeSpComboList_;

		private List<SpPartsSyncAnimController> spComboList_;

		private List<Material> bodyMaterialList_;

		private List<Material> armMaterialList_;

		private List<Material> legMaterialList_;

		private List<Material> allMaterialList_ = new List<Material>();

		private List<Material> allSkinMaterialList_ = new List<Material>();

		private List<Material> shortWeaponMaterialList_ = new List<Material>();

		private List<Material> longWeaponMaterialList_ = new List<Material>();

		private List<Material> accessoryMaterialList_ = new List<Material>();

		private List<Material> spModelMaterialList_;

		private List<Renderer> allRendererList_ = new List<Renderer>();

		private List<Renderer> bodyRendererList_ = new List<Renderer>();

		private List<Renderer> armRendererList_ = new List<Renderer>();

		private List<Renderer> legRendererList_ = new List<Renderer>();

		private List<Renderer> spModelRendererList_;

		/// <summary>
		/// Maps each material instance id to its shader name, merged from every part; read by
		/// isMatcapMaterial.
		/// </summary>
		private Dictionary<int, string> materialShaderInfo_ = new Dictionary<int, string>();

		private List<ShortWeaponPartsSyncAnimController> shortWepSyncAnimMngList_ = new List<ShortWeaponPartsSyncAnimController>();

		private List<LongWeaponPartsSyncAnimController> longWepSyncAnimMngList_ = new List<LongWeaponPartsSyncAnimController>();

		private List<OptionPartsSyncAnimController> armOptSyncAnimMngList_ = new List<OptionPartsSyncAnimController>();

		private List<OptionPartsSyncAnimController> legOptSyncAnimMngList_ = new List<OptionPartsSyncAnimController>();

		private List<OptionPartsSyncAnimController> vnrOptSyncAnimMngList_ = new List<OptionPartsSyncAnimController>();
		
		/// <summary>
		/// デバイス指定計測時使用。回転動作を完全に止めるフラグ。
		/// </summary>
		private bool ikLookAtFlag_ = false;

		/// <summary>
		/// デバイス指定計測時使用。見つめるObject。
		/// </summary>
		private GameObject lookAtObj_;

		private DynamicAccessoryController dynamicAccessoryCtrl_;

		private bool isSetup_;

		private AvatarSetting currentSetting_;
		private Material[] homeFaceMtl_ = null;
		private IDisposable cheekColorDisp_;

		private uint playingAnimNameHash_;

		private int playingAnimName_;

		/// <summary>
		/// Time.frameCount of the last play or end call; 0 until then.
		/// </summary>
		private int playingAnimLastFrame_;

		private float lastTransDuration_;

		private float animSpeed_ = 1f;

		private AvatarAnimation animMng_;

		private ShadowBase avatarShadow_;

		/// <summary>
		/// True once a play call has happened and at least one frame has passed: after a play at
		/// frame 100 it is false during frame 100 and true from 101.
		/// </summary>
		private bool IsAnimationUpdated {
			get { return 0 < playingAnimLastFrame_ && !((Time.frameCount - playingAnimLastFrame_) < 1); }
		}

		private void OnDestroy()
		{
			this.clear();
		}

		private void clear()
		{
			// Lists are cleared in place rather than replaced, except the sp model lists, which
			// are set to null; the running cheek tween and asyncHandle_ are disposed, and the
			// dynamic accessory controller is cleared and released.
			this.body_ = null;
			this.arm_ = null;
			this.leg_ = null;
			this.currentSetting_ = null;
			this.attaches_ = null;
			if (this.shortWeaponList_ != null) {
				this.shortWeaponList_.Clear();
			}
			if (this.longWeaponList_ != null) {
				this.longWeaponList_.Clear();
			}
			if (this.spAttackList_ != null) {
				this.spAttackList_.Clear();
			}
			if (this.accessoryList_ != null) {
				this.accessoryList_.Clear();
			}
			if (this.armAttachList_ != null) {
				this.armAttachList_.Clear();
			}
			if (this.legAttachList_ != null) {
				this.legAttachList_.Clear();
			}
			if (this.vernierList_ != null) {
				this.vernierList_.Clear();
			}
			if (this.bodyMaterialList_ != null) {
				this.bodyMaterialList_.Clear();
			}
			if (this.armMaterialList_ != null) {
				this.armMaterialList_.Clear();
			}
			if (this.legMaterialList_ != null) {
				this.legMaterialList_.Clear();
			}
			if (this.allMaterialList_ != null) {
				this.allMaterialList_.Clear();
			}
			if (this.allSkinMaterialList_ != null) {
				this.allSkinMaterialList_.Clear();
			}
			if (this.allRendererList_ != null) {
				this.allRendererList_.Clear();
			}
			if (this.bodyRendererList_ != null) {
				this.bodyRendererList_.Clear();
			}
			if (this.armRendererList_ != null) {
				this.armRendererList_.Clear();
			}
			if (this.legRendererList_ != null) {
				this.legRendererList_.Clear();
			}
			if (this.materialShaderInfo_ != null) {
				this.materialShaderInfo_.Clear();
			}
			if (this.shortWeaponMaterialList_ != null) {
				this.shortWeaponMaterialList_.Clear();
			}
			if (this.longWeaponMaterialList_ != null) {
				this.longWeaponMaterialList_.Clear();
			}
			if (this.accessoryMaterialList_ != null) {
				this.accessoryMaterialList_.Clear();
			}
			if (this.asyncHandle_ != null) {
				this.asyncHandle_.Dispose();
			}
			this.asyncHandle_ = null;
			if (this.cheekColorDisp_ != null) {
				this.cheekColorDisp_.Dispose();
			}
			this.cheekColorDisp_ = null;
			this.spModelMaterialList_ = null;
			if (this.spModelRendererList_ != null) {
				this.spModelRendererList_.Clear();
			}
			this.spModelRendererList_ = null;
			if (this.dynamicAccessoryCtrl_ != null) {
				this.dynamicAccessoryCtrl_.clear();
			}
			this.dynamicAccessoryCtrl_ = null;
		}

		private IDisposable asyncHandle_;
	}

}
