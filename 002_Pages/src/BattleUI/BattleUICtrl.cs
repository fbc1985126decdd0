/*
 * Builds and runs the battle heads-up display as one scene-wide instance. createBattleUI loads and
 * instantiates the prefab and publishes it as Instance. It then waits one frame to run
 * setupBattleUI while the damage pool is created in parallel. setup starts a coroutine that loads
 * icons, effects, lock cursors and snap mode before invoking its callback. Each Update turns
 * Escape into a pause request, recomputes visibility from player, area and battle state, and
 * applies per-type skill-button block counters kept in two reference-count dictionaries. It then
 * ticks the sub-widgets and consumes any pending pause or snap-mode request. removeBattleUI tears
 * the widgets down before destroying the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using BattleUI.Builder;
using BattleUI.Combo;
using BattleUI.CutIn;
using BattleUI.Fx;
using BattleUI.Fx.Pause;
using BattleUI.KeyBind.AssignIcon;
using BattleUI.Lock;
using BattleUI.UnitIcons;
using BattleSnapMode;
using Common;
using Common.Fx;
using Common.Fx.GlitchMonitor.OneShot;
using Common.UI;
using InputSystem;
using Timer;
using UI;
using Config;

namespace BattleUI {

/// <summary>
/// バトルUIコントローラ
/// </summary>
public class BattleUICtrl : MonoBehaviourEx
{
	//============================================================
	// ■プロパティ
	//============================================================
	public static BattleUICtrl Instance {
		// Set by createBattleUI and cleared in OnDestroy, so it is null before the prefab has
		// loaded and after removal.
		get { return _instance; }
	}
	/// <summary>
	/// Reset to true by every setupBattleUI call, including restart and stockRetry.
	/// </summary>
	public bool enableChangePlayer { get; set; }

	/// <summary>
	/// Mirrors isVisibleUI_, which updateVisibleUI recomputes every frame.
	/// </summary>
	public bool IsVisible {
		get { return isVisibleUI_; }
	}

	public UICombatButton CombatButton {
		get { return combatBtn_; }
	}
	public UIScore Score {
		get { return score_; }
	}
	public UIHPBar HpBar {
		get { return hpBar_; }
	}
	public UIStaminaBar StBar {
		get { return stBar_; }
	}
	public UIStatusIconCtrl StatusCtrl {
		get { return statusIconCtrl_; }
	}
	public UnitIcons.Manager UnitIcons {
		get { return unitIcons_; }
	}
	public UIDropItems DropItems {
		get { return dropItems_; }
	}
	public UICutInCtrl UICutInCtrl {
		get { return cutInCtrl_; }
	}
	public UICombo Combo {
		get { return combo_; }
	}
	public UILockCtrl LockCtrl {
		get { return lockCtrl_; }
	}
	public UIButtonCtrl ButtonCtrl {
		get { return this.btnCtrl_; }
	}
	public UITextures Textures {
		get { return this.textures_; }
	}
	public BattleFxFader Fader {
		get { return fader_; }
	}
	public BossStatus BossStatus {
		get { return bossStatus_; }
	}
	public UIOptionParam OptionParam {
		get { return optionParam_; }
	}
	public Root SnapModeRoot {
		get { return snapModeRoot_; }
	}

	// ----------------------------------------
	public bool IsEscTapped {
		// Returns false when no listener is wired, so Escape cannot request a pause in that case.
		get { return null != buttonListener_ && buttonListener_.IsEscapeKeyTapped(); }
	}

	/// <summary>
	/// Both the Escape check in Update and pause() rely on this. It requires a visible UI, a pause
	/// button not disabled through setEnablePauseButton, an existing offline battle, and a cut
	/// manager that is not waiting on a target's destruction.
	/// </summary>
	public bool IsEnablePause {
		get { return 
			IsVisible &&
			enablePause_ &&
			null != Battle.Instance &&
			false == Battle.Instance.IsOnlineMode &&
			false == Battle.Instance.CutMan.IsWaitTargetDestruction;
		}
	}

	private static readonly Vector3		invisiblePos_g			= new Vector3( -100000.0f, -100000.0f, 0.0f );

	/// <summary>
	/// Backing field of Instance, assigned from the static loader rather than in Awake.
	/// </summary>
	private static BattleUICtrl			_instance				= null;

	/// <summary>
	/// setVisible moves this root off-screen to hide the UI rather than deactivating it, so child
	/// state keeps running.
	/// </summary>
	[SerializeField] private RectTransform			battleUIVisShifter_			= default;
	[SerializeField] private RectTransform			importantMessageRoot_		= default;	// (UI:VirtualButton時用)スキル説明画面を最前面に出すためのUI move from ui message
	[SerializeField] private RectTransform			bgBottomRoot_				= default;
	[SerializeField] private BattleFxFader			fader_						= default;
	[SerializeField] private RectTransform			temporaryTrans				= default;
	[SerializeField] private Transform				productionTrans_			= default;
	[SerializeField] private CanvasGroup			headerCanvas_				= default;
	[SerializeField] private UIScore				score_						= default;
	[SerializeField] private UIHPBar				hpBar_						= default;
	[SerializeField] private UIStaminaBar			stBar_						= default;
	[SerializeField] private UITime					time_						= default;	// move from rttime
	[SerializeField] private UICombatButton			combatBtn_					= default;
	[SerializeField] private UIButtonEx				pauseBtn_					= default;
	[SerializeField] private UIButtonEx				snapModeBtn_				= default;
	[SerializeField] private UnitIcons.Manager		unitIcons_					= default;
	[SerializeField] private UIStatusIconCtrl		statusIconCtrl_				= default;
	[SerializeField] private UIDropItems			dropItems_					= default;	// ドロップアイテムをくるくる回す
	[SerializeField] private List<UISkillButton>	skillButtonList				= new List<UISkillButton>();
	[SerializeField] private UICutInCtrl			cutInCtrl_					= default;
	[SerializeField] private UICombo				combo_						= default;
	[SerializeField] private UIDamageCtrl			damageCtrl_					= default;
	[SerializeField] private UILockCtrl				lockCtrl_					= default;
	[SerializeField] private BossStatus				bossStatus_					= default;	// ボスHP
	[SerializeField] private UIVMediumStatus		vMediumStatus_				= default;
	[SerializeField] private UITargetChangeCtrl		targetChangeCtrl_			= default;
	[SerializeField] private UITargetArrows			arrows_						= default;
	[SerializeField] private GameObject				timeBase_					= default;
	[SerializeField] private GameObject				warningTime_				= default;
	[SerializeField] private Common.Fx.GlitchMonitor.OneShot.Handler damageGlitch_	= default;
	/// <summary>
	/// Remaps the raw damage strength passed to playDamageGlitchFx before the threshold test.
	/// </summary>
	[SerializeField] private AnimationCurve			damageGlitchCurve_			= default;
	[SerializeField] private UIInvActWarn			invActWarn_					= default;
	[SerializeField] private BGMInfoDisp			bgmInfo_					= default;
	[SerializeField] private Builder.Body			builder_					= default;	// レイアウト構築
	[SerializeField] private UIFlipHorizontal		leftHand_					= default;	// 左手モードの左右反転

	[SerializeField] private SystemButtonListener	buttonListener_				= default;	// エスケープキーのハンドリング用

	[SerializeField] private Common.UI.WindowAvoider[]	windowAvoider_			= default;
	/// <summary>
	/// Indexed in step with option flags: resetViewMode activates element i exactly when
	/// optionParam_ has flag i.
	/// </summary>
	[SerializeField] private GameObject[]	simpleOffObjs_			= default;

	[SerializeField] private Root	snapModeRoot_			= default;

	/// <summary>
	/// Seconds both skill explanation windows stay up after a newly deployed unit's UI becomes
	/// visible.
	/// </summary>
	private const float SKILL_ICON_POPUP_TIME = 2.5f;

	/// <summary>
	/// Compared against ActiveSkill.category in getSkillButtonColor; any other category yields no
	/// colour.
	/// </summary>
	private const int SHIELD_ACTIVE_SKILL	= 10;
	private const int SHIELD_SP_SKILL		= 11;
	private const int OFFENCE_ACTIVE_SKILL	= 20;
	private const int OFFENCE_SP_SKILL		= 21;
	private const int SUPPORT_ACTIVE_SKILL	= 30;

	public					bool				enableTapToSearch		= true;

	private readonly		UIButtonCtrl		btnCtrl_				= new UIButtonCtrl();
	private readonly		UITextures			textures_				= new UITextures();
	private readonly		UIOptionParam		optionParam_			= new UIOptionParam();	// ブレイブUIのオプション値

	private readonly		List<UnitBase>		activeUnits_			= new List<UnitBase>();
	/// <summary>
	/// Pending request read in Update: 0 means none, 1 a normal pause, 2 a pause that opens snap
	/// mode directly. pause() resets it to 0 before doing anything else.
	/// </summary>
	private					int					hasPauseRequest_		= 0;
	/// <summary>
	/// Raised when a unit is deployed for the first time and consumed the next time setVisible
	/// turns the UI on.
	/// </summary>
	private					bool				hasSkillWindowRequest_	= false;

	private					bool				enablePause_			= true;
	private					bool				isVisibleUI_			= true;

	/// <summary>
	/// True from the start of the pause effect until its completion callback, which blocks a second
	/// pause from starting meanwhile.
	/// </summary>
	public					bool				IsRunningPause			= false;

	/// <summary>
	/// Per-type block reference counts whose blocks show an X mark. Entries whose count is zero are
	/// removed during the per-frame pass in updateVisibleUI.
	/// </summary>
	private Dictionary<UISkillButton.SkillType, int>		blockDictWithXMark_	= new Dictionary<UISkillButton.SkillType, int>();
	/// <summary>
	/// Same reference counts for blocks shown without the X mark.
	/// </summary>
	private Dictionary<UISkillButton.SkillType, int>		blockDict_			= new Dictionary<UISkillButton.SkillType, int>();

	public static UniRx.IObservable<Unit> createBattleUI()
	{
		// Receives the WhenAll subscription made inside the load callback, so disposing the
		// returned stream also cancels a setup still in progress.
		var disp	= new SingleAssignmentDisposable();


		return Observable.Create<Unit>( obs => {
			// The outer observer is only signalled through the WhenAll chain below, so a null load
			// result or failed instantiation leaves the returned stream silent.
			var strm	= SceneResources.loadAsync<GameObject>("BattleUICtrl");

			return new CompositeDisposable(
			disp,
			strm.Subscribe( r => {
				if ( null == r ) return;

				var obj = Instantiate<GameObject>( r );
				if ( null == obj ) return;

				{
					// Parented to the Game object without keeping world position, and moved to
					// first sibling so it draws beneath later siblings.
					obj.transform.SetParent( Game.Instance.transform, false );
					obj.transform.SetAsFirstSibling();

					// Zero offsets stretch the rect to fill its anchors, and scale is reset to
					// one.
					var rtr	= obj.GetComponent<RectTransform>();
					if ( null != rtr ) {
						rtr.offsetMin	= Vector2.zero;
						rtr.offsetMax	= Vector2.zero;
						rtr.localScale	= Vector3.one;
					}
				}

				var uiCtrl	= obj.GetComponent<BattleUICtrl>();
				// Published before setup completes, so other code can already reach the instance
				// while the pool is loading.
				BattleUICtrl._instance	= uiCtrl;
				uiCtrl.enabled			= true;

				if ( null != uiCtrl ) {
					// setupBattleUI runs one Update frame after instantiation while createPool
					// runs alongside it.
					var streams = new UniRx.IObservable<Unit>[] {
						Observable.Do(
							Observable.DelayFrame(
												Observable.ReturnUnit(),
												1,
												FrameCountType.Update ),
							_ => uiCtrl.setupBattleUI()
						),
						uiCtrl.createPool(),
					};

					// WhenAll emits once both streams have completed; the result is mapped to Unit
					// and forwarded with completion to the outer observer.
					disp.Disposable	= Observable.WhenAll( streams )
												.Select( _ => Unit.Default )
												.Subscribe( obs );
				}
			})
			);
		} );
	}

	/// <summary>
	/// バトルUI変数の解放
	/// </summary>
	public static void removeBattleUI()
	{
		// onRemove tears down the sub-widgets first; the static reference itself is cleared by
		// OnDestroy when the object is destroyed.
		if ( null != BattleUICtrl._instance ) {
			BattleUICtrl._instance.onRemove();
			UnityEngine.Object.Destroy( BattleUICtrl._instance.gameObject );
		}
	}

	/// <summary>
	/// ワールド座標からキャンバス座標へ。
	/// </summary>
	public static Vector3 worldToCanvas( Vector3 position )
	{
		// HACK:セーフ
		var camera	= BattleCameraSwitcher.Instance?.CurrentCamera ?? BattleCameraCtrl.Instance?.getCameraComponent();
		// Without any camera, a far off-canvas point is returned so callers place the element out
		// of view.
		if ( camera == null ) {
			return new Vector3( 10000, 10000, 0 );
		}

		// Viewport x and y run from 0 to 1 across the screen, and z keeps the depth along the
		// camera's view.
		var pos_vs	= camera.WorldToViewportPoint( position );

		// Converts to a centred canvas space. For example, with a 1920 by 1080 root, viewport
		// (0.5, 0.5) maps to (0, 0) and (1, 1) maps to (960, 540).
		var baseRtr	= Game.Instance.rectTransform;
		return new Vector3(
			pos_vs.x * baseRtr.sizeDelta.x - baseRtr.sizeDelta.x * 0.5f,
			pos_vs.y * baseRtr.sizeDelta.y - baseRtr.sizeDelta.y * 0.5f,
			pos_vs.z
		);
	}

	/// <summary>
	/// 設置
	/// </summary>
	// ReSharper disable Unity.PerformanceAnalysis
	public void setup( Action onFinish )
	{
		// Completion is reported only through onFinish, once setupMain has loaded everything.
		StartCoroutine( setupMain( onFinish ) );
	}

	/// <summary>
	/// 表示モード
	/// </summary>
	public void setViewMode( bool isAssistMode )
	{
		// The Manual flag is the inverse of assist mode; resetViewMode then re-applies the
		// flag-indexed object visibility.
		optionParam_.setFlag( UIOptionParam.Flag.Manual, !isAssistMode );
		resetViewMode();
	}

	/// <summary>
	/// 表示モードを適応
	/// </summary>
	public void resetViewMode()
	{
		if ( simpleOffObjs_ != null ) {		// HACK:ヌル参照チェック
			for ( int ii = 0; ii < simpleOffObjs_.Length; ii++ ) {
				var obj	= simpleOffObjs_[ ii ];
				if ( obj != null ) {		// HACK:v1.0:strange???
					obj.SetActive( optionParam_.hasFlag( ii ) );	// インデックスと対応させたフラグを使用
				}
			}
		}
	}

	/// <summary>
	/// スキルが設定されているか
	/// </summary>
	public bool enableSkillWindow( UISkillButton.SkillType type )
	{
		// getSkillButton indexes the list directly, so a type outside the list throws instead of
		// reaching the null test.
		var btn	= getSkillButton( type );
		return (null != btn) && btn.enableSkillWindow();
	}

	/// <summary>
	/// スキル説明画面表示
	/// </summary>
	public void playSkillWindow( UISkillButton.SkillType type, bool isNotDemo=false )
	{
		var btn	= getSkillButton( type );
		// The button is always made visible; passing isNotDemo as true skips only the explanation
		// window.
		btn.setVisible( true );

		if ( false == isNotDemo ) {
			if ( btn.enableSkillWindow() ) {
				btn.playSkillWindow();
			}
		}
	}

	/// <summary>
	/// スキル説明画面、停止
	/// </summary>
	public void stopSkillWindow()
	{
		for ( int ii = 0; ii < skillButtonList.Count; ii++ ) {
			skillButtonList[ii].stopSkillWindow();	// NOTE:スキルウィンドウを強制で消す
		}
	}

	/// <summary>
	/// スキル説明画面表示によるスキルボタンのカラー
	/// </summary>
	public Color?	getSkillButtonColor( UISkillButton.SkillType type )
	{
		var btn	= getSkillButton( type );
		if ( null == btn ) {
			return null;
		}
		if ( null == btn.ActiveSkill ) {		// v1.1.0 「ビックリマーク付きでスキル発動が出来ないと表示されたまま放置されたらヌル参照エラーが発生する」への対応
			return null;
		}

		// The category picks the highlight colour. Support skills whose detail category matches
		// either listed name get green, and other support skills get blue.
		switch ( btn.ActiveSkill.category ) {
		case OFFENCE_ACTIVE_SKILL:		{ return BattleUtil.ColorPallet.shineYellowColor_g;	}
		case OFFENCE_SP_SKILL:			{ return BattleUtil.ColorPallet.shineBlueColor_g;	}
		case SUPPORT_ACTIVE_SKILL:		{
			if ( "acsk_top_rcv" == btn.ActiveSkill.DetailCategoryName ) {
											return BattleUtil.ColorPallet.shineGreenColor_g;
			}
			if ( "acsk_btm_rcv" == btn.ActiveSkill.DetailCategoryName ) {
											return BattleUtil.ColorPallet.shineGreenColor_g;
			}
											return BattleUtil.ColorPallet.shineBlueColor_g;
		}
		case SHIELD_ACTIVE_SKILL:		{ return BattleUtil.ColorPallet.shinePinkColor_g;	}
		case SHIELD_SP_SKILL:			{ return BattleUtil.ColorPallet.shineBlueColor_g;	}	// HACK:リソースチームのお指図。
		}
		// Any category not listed leaves the button without a highlight colour.
		return null;
	}

	/// <summary>
	/// ポーズボタンの有効状態を設定
	/// </summary>
	public void setEnablePauseButton( bool enable, bool isVisibleOnDisable=false )
	{
		// The stored flag takes the caller's value before isVisibleOnDisable is merged in. A
		// button can therefore stay shown while IsEnablePause is false.
		enablePause_	= enable;
		enable			|= isVisibleOnDisable;

		// Online battles never show the pause or snap buttons.
		if ( Battle.Instance.IsOnlineMode ) {
			enable = false;
		}

		pauseBtn_.gameObject.SetActive( enable );

		// The snap button is only touched while the snap-mode option is on; otherwise it keeps its
		// current active state.
		var isEnableBtlSnapMode	= Singleton<OptionParameters>.Instance.IsEnableBtlSnapMode;
		if ( isEnableBtlSnapMode.Value ) {
			snapModeBtn_.gameObject.SetActive( enable );
		}
	}

	/// <summary>
	/// ターゲットアロー
	/// </summary>
	public bool isActiveArrows()
	{
		return arrows_.isActive();
	}

	/// <summary>
	/// ターゲット変更時の変更後のUI状態調整。
	/// </summary>
	public void	changePlayerTarget( UnitBase player, TargetBase target )
	{
		for ( int ii = 0; ii < skillButtonList.Count; ii++ ) {
			// A null target passes null as the parent unit, so the resist icons are computed
			// without a target.
			skillButtonList[ii].setResistIcons( player, target?.parentUnit );
		}
	}

	/// <summary>
	/// プレイヤーが変更された場合には、ロック表示もリセットを行う
	/// </summary>
	public void resetPlayerTarget()
	{
		lockCtrl_.resetMainLockCursor();
	}

	/// <summary>
	/// スキルボタンリスト取得
	/// </summary>
	public List<UISkillButton>	getSkillButtonList()
	{
		return skillButtonList;
	}

	/// <summary>
	/// スキルボタンの取得.
	/// </summary>
	public UISkillButton	getSkillButton( UISkillButton.SkillType type )
	{
		// The enum value is the list index, so the button order in the inspector must match
		// SkillType.
		return	skillButtonList[ (int)type ];
	}

	/// <summary>
	/// (UI移疎対策)スキル説明画面、重要度表示を最前面に表示するための公開
	/// </summary>
	public RectTransform	getImportantMessageRoot()
	{
		return	importantMessageRoot_;
	}

	/// <summary>
	/// boss
	/// </summary>
	public RectTransform	getBgBottomRoot()
	{
		return	bgBottomRoot_;
	}

	/// <summary>
	/// スキルボタンのUI情報を取得
	/// </summary>
	public bool	isBlockSkillButtons( UISkillButton.SkillType type )
	{
		// Returns the button's IsEnable state directly.
		return	skillButtonList[ (int)type ].IsEnable;
	}

	/// <summary>
	/// UIの表示・非表示をﾘｸｴstする
	/// </summary>
	public void requestBlockActiveUI( UISkillButton.SkillType skillType, bool withXMark=false )
	{
		// A count is created at 1 on the first request and incremented after that, so nested
		// requests need the same number of frees before the button is released.
		if ( withXMark ) {
			if ( blockDictWithXMark_.TryGetValue( skillType, out var stockValue ) ) {
				blockDictWithXMark_[ skillType ]	= blockDictWithXMark_[ skillType ] + 1;
				return;
			}
			blockDictWithXMark_[ skillType ]	= 1;
			return;
		} else {
			if ( blockDict_.TryGetValue( skillType, out var stockValue ) ) {
				blockDict_[ skillType ]	= blockDict_[ skillType ] + 1;
				return;
			}
			blockDict_[ skillType ]	= 1;
		}
	}

	/// <summary>
	/// ブロックの解除
	/// </summary>
	public void requestFreeActiveUI( UISkillButton.SkillType skillType, bool withXMark=false )
	{
		if ( withXMark ) {
			// A free with no entry does nothing, and a count already at zero stays there, so
			// surplus frees cannot drive it negative.
			if ( blockDictWithXMark_.TryGetValue( skillType, out var stockValue ) ) {
				if ( stockValue <= 0 ) { return; }	// アンダーフローが発生するようなこだわりが無いので、0以下での解除は無視にする
				blockDictWithXMark_[ skillType ]	= blockDictWithXMark_[ skillType ] - 1;
			}
		} else {
			if ( blockDict_.TryGetValue( skillType, out var stockValue ) ) {
				if ( stockValue <= 0 ) { return; }	// アンダーフローが発生するようなこだわりが無いので、0以下での解除は無視にする
				blockDict_[ skillType ]	= blockDict_[ skillType ] - 1;
			}
		}
	}

	/// <summary>
	/// リクエスト状態から、ブロック状態の判断
	/// スキルボタンのnullもしくは、ｽｷﾙﾀｲﾌﾟが指定された場合に、そのタイプのRequestから、ブロック状態か判定
	/// </summary>
	public bool isRequestBlockActiveSkillUI( UISkillButton.SkillType? skillType=default(UISkillButton.SkillType?) )
	{
		// With a type, only that type's two counters are checked. Without one, any positive
		// counter in either dictionary means blocked. Example: a single X-mark request for First
		// gives true for First, false for Second and true for null.
		if ( skillType != null ) {
			if ( blockDictWithXMark_.TryGetValue( (UISkillButton.SkillType)skillType, out var stockValue ) ) {
				if ( 0 < stockValue ) {
					return true;
				}
			}
			if ( blockDict_.TryGetValue( (UISkillButton.SkillType)skillType, out var stockValue2 ) ) {
				if ( 0 < stockValue2 ) {
					return true;
				}
			}
			return false;	// スキルタイプにたいするカウンタは存在しない。
		} else {
			foreach( var elem in blockDictWithXMark_ ) {
				if ( 0 < elem.Value ) {
					return true;
				}
			}
			foreach( var elem in blockDict_ ) {
				if ( 0 < elem.Value ) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// すべてのブロック状態を解除（ﾘｾｯﾄ的な使い方）
	/// ※1.ﾊﾞｸﾞ非発生時には、ﾘｸｴｽﾄの解除呼び出しを行うことでカウントが0になるはずであるが、ﾊﾞｸﾞ発生時のﾘｶﾊﾞﾘの処置のため。
	/// </summary>
	public void blockRequestAllCancel()
	{
		// Keys are copied first because assigning through the indexer while enumerating Keys would
		// invalidate the enumerator. The zeroed entries are removed by the next per-frame pass
		// during battle.
		foreach( var key in blockDictWithXMark_.Keys.ToArray() ) {
			blockDictWithXMark_[ key ]	= 0;
		}
		foreach( var key in blockDict_.Keys.ToArray() ) {
			blockDict_[ key ]	= 0;
		}
	}

	/// <summary>
	/// スキルボタンの有効化の解除
	/// </summary>
	public void disableSkillButtons( UISkillButton.SkillType? type=default(UISkillButton.SkillType?), bool withXMark = false)
	{
		// A null type applies to every button; withXMark is only forwarded when disabling.
		if ( type == null ) {
			foreach( var button in skillButtonList ) {
				button.enableButton( false, withXMark );
			}
		} else {
			skillButtonList[ (int)type ].enableButton( false, withXMark );
		}
	}

	/// <summary>
	/// スキルボタンの有効化
	/// </summary>
	public void enableSkillButtons( UISkillButton.SkillType? type=default(UISkillButton.SkillType?) )
	{
		if ( type == null ) {
			foreach( var button in skillButtonList ) {
				button.enableButton( true );
			}
		} else {
			skillButtonList[ (int)type ].enableButton( true );
		}
	}

	/// <summary>
	/// スキルボタンの再起動
	/// </summary>
	public void restartSkillButtons()
	{
		foreach( var button in skillButtonList ) {
			button.restart();
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void reset()
	{
		// Combo is reached through its property, while the boss and medium status widgets use
		// null-conditional calls.
		Combo.reset();
		bossStatus_?.off();
		vMediumStatus_?.setup();
	}

	/// <summary>
	/// リスタート
	/// </summary>
	public void restart()
	{
		// restart and stockRetry run the same sequence and differ only in the unit icon hook they
		// call.
		this.setupBattleUI();
		this.reset();
		dropItems_?.reset();
		activeUnits_.Clear();
		unitIcons_.onRestart();
		targetChangeCtrl_.retry();

		restartSkillButtons();
	}

	/// <summary>
	/// ストックリトライ
	/// </summary>
	public void stockRetry()
	{
		this.setupBattleUI();
		this.reset();
		dropItems_?.reset();
		activeUnits_.Clear();
		unitIcons_.onStockRetry();
		targetChangeCtrl_.retry();

		restartSkillButtons();
	}

	/// <summary>
	/// ストックリトライ時 毎フレーム必要時の更新[アイコン取得中]
	/// </summary>
	public void	updateStockRetry()
	{
		unitIcons_.updateStockRetry();
	}

	/// <summary>
	/// bossStatusを表示
	/// </summary>
	public void showBossStatus()
	{
		bossStatus_.show();
		vMediumStatus_.hide();
	}

	/// <summary>
	/// vMediumStatusを表示
	/// </summary>
	public void showVMediumStatus( VMediumCtrl target )
	{
		vMediumStatus_.show( target );
	}

	/// <summary>
	/// vMediumStatusにダメージを表示
	/// </summary>
	public void playVMediumStatusDamage()
	{
		vMediumStatus_.playDamage();
	}

	/// <summary>
	/// プレイヤーを切り替える
	/// </summary>
	public void onPlayerChange( int nextPlayerId, int prevPlayerId )
	{
		changeUnitButton( nextPlayerId, prevPlayerId );
		reloadIcons();
	}

	/// <summary>
	/// バトル時間リセット
	/// </summary>
	public void resetTime( float time=0.0f ) { setTime( time ); }

	/// <summary>
	/// バトル時間設定
	/// </summary>
	public void setTime( float time ) {
		// Fractional seconds are floored, so 59.9 is shown as 59.
		time_?.setCurrentTime( Mathf.FloorToInt( time ) );
	}

	/// <summary>
	/// ターゲット切り替えコールバック設定
	/// </summary>
	public void setSwitchTarget( Action callback )
	{
		combatBtn_.setOnClick( callback );
	}

	/// <summary>
	/// ダメージの発生
	/// </summary>
	public void emitDamageValue( Vector3 world, float value, UIDamageCtrl.Type type=UIDamageCtrl.Type.Normal, Resist.Type weakness=Resist.Type.Normal )
	{
		damageCtrl_.emit( world, value, type, weakness );
	}
	public void emitDamageValue( Transform target, float value, UIDamageCtrl.Type type=UIDamageCtrl.Type.Normal, Resist.Type weakness=Resist.Type.Normal, uint seed=0u, byte? attr=default )
	{
		damageCtrl_.emit( target, value, type, weakness, seed, attr );
	}

	/// <summary>
	/// ダメージグリッチ
	/// </summary>
	public void playDamageGlitchFx( float pow )
	{
		// Devices in the Hi memory class skip the damage glitch entirely.
		if ( AppInfo.MemorySizeType.Hi == AppInfo.SystemMemorySizeType ) { return; }

		// The curve output is thresholded: results at or below 0.01 fire nothing, so a curve
		// returning 0 for small hits suppresses the glitch for them.
		pow = damageGlitchCurve_.Evaluate( pow );
		if ( 0.01f < pow ) {
			damageGlitch_.shot( pow );
		}
	}

#region	// リファクタ
	/// <summary>
	/// ヘッダーのアルファ設定
	/// </summary>
	public void	setHeaderAlpha( float alpha )
	{
		if ( null != headerCanvas_ ) {
			headerCanvas_.alpha = alpha;
		}

		// ﾎﾞｽ行動予告演出中で無かったらﾎﾞｽHPﾃﾞﾙﾀ表示地点を変える
		bossStatus_.setTutorialPosition( 0.0f >= alpha );
	}
#endregion	// リファクタ
	/// <summary>
	/// 戦闘を一時停止
	/// </summary>
	public void pauseBattle()
	{
		// A request is recorded only while no pause effect is running and app time is not paused;
		// the next Update consumes it.
		if ( !IsRunningPause && !AppTime.Instance.IsPause ) {
			hasPauseRequest_		= 1;
		}
	}
	
	/// <summary>
	/// スナップモードへ移行
	/// </summary>
	public void gotoSnapMode()
	{
		var isEnableBtlSnapMode	= Singleton<OptionParameters>.Instance.IsEnableBtlSnapMode;
		if ( !isEnableBtlSnapMode.Value ) {
			return;
		}

		if ( !IsRunningPause && !AppTime.Instance.IsPause ) {
			// Code 2 makes the next pause open snap mode directly.
			hasPauseRequest_		= 2;
		}
	}
	
	/// <summary>
	/// ポーズ要求フラグを折る
	/// </summary>
	public void resetPauseFlag()
	{
		hasPauseRequest_ = 0;
	}

	/// <summary>
	/// 危険方向の表示
	/// </summary>
	public void playDanger( Vector3 pos )
	{
		if ( arrows_ != null ) {
			arrows_.playDenger( pos );
		}
	}

	/// <summary>
	/// 指定方向(左右)のターゲットを見る
	/// </summary>
	public bool lookSideTarget( UITargetArrows.Zone zone )
	{
		if ( arrows_ != null ) {
			// Targets are refreshed before handling the click unless the out-lock option flag is
			// set.
			if ( !optionParam_.HasFlagOutLock ) {
				arrows_.updateTarget();
			}
			return arrows_.onClick( zone );
		}
		return false;
	}

	/// <summary>
	/// 制限時間警告ONを設定
	/// </summary>
	public void	setTimeWarningActive( bool isActive )
	{
		// Acts only on an actual change; the timer base and the warning swap so that only one of
		// them is active.
		if ( null != warningTime_ && warningTime_.activeSelf != isActive ) {
			if ( null != timeBase_ ) { timeBase_.SetActive( !isActive ); }
			warningTime_.SetActive( isActive );
		}
	}

	/// <summary>
	/// 無効アクション警告を表示する。
	/// </summary>
	public void showInvActWarn()
	{
		invActWarn_.show();
	}

	/// <summary>
	/// 無効アクション警告を非表示にする。
	/// </summary>
	public void hideInvActWarn()
	{
		invActWarn_.hide();
	}

	/// <summary>
	/// オプション変更
	/// </summary>
	public void resetOptionParam()
	{
		var options	= Singleton<OptionParameters>.Instance;
		// Option values are copied first, so resetViewMode and the layout build below see the new
		// settings.
		optionParam_.updateFromOption();
		resetViewMode();

		// In arrange mode the layout is built with false and the left-hand flip is undone, so
		// editing works on the original orientation. Otherwise the layout is built with true and
		// the flip is applied afterwards.
		if ( options.IsBattleUIArrange.Value ) {
			// 編集モード
			targetChangeCtrl_.reflesh( false );
			leftHand_.original();
			builder_.build( false );
		} else {
			builder_.build( true );

			// ロック表示とSWは表示が消える場合があるので、現在のオプションをチェック
			targetChangeCtrl_.refleshOption();

			// 左手モード： build()で最後に呼んだほうが変なガタがなくなる
			var isLeftHand = ( options.BattleUILayout.Value == 1 );
			if ( isLeftHand ) {
				leftHand_.arrange();
			} else {
				leftHand_.original();
			}
		}

		// バーチャルボタンのキーコンフィグ表示リフレッシュ。リフレッシュした際に、キーコンフィグのVirtualButtonの位置情報の再送信を行う
		ServiceLocator<KeyBind.AssignIcon.Manager>.Instance.refresh();
	}

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		this.IsRunningPause	= false;
	}


	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Time step taken from the Timer statics and used only for the invalid-action warning.
		var deltaTime = Timer.Statics.fixedDeltaT();

		// Escape only records a request; it is acted on at the end of this same Update, after
		// visibility has been refreshed.
		if ( IsEnablePause ) {
			if ( IsEscTapped ) {
				pauseBattle();
			}
		}

		updateVisibleUI();
		bossStatus_.update();
		vMediumStatus_.update();
		targetChangeCtrl_.update();
		invActWarn_.update( deltaTime );
		unitIcons_.update();

		// pause() clears the request itself, so each request is acted on at most once.
		if ( hasPauseRequest_ != 0 ) {
			this.pause( hasPauseRequest_ == 2 );
		}
	}

#region	// デバッグ
	[System.Diagnostics.Conditional( "UNITY_EDITOR" )]
	private void debugKey()
	{
	}
#endregion

	/// <summary>
	/// 破棄
	/// </summary>
	private void OnDestroy()
	{
		// Stops setupMain if the object is destroyed mid-load.
		StopAllCoroutines();

		_instance = null;
	}

	/// <summary>
	/// 可視状態設定
	/// </summary>
	private void setVisible( bool enable )
	{
		// The early return keeps the skill refresh and BGM cancel from repeating every frame while
		// visibility is unchanged.
		if ( isVisibleUI_ == enable ) return;
		isVisibleUI_ = enable;

		battleUIVisShifter_.localPosition = enable ? new Vector2( 0.0f, 0.0f ) : new Vector2( 43322.0f, 32123.0f );	// 画面外に投げる。

		if (enable)
		{
			// On becoming visible, the current player's skills are re-applied to the buttons,
			// since the player may have changed while the UI was hidden.
			var player = UnitManager.Instance.getCurrentPlayer();
			if ( null != player ) {
				var skillCtrl	= player.SkillCtrl;
				if ( null != skillCtrl ) {
					skillCtrl.applySkillButton();
				}
			}

			// スキル説明画面出す
			if ( hasSkillWindowRequest_ ) {
				hasSkillWindowRequest_ = false;
				playSkillWindowOnChange();
			}

			bgmInfo_.cancelForce();
		}
	}

	private void updateBlockUI( ref Dictionary<UISkillButton.SkillType, int> dic, bool withXMark )
	{
		// Keys are copied so entries can be removed inside the loop. Values are copied in the
		// dictionary's enumeration order and matched to keys by index. A non-zero count disables
		// the button, while a zero count re-enables it and drops the entry.
		var keys	= dic.Keys.ToArray();
		int[]	values	= null;

		for( var elemIndex = 0; elemIndex < keys.Length; elemIndex++ ) {
			// 遅延初期化（KeyとValueが厳密に対応していることを期待した、Dictionary.Value値を貰う雑コードとなっている。）
			if ( values == null ) {
				values	= dic.Values.ToArray();
			}
			var value	= values[ elemIndex ];
			if ( value != 0 ) {
				disableSkillButtons( keys[ elemIndex ], withXMark );
			} else {
				enableSkillButtons( keys[ elemIndex ] );
				dic.Remove( keys[ elemIndex ] );
			}
		}
	}

	/// <summary>
	/// 可視状態更新
	/// </summary>
	private void updateVisibleUI()
	{
		// Outside battle every counter is zeroed; the entries themselves are removed by
		// updateBlockUI once the battle resumes.
		if ( !Battle.Instance.IsinBattle ) {
			blockRequestAllCancel();
		} else {		// DictionaryがIsinBattle中はブロック状態の維持を対象としていのと、clear()起因とした不具合を避けるための処理。なのでfalse時は解除をかけるようにしている。
			// The plain dictionary runs first, so for a type present in both, the X-mark
			// dictionary's enable or disable is the last call that frame.
			updateBlockUI( ref blockDict_, false );
			updateBlockUI( ref blockDictWithXMark_, true );
		}

		// The UI is hidden when there is no manager or player, while a player change runs, without
		// a skill controller, during a special skill, or during resurrection.
		var mgr	= UnitManager.Instance;
		if ( null != mgr ) {
			if ( mgr.isExecChangePlayer ) {
				this.setVisible( false );
				return;
			}

			var player	= mgr.getCurrentPlayer();
			if ( null == player || null == player.SkillCtrl || player.SkillCtrl.IsExecSpSkill ) {	// プレイヤーの取得やスキルコントローラが取得できない場合も表示は止める
				this.setVisible( false );
				return;
			}
			if ( null != player && player.MainCtrl.IsExecResurrect ) {
				this.setVisible( false );
				return;
			}
		} else {
			this.setVisible( false );
			return;
		}

		var mgrArea	= Battle.Instance?.AreaMan;		// v1.8 チュートリアルで、使用しないように元から判定されていたものだった、条件式が抜けていた。
		// The UI is also hidden without an area manager or while the area is not in action; only
		// when every check passes does it become visible.
		if ( null != mgrArea ) {
			if ( !mgrArea.IsInAction ) {
				this.setVisible( false );
				return;
			}
		} else {
			this.setVisible( false );
			return;
		}

		this.setVisible( true );
	}

	/// <summary>
	/// ターゲットジャンプ時のスキルアイコンでスキル説明表示
	/// </summary>
	private void	playSkillWindowOnChange()
	{
		const float		SKILL_ICON_POPUP_TIME2		= SKILL_ICON_POPUP_TIME;
		// The First and Second buttons each show their explanation for the shared popup time.
		var btn1	= getSkillButton( UISkillButton.SkillType.First );
		if ( null != btn1 ) {
			btn1.playSkillWindow( SKILL_ICON_POPUP_TIME2 );
		}

		var btn2	= getSkillButton( UISkillButton.SkillType.Second );
		if ( null != btn2 ) {
			btn2.playSkillWindow( SKILL_ICON_POPUP_TIME2 );
		}
	}

	/// <summary>
	/// 設定
	/// </summary>
	private void setupBattleUI()
	{
		// ----------------------------------------
		// UI位置を戦闘開始時にビルドし直す
		// ----------------------------------------
		if ( false == builder_.IsInit ) {
			// Builder and left-hand setup run only once; later calls from restart or stockRetry
			// reuse them.
			builder_.setup();
		}

		// ----------------------------------------
		// buildしてる間に見えてしまうのでとりあえず非表示にしておく
		// ----------------------------------------
		this.setVisible( false );
		// The time warning is cleared so a new battle starts with the normal timer display.
		this.setTimeWarningActive( false );

		// ----------------------------------------
		// オプションの左手モードを反映する
		// ----------------------------------------
		if ( false == leftHand_.IsSetuped ) {
			leftHand_.setup();
		}

		// ----------------------------------------
		// リスト操作準備
		// ----------------------------------------
		this.resetOptionParam();

		btnCtrl_.addActionButton( combatBtn_.Button );
		btnCtrl_.addActionButton( pauseBtn_ );
		btnCtrl_.addActionButton( snapModeBtn_ );

		// ボタンタップ
		pauseBtn_.onClick.AddListener( pauseBattle );
		snapModeBtn_.onClick.AddListener( gotoSnapMode );
		var battleInput	= BattleInput.Instance;
		battleInput?.setupButton( pauseBtn_, pauseBattle, BattleInput.ButtonType.Pause );
		battleInput?.setupButton( snapModeBtn_, gotoSnapMode, BattleInput.ButtonType.Snap );

		resetTime();

		score_.reset();
		combo_.setup();
		bossStatus_.off();
		vMediumStatus_.hide();
		activeUnits_.Clear();
		// The pause button starts enabled only in offline battles.
		setEnablePauseButton( !Battle.Instance.IsOnlineMode, false );

		hpBar_.setup();	// 初期化時にはMaxでリセットする

		// ※戦闘開始時のスキルボタンの表示状態はOFFにする
		var skill01	= getSkillButton( UISkillButton.SkillType.First );
		// Both skill buttons start hidden; playSkillWindow makes them visible again later.
		skill01.setVisible( false );
		var skill02	= getSkillButton( UISkillButton.SkillType.Second );
		skill02.setVisible( false );

		var player	= UnitManager.Instance.getCurrentPlayer();
		if ( null != player ) {
			hpBar_.reset( player.getHitPoint(), player.getHitPointRatio() );

			var action	= player.ActionCtrl;
			if ( null != action ) {
				// The closure captures this player, and the attack fires only while that player is
				// still current, so the button does nothing for a unit switched away from.
				setSwitchTarget( () =>
				{
					if ( UnitManager.Instance.isCurrentPlayer( player ) ) {
						action.attack();
					}
				} );
			}
		}

		enableChangePlayer	= true;

		enableTapToSearch	= true;
	}

	/// <summary>
	/// ユニットボタン切り替え
	/// </summary>
	private void changeUnitButton( int nextPlayerIdx, int prevPlayerIdx )
	{
		// unitIcons_ returns the unit now deployed, or null.
		var changedPlayer	= unitIcons_.changeUnitButton( nextPlayerIdx, prevPlayerIdx );

		// 出撃リスト追加
		if ( null != changedPlayer ) {
			// Only a unit's first deployment queues the skill window; switching back to an already
			// active unit does not.
			if ( !activeUnits_.Contains( changedPlayer ) ) {
				activeUnits_.Add( changedPlayer );

				// スキル説明画面出す
				hasSkillWindowRequest_ = true;
			}
		}
	}

	/// <summary>
	/// UIのアイコン類のリロードを行う（プレイヤー変更や、回復によって、HPが変わった際に呼び出される）
	/// </summary>
	private void	reloadIcons()
	{
		// プレイヤーのHPは、プレイヤー変更時にしか変化しないので、移動しておく。
		var unit	= UnitManager.Instance.getCurrentPlayer();
		// The HP bar is reset from the new current player's hit points and ratio.
		this.hpBar_.reset( unit.getHitPoint(), unit.getHitPointRatio() );

		// 状態異常リロード
		this.cutInCtrl_.reload();
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	private void pause( bool directSnapMode )
	{
		hasPauseRequest_ = 0;
		// The request is dropped silently when the UI is hidden, the header is fully transparent,
		// or the battle is exiting.
		if ( !isVisibleUI_ || headerCanvas_.alpha <= 0.0f || Battle.Instance.IsExit ) {
			return;
		}

		// ポーズ禁止時
		if ( !IsEnablePause ) {
			// When pausing is disallowed, a cancel sound plays instead.
			Sound.Player.playSE( "system_dialog_push_cancel" );
			return;
		}

		// エフェクト再生中は受け付けない
		if ( false == BattleFxCtrl.Instance.isFinishFx() ) return;

		// 二重ポーズ防止
		if ( IsRunningPause ) {
			return;
		}

		// エフェクト再生
		IsRunningPause = true;
		// BGM is paused and the key icons forced visible before the pause effect starts;
		// IsRunningPause is cleared only in the effect's completion callback.
		BattlePause.pauseBGM();		// ポーズ前にBGMを止める
		ServiceLocator<KeyBind.AssignIcon.Manager>.Instance.forceVisible();	// ポーズ時に必ずバーチャルパッドを押したかのと同様に、表示する。
		BattleFxCtrl.Instance.startFx
		(
			BattleFxCtrl.FxType.Pause,
			new BattlePause.FxParam( directSnapMode ),
			null,
			true,
			true,
			() => {
				IsRunningPause = false;
			}
		);
	}
	
	/// <summary>
	/// 後始末
	/// </summary>
	private void onRemove()
	{
		// Each widget is null-checked before its teardown call, and the active unit list is
		// cleared last.
		if ( unitIcons_		!= null )	unitIcons_.onRemove();
		if ( fader_			!= null )	fader_.onRemove();
		if ( damageCtrl_	!= null )	damageCtrl_.onRevemo();
		if ( dropItems_     !=null )	dropItems_.onRemove();
		if ( cutInCtrl_     !=null )	cutInCtrl_.forceCutOut();	// カットインの削除
		if ( combo_         !=null )	combo_.reset();
		if ( lockCtrl_		!=null )	lockCtrl_.onRemove();
		if ( targetChangeCtrl_ != null ) { targetChangeCtrl_.reset(); }
		if ( bossStatus_    !=null )	bossStatus_.clear();
		if ( vMediumStatus_ !=null )	vMediumStatus_.hide();
		if ( arrows_		!=null )	arrows_.onRemove();
		if ( skillButtonList!=null ) {
			for ( int ii = 0; ii < skillButtonList.Count; ii++ ) {
				var button = skillButtonList[ii];
				if ( null != button ) {
					button.onRemove();
				}
			}
		}
		if ( textures_		!=null )	textures_.onRemove();
		if ( btnCtrl_       !=null )	btnCtrl_.onRemove();

		activeUnits_.Clear();
	}

	/// <summary>
	/// バトル中に使用するUIの生成
	/// 
	/// ※各UIパーツが生成した独自のリソースを使用して小ロスぽくならないために修正。
	/// </summary>
	private UniRx.IObservable<Unit> createPool()
	{
		// The damage popup setup stream is obtained right away; each value it emits is forwarded
		// as Unit, along with its error and completion.
		var strm1		= damageCtrl_.setup( temporaryTrans );

		return Observable.Create<Unit>( obs => {

			return strm1.Subscribe( _ => obs.OnNext( Unit.Default ), obs.OnError, obs.OnCompleted );
		} );
	}


	/// <summary>
	/// 設置処理
	/// </summary>
	private IEnumerator setupMain( Action onFinish )
	{
		// ----------------------------------------
		// --- 事前読み込み ---
		// ----------------------------------------
		this.enableTapToSearch = true;

		// Icon textures load first; the coroutine polls each frame until the load stream emits
		// once.
		var isLoading	= true;
		textures_.loadAllUnitIcons( UITextures.LoadType.BattleInit ).Subscribe( _ => {
			isLoading	= false;
		} ).AddTo( this );

		while ( isLoading ) {
			yield return null;
		}

		// ----------------------------------------
		// --- 初期化 ---
		// ----------------------------------------
		unitIcons_.setup();

		cutInCtrl_.gameObject.SetActive( true );	// いきなりCutSetup()呼ぶとObjectingの不具合で1フレーム目で描かれるのでちらつく
		cutInCtrl_.setup();

		targetChangeCtrl_.setup();

		for ( int ii = 0 ; ii < skillButtonList.Count ; ii++ ) {
			skillButtonList[ii].setup();
		}

		// The effect controller's creation is awaited before it is reparented under
		// productionTrans_.
		yield return BattleFxCtrl.create();
		BattleFxCtrl.Instance.transform.SetParent( productionTrans_, false );

		// オフスクリーン
		BattleCameraCtrl.Instance.setupOffScreenRenderer( this.transform );

		// 敵ロック
		lockCtrl_.setup( temporaryTrans );
		// Waits each frame until the lock cursor resources report their load requests as complete.
		while ( false == lockCtrl_.isLoadRequestComplete() ) {
			yield return null;
		}

		// スナップモード
		snapModeRoot_.setup();

		// リセット
		var player	= UnitManager.Instance.getCurrentPlayer();
		player?.SkillCtrl?.applySkillButton();	// シーン遷移をまたぐようなロード期間にプレイヤーが変わる場合もあるので、こちらを行う。
		// The starting player counts as already deployed, so changing back to it later does not
		// queue the skill window.
		activeUnits_.Add( player );

		bgmInfo_.gameObject.SetActive( false );

		// Runs only after every load above has finished.
		onFinish?.Invoke();
	}

	/// <summary>
	/// BGMのタイトルとアルバム名を入れ替える演出を行う
	/// </summary>
	public void	setDispBGMInfo( string bgmId = null, float delay = 0.0f )
	{
		// Nothing is shown when no display is wired or a comm talk is running.
		if ( null == bgmInfo_ ) { return; }
		var comm	= Battle.Instance.CommTalk;
		if ( null != comm && comm.IsRunning ) { return; }	// コミュトーク中は表示しない

		// nullの場合はデフォルトの送られてきたBGM情報
		var nowBgmId	= bgmId ?? Battle.Instance.WaveMan.RequestStartBGMId;

		var musicTable	= Singleton<MusicTableAccessor>.Instance;
		var messageTable = Singleton<MessageTableAccessor>.Instance;
		// The music table returns message keys. An empty or missing name stays empty, and any
		// other name is resolved through the message table.
		var titleName	= musicTable.getTitleName( nowBgmId );		if ( string.IsNullOrEmpty( titleName ) ) { titleName = string.Empty; } else { titleName	= messageTable.getMessage( titleName );		}
		var album		= musicTable.getAlbumName( nowBgmId );		if ( string.IsNullOrEmpty( album ) ) { album = string.Empty; } else { album	= messageTable.getMessage( album );		}

		bgmInfo_.setup( titleName, album );
		bgmInfo_.requestDisp( delay );
	}
}

}
