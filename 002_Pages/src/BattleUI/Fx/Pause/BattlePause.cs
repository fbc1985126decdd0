/*
 * Pause window for battles. setup fills the area, mission and clear-condition displays for online
 * or offline play. play then blurs the background, freezes app time when offline, disables player
 * control and can open the snap view directly. Closing goes through toGame, which resumes BGM,
 * time and input, hides the object and calls end. Retire and retry instead run a battle effect
 * whose finish callback restarts time and hands the request to Battle. Update polls each frame for
 * battle clear, a pending close and the Esc tap, so an Esc close is applied on the following
 * frame.
 */
namespace BattleUI.Fx.Pause
{
	using System;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using UniRx;

	/// <summary>
	/// ポーズウインドウ.
	/// </summary>
	public class BattlePause : BattleFxWindowBase
	{
		/// <summary>
		/// パラメータ.
		/// </summary>
		public class FxParam : Fx.FxParam
		{
			/// <summary>
			/// 処理直接Myビューモードフラグ.
			/// </summary>
			public bool DirectSnapMode { get; private set; }
			/// <summary>
			/// play reads DirectSnapMode to decide whether to open the snap view straight after the
			/// pause window appears.
			/// </summary>
			public FxParam(bool directSnapMode)
				: base( new string[0] )
			{
				DirectSnapMode = directSnapMode;
			}
		}


		#region exports
		[SerializeField]
		private UI.UITextEx		areaNo_		= null;
		[SerializeField]
		private TogglePair[]	areaToggles_	= null;
		[SerializeField]
		private ClearConditions	conditions_		= null;

		[SerializeField]
		private GameObject		rewardRoot_		= null;
		[SerializeField]
		private GameObject		noMissRoot_		= null;
		[SerializeField]
		private DropItem.ContentRoot	noMissCont_	= null;
		[SerializeField]
		private GameObject		missionRoot_	= null;
		[SerializeField]
		private UI.UITextEx[]	missions_		= null;

		[SerializeField]
		private UI.UIButtonEx	closeBtn_		= null;
		[SerializeField]
		private UI.UIButtonEx	optionBtn_		= null;
		[SerializeField]
		private UI.UIButtonEx	viewModeBtn_	= null;

		[SerializeField]
		private Color			bgColor_		= Color.clear;
		#endregion	// exports

		/// <summary>
		/// Set by Update when Esc is tapped and acted on by the next Update through toGame; play
		/// clears it for each new pause.
		/// </summary>
		private bool	isPauseEnd_	= false;
		/// <summary>
		/// Obtained in OnEnable and disposed in OnDisable, so it lives exactly as long as the
		/// window object is active.
		/// </summary>
		private IDisposable	winAvdrHdl_ = null;

		#region implements BattleFxWindowBase

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void setup( BattleFxCtrl ctrl )
		{
			// Both branches hide toggles past the last reached area; they differ in that online
			// never shows missions.
			if( Battle.Instance.IsOnlineMode )
			{
				setupOnline();
			}
			else
			{
				setupOffline();
			}

			// isPauseMode_ is already true whenever base.setup runs.
			isPauseMode_ = true;
			base.setup( ctrl );
		}

		/// <summary>
		/// 処理開始.
		/// </summary>
		protected override bool play( Fx.FxParam param )
		{
			// Without a controller, or while another effect is still running, nothing is opened
			// and no state is touched.
			if( ctrl_ == null || ! ctrl_.isFinishFx() )
			{
				return false;
			}

			// The cast expects this class's FxParam; any other Fx.FxParam subtype throws
			// InvalidCastException.
			FxParam parameter = (FxParam)param;

			// ポーズ解除フラグを初期化
			BattleUICtrl.Instance.resetPauseFlag();

			base.play( param );
			ctrl_.Fader.playBlur( bgColor_ );

			gameObject.SetActive( true );

			Battle battle = Battle.Instance;

			// Online battles keep app time running, so only an offline pause freezes it; toGame
			// and the retire and retry callbacks restart it.
			if( ! battle.IsOnlineMode )
			{
				Common.AppTime.Instance.pause();
			}

			// Player control stays off until toGame turns it back on.
			setInputActive( false );
			// NowArea is 1-based; setAreaNo converts it for the 0-based toggle array.
			setAreaNo( battle.WaveMan.NowArea );
			conditions_.setTexts( battle.AreaMan.FinishCondition.getClearConditionMessageText() );
			// Clears a close request left over from a previous pause so the window does not shut
			// on its first frame.
			isPauseEnd_ = false;

			// エリア表示画面直通のケース
			if( parameter.DirectSnapMode )
			{
				// 画面暗転を解除する
				ctrl_.Fader.stop( 0.2f );

				// Myビューモードを直接開く
				BattleUICtrl.Instance.SnapModeRoot.show( toGame );
			}

			return true;
		}

		/// <summary>
		/// ボタン設定.
		/// </summary>
		protected override void setupButton()
		{
			// 撤退は常にON
			retreatBtn_.interactable = true;
			retreatBtn_.OnClickDisabled.AddListener( () => Common.Toast.Root.show( Common.Toast.Mode.Normal, Configs.getMessageStr( "BATTLE_MSG_MARCH_RETRY_WIN_NOTE" ) ) );

			// リトライはマーチモードではない時のみ有効
			retryBtn_.interactable = ! Battle.Instance.IsMarchMode;
			// Retry cannot be used in march mode; the OnClickDisabled listener shows a toast
			// instead.
			retryBtn_.OnClickDisabled.AddListener( () => Common.Toast.Root.show( Common.Toast.Mode.Normal, Configs.getMessageStr( "BATTLE_MSG_MARCH_RETRY_WIN_NOTE" ) ) );
		}

		#endregion	// implements BattleFxWindowBase


		#region Unity events

		/// <summary>
		/// Awake.
		/// </summary>
		private void Awake()
		{
			// Both the click and the BattleInput Continue binding lead to toGame; when
			// BattleInput.Instance is null, only the click listener is registered.
			closeBtn_.onClick.AddListener( toGame );
			var battleInput	= BattleInput.Instance;
			battleInput?.setupButton( closeBtn_, toGame, BattleInput.ButtonType.Continue );

			// オプションボタン登録
			optionBtn_.onClick.AddListener( () => Common.OptionWin.Body.showFromBattle( Game.TexManager, BattleUICtrl.Instance.resetOptionParam ) );

			// Myビューモード表示ボタン登録
			var snapMode	= Singleton<Config.OptionParameters>.Instance.IsEnableBtlSnapMode;
			// Button visibility follows the option value, and TakeUntilDestroy ends the
			// subscription when this game object is destroyed.
			snapMode.TakeUntilDestroy( gameObject ).Subscribe( r => viewModeBtn_.gameObject.SetActive( r ) );
			viewModeBtn_.gameObject.SetActive( snapMode.Value );	// 即時表示更新
			// Opened from this button, the snap view gets null as its argument, whereas the
			// direct-snap path in play passes toGame.
			viewModeBtn_.onClick.AddListener( () => BattleUICtrl.Instance.SnapModeRoot.show( null ) );
		}

		/// <summary>
		/// Update.
		/// </summary>
		private void Update()
		{
			// If the battle is cleared while paused, time is restarted and the window is ended
			// through forceEnd rather than toGame.
			if( WaveManager.Instance.IsClearedBattle )
			{
				Common.AppTime.Instance.play();
				forceEnd();
			}

			if( isPauseEnd_ )
			{
				toGame();
			}

			// Esc only plays the sound and sets the flag here; the actual close happens in the
			// next Update.
			if( BattleUICtrl.Instance!=null && BattleUICtrl.Instance.IsEscTapped )
			{
				Sound.Player.playSE("button_negative");
				isPauseEnd_ = true;
			}
		}

		/// <summary>
		/// Object 有効になった.
		/// </summary>
		private void OnEnable()
		{
			// 開いている間はハンドルを退避させない
			winAvdrHdl_ = Common.UI.WindowAvoider.countCustomWindow();
		}

		/// <summary>
		/// Object 無効になった.
		/// </summary>
		private void OnDisable()
		{
			// 処理を再開するのでハンドルを退避させる
			winAvdrHdl_.Dispose();
			winAvdrHdl_ = null;
		}
		#endregion	// Unity events

		/// <summary>
		/// 入力の　ON / OFF.
		/// </summary>
		/// <param name="isActive">true : ON</param>
		private void setInputActive( bool isActive )
		{
			// 現状、プレイヤーキャラのみ操作可.
			UnitBase playerUnit		= UnitManager.Instance.getCurrentPlayer();
			// With no current player or no controller there is nothing to switch, so the call does
			// nothing.
			if( playerUnit == null )
			{
				return;
			}
			UnitMainCtrl controller	= playerUnit.MainCtrl;
			if( controller == null )
			{
				return;
			}

			if( isActive )
			{
				controller.enableCtrl();
			}
			else
			{
				controller.disableCtrl();
			}
		}

		/// <summary>
		/// BGM一時停止
		/// </summary>
		public static void pauseBGM( bool status )
		{
			// When nothing is playing, or the music table marks the track as not pausable, the BGM
			// is left as is for both pause and resume.
			string musicId = Sound.Player.getPlayingMusicId();
			if( string.IsNullOrEmpty( musicId ) )
			{
				return;
			}
			// ポーズ可能な曲か？
			bool isPauseable = Singleton<MusicTableAccessor>.Instance.getIsPause( musicId );
			if( ! isPauseable )
			{
				return;
			}
			Sound.Player.pauseBGM( status );
		}

		/// <summary>
		/// Parameterless wrappers for pauseBGM(true) and pauseBGM(false), used when leaving the
		/// pause window.
		/// </summary>
		public static void pauseBGM()
		{
			pauseBGM( true );
		}

		public static void resumeBGM()
		{
			pauseBGM( false );
		}

		/// <summary>
		/// ゲームに戻る.
		/// </summary>
		private void toGame()
		{
			// BGM再会
			resumeBGM();

			// ゲーム内ポーズ後にメモリを解放する
			Game.gcCollectAsObservable().Subscribe();

			// Time and input are restored before the object is deactivated; deactivation triggers
			// OnDisable, which disposes the window-avoider handle.
			Common.AppTime.Instance.play();
			setInputActive( true );
			gameObject.SetActive( false );

			// ポーズ状態をリセットする
			if( BattleUICtrl.Instance != null )
			{
				// resetPauseFlag mirrors the reset done at the start of play.
				BattleUICtrl.Instance.resetOptionParam();
				BattleUICtrl.Instance.resetPauseFlag();
			}
			BattleUICtrl.Instance.SnapModeRoot.clearCamCache();
			// end is called last, after every resume step above.
			end();
		}

		/// <summary>
		/// 撤退.
		/// </summary>
		override protected void innerRetire()
		{
			// BGM再会
			resumeBGM();

			base.innerRetire();
			// Set before the effect starts and cleared only in the finish callback, so the exit
			// request covers the whole effect.
			Battle.Instance.IsExitRequest = true;

			// エフェクト後、撤退処理
			BattleFxCtrl.Instance.startFx(
				BattleFxCtrl.FxType.Retire,
				finishCallback: () =>
				{
					Common.AppTime.Instance.play();
					Battle.Instance.setExitType( true, Battle.ExitActionType.Retire );
					Battle.Instance.IsExitRequest = false;
				} );
		}

		/// <summary>
		/// リトライ.
		/// </summary>
		override protected void innerRetry()
		{
			// BGM再会
			resumeBGM();

			base.innerRetry();
			// As in innerRetire, the exit request covers the whole retry effect and is cleared
			// only in its finish callback.
			Battle.Instance.IsExitRequest = true;

			// エフェクト後、リトライ処理
			BattleFxCtrl.Instance.startFx(
				BattleFxCtrl.FxType.Retry,
				finishCallback: () =>
				{
					Common.AppTime.Instance.play();
					Battle.Instance.requestRetry( Battle.RetryActionType.PauseRetry );
					Battle.Instance.IsExitRequest = false;
				} );
		}

		/// <summary>
		/// ミッションなしで設定.
		/// </summary>
		private void setNoMission()
		{
			// Each reference is null-checked, so a missing object is simply skipped.
			if( missionRoot_ != null )
			{
				missionRoot_.SetActive( false );
			}

			if( noMissCont_ != null )
			{
				setContentRoot( noMissCont_ );
			}

			if( rewardRoot_ != null )
			{
				rewardRoot_.SetActive( false );
			}

			if( noMissRoot_ != null )
			{
				noMissRoot_.SetActive( true );
			}
		}

		/// <summary>
		/// 初期化（オフライン）.
		/// </summary>
		private void setupOffline()
		{
			// In debug mode the reward, mission and area displays keep whatever state the prefab
			// has.
			if( Battle.Instance.IsDebugMode )
			{
				// デバッグ起動では何もしない
				return;
			}

			string[]	missions;
			bool[]		areCleard;

			if( rewardRoot_ != null )
			{
				rewardRoot_.SetActive( true );
			}
			if( noMissRoot_ != null )
			{
				noMissRoot_.SetActive( false );
			}

			// getMissions returns parallel arrays; any mission beyond the number of text slots is
			// dropped by setMission.
			if( Util.Tables.Single.getMissions( out missions, out areCleard ) )
			{
				for( int icnt = 0; icnt < missions.Length; icnt ++ )
				{
					setMission( icnt, missions[ icnt ], areCleard[ icnt ] );
				}
			}
			else
			{
				// Without mission data, every slot gets a gray placeholder, then setNoMission
				// hides the mission block and shows the no-mission block.
				for( int icnt = 0; icnt < missions_.Length; icnt ++ )
				{
					setMission( icnt, "Mission can not be found...", false );
				}
				setNoMission();
			}

			// 未到達エリアの表示を消す
			var btlInfo	= Battle.Instance.ProgressMan.AreaInfo;
			var lastAreaNum	= btlInfo.lastAreaNum;
			// Toggles from lastAreaNum onward are hidden; for example, lastAreaNum 3 with 5
			// toggles hides indices 3 and 4, leaving areas 1 to 3.
			for( int idx = lastAreaNum; idx < areaToggles_.Length; ++ idx )
			{
				areaToggles_[ idx ].invisible();
			}
		}

		/// <summary>
		/// 初期化（オンライン）.
		/// </summary>
		private void setupOnline()
		{
			if( Battle.Instance.IsDebugMode )
			{
				// デバッグ起動では何もしない
				return;
			}
			var btlInfo	= Battle.Instance.ProgressMan.AreaInfo;

			// 未到達エリアの表示を消す
			var lastAreaNum	= btlInfo.lastAreaNum;
			for( int idx = lastAreaNum; idx < areaToggles_.Length; ++ idx )
			{
				areaToggles_[ idx ].invisible();
			}

			// オンラインではミッションが無いので　その画面を消す
			setNoMission();
		}

		/// <summary>
		/// エリア表示設定.
		/// </summary>
		/// <param name="area">Area.</param>
		private void setAreaNo( int area )
		{
			if( areaNo_ != null )
			{
				// D2 pads to two digits, so area 3 shows as 03.
				areaNo_.text	= area.ToString( "D2" );
			}

			// For area 3, toggle index 2 is active and all others show their inactive state; area
			// 0 leaves every toggle inactive.
			area --;
			for( int icnt = 0; icnt < areaToggles_.Length; icnt ++ )
			{
				areaToggles_[ icnt ].setActive( area == icnt );
			}
		}

		/// <summary>
		/// ミッション表示を設定する.
		/// </summary>
		/// <param name="no">画面上への表示No</param>
		/// <param name="text">設定するテキスト</param>
		/// <param name="isCleard">true : クリア済み</param>
		private void setMission( int no, string text, bool isCleard )
		{
			// Numbers past the available text slots are ignored.
			if( missions_.Length <= no )
			{
				return;
			}
			UI.UITextEx	ctrl	= missions_[ no ];
			ctrl.text	= text;
			ctrl.color	= ( isCleard ) ? Color.white : Color.gray;
		}

		/// <summary>
		/// 2状態切替え.
		/// </summary>
		[Serializable]
		private class TogglePair
		{
			/// <summary>
			/// root_ wraps both states; invisible hides only root_, while setActive switches
			/// active_ and inactive_ so exactly one of them is shown.
			/// </summary>
			[SerializeField]
			private GameObject	root_		= null;
			[SerializeField]
			private GameObject	active_		= null;
			[SerializeField]
			private GameObject	inactive_	= null;

			/// <summary>
			/// Activeの切替え.
			/// </summary>
			/// <param name="isActive">true : Active</param>
			public void setActive( bool isActive )
			{
				active_.SetActive( isActive );
				inactive_.SetActive( ! isActive );
			}

			/// <summary>
			/// 全体を非表示にする.
			/// </summary>
			public void invisible()
			{
				if( root_ != null )
				{
					root_.SetActive( false );
				}
			}
		}
	}
}
