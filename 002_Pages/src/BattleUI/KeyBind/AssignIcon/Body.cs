/*
 * Icon popup that shows as text the key or pad button bound to a battle button, or a fixed code,
 * and fades it through a CanvasGroup. Each refresh overload stores what to show and selects
 * refreshAssignCore or refreshStaticCore. Update reruns that choice when the AssignIcon Manager
 * flips IsRefresh or changes pad mode, or after showForce. Each run hides the icon and sets the
 * text, then either shows it fully or plays a curve-driven fade. play, show and hide all go
 * through disp_, so any of them cancels a running fade.
 */
namespace BattleUI.KeyBind.AssignIcon
{
	using UnityEngine;
	using UnityEngine.UI;
	using PMath;
	using InputSystem;
	using UniRx;

	/// <summary>
	/// アサイン情報を見せるアイコンのポップアップ
	/// </summary>
	public class Body : MonoBehaviourEx
	{
		#region Inspector

		[SerializeField]
		private CanvasGroup		cg_				= null;
		[SerializeField]
		private UI.UITextEx		text_			= null;
		[SerializeField]
		private AnimationCurve	animCurve_;
		[SerializeField, Tooltip("表示時間（秒）")]
		private float			showTime_;

		#endregion Inspector


		/// <summary>
		/// Holds the running fade; assigning a new value or null disposes the previous
		/// subscription.
		/// </summary>
		private SerialDisposable	disp_	= new SerialDisposable();

		/// <summary>
		/// 状態を更新する.
		/// </summary>
		/// <param name="buttonType">ボタンタイプ</param>
		/// <param name="isEffective">非アクティブ時のアイコンの状態</param>
		public void refresh( BattleInput.ButtonType buttonType, bool isEffective )
		{
			buttonType_		= buttonType;
			staticKeyCode_	= KeyCode.None;
			staticIDPCode_	= GameInput.PeripheralCode.None;
			isEffective_	= isEffective;
			// Only the callback is stored here; Update invokes it once it sees a change or a
			// forced refresh.
			onRefreash_		= refreshAssignCore;
		}

		/// <summary>
		/// 状態を更新する.
		/// </summary>
		/// <param name="staticKeyCode">表示用キーコード</param>
		/// <param name="staticIDPCode">表示用周辺機器コード</param>
		/// <param name="isEffective">非アクティブ時のアイコンの状態</param>
		public void refresh( KeyCode staticKeyCode, GameInput.PeripheralCode staticIDPCode, bool isEffective )
		{
			buttonType_		= BattleInput.ButtonType.None;
			staticKeyCode_	= staticKeyCode;
			staticIDPCode_	= staticIDPCode;
			isEffective_	= isEffective;
			onRefreash_		= refreshStaticCore;
		}

		/// <summary>
		/// アイコンの非表示を強制する.
		/// </summary>
		public void hideForce()
		{
			hide();
		}

		/// <summary>
		/// アイコンの表示を強制する.
		/// </summary>
		public void showForce()
		{
			// Only sets a flag; the next Update performs the refresh.
			isRefreshForce_	= true;
		}

		private void OnDisabled()
		{
			hide();
		}

		private void OnDestroy()
		{
			disp_.Disposable	= null;
		}

		/// <summary>
		/// Update.
		/// </summary>
		private void Update()
		{
			if( onRefreash_ == null )
			{
				return;
			}

			// 更新チェック
			var manager	= ServiceLocator<BattleUI.KeyBind.AssignIcon.Manager>.Instance;
			// Comparing with the values seen last frame makes each IsRefresh toggle or pad-mode
			// change trigger one refresh.
			if( isRefreshForce_ || lastRefresh_ != manager.IsRefresh || lastPadMode_ != manager.IsPadMode )
			{
				onRefreash_( manager.IsForceVisible );
				isRefreshForce_	= false;
			}

			lastRefresh_	= manager.IsRefresh;
			lastPadMode_	= manager.IsPadMode;
		}

		private void refreshAssignCore( bool isForceVisible )
		{
			hide();
			text_.text	= string.Empty;
			// None and Max do not stand for a bound button, so the icon stays hidden with empty
			// text.
			if( buttonType_ == BattleInput.ButtonType.None )
			{
				return;
			}
			if( buttonType_ == BattleInput.ButtonType.Max )
			{
				return;
			}

			// 設定されているキーの確認
			var manager	= Singleton<BattleUI.KeyBind.Manager>.Instance;
			var param	= manager.getAssignedParam( (int)buttonType_, GameInput.PeripheralCode.None, KeyCode.None, KeyCode.None );

			// 表示
			string	dispText	= string.Empty;
			bool	isNon	= false;
			// Pad mode shows the pad peripheral's name; otherwise it shows the name of the
			// currently selected keyboard binding.
			if( ServiceLocator<BattleUI.KeyBind.AssignIcon.Manager>.Instance.IsPadMode )
			{
				dispText	= BattleUI.KeyBind.Manager.getDispPeripheralName( param.Pad.peripheral );
				isNon		= param.Pad.peripheral == GameInput.PeripheralCode.None;
			}
			else
			{
				dispText	= BattleUI.KeyBind.Manager.getDispKeyName( param.Keyboard.code );
				isNon		= param.Keyboard.code == KeyCode.None;
			}
			text_.text	= dispText;

			// 表示確認
			if( isNon )
			{
				return;
			}
			// Forced visibility skips the fade and shows the icon at full alpha.
			if( isForceVisible )
			{
				show();
				return;
			}

			// Handler passes true here only in Battle mode, so Edit mode icons stay fully shown
			// instead of fading.
			if( isEffective_ )
			{
				// エフェクト再生
				play();
			}
			else
			{
				// 一時的に表示させる
				show();
			}
		}

		private void refreshStaticCore( bool isForceVisible )
		{
			hide();
			text_.text	= string.Empty;
			if( staticKeyCode_ == KeyCode.None && staticIDPCode_ == GameInput.PeripheralCode.None )
			{
				return;
			}

			string	dispText	= string.Empty;
			// The pad name is used only in pad mode with a pad code set; in every other case the
			// key name is shown, even when only a pad code was given.
			if( ServiceLocator<BattleUI.KeyBind.AssignIcon.Manager>.Instance.IsPadMode && staticIDPCode_ != GameInput.PeripheralCode.None )
			{
				dispText	= BattleUI.KeyBind.Manager.getDispPeripheralName( staticIDPCode_ );
			}
			else
			{
				dispText	= BattleUI.KeyBind.Manager.getDispKeyName( staticKeyCode_ );
			}
			text_.text	= dispText;

			if( isForceVisible )
			{
				show();
				return;
			}
			if( isEffective_ )
			{
				// エフェクト再生
				play();
			}
			else
			{
				// 一時的に表示させる
				show();
			}
		}

		private void play()
		{
			// Each tween value is passed through animCurve_ to set alpha, so the curve shapes the
			// fade; on completion alpha is pinned to the curve's value at 1 and the subscription
			// is released.
			disp_.Disposable	= NTween.tweenAsObservable( showTime_, 0.0f, 1.0f, PMath.NTweener.linear ).Subscribe
			(
				r =>
				{
					cg_.alpha	= animCurve_.Evaluate( r );
				},
				() =>
				{
					// 念のためここでも値を設定
					cg_.alpha	= animCurve_.Evaluate( 1.0f );
					disp_.Disposable	= null;
				}
			);
		}

		private void show()
		{
			// エフェクトを止める
			disp_.Disposable	= null;
			cg_.alpha			= 1.0f;
		}

		private void hide()
		{
			// エフェクトを止める
			disp_.Disposable	= null;
			cg_.alpha			= 0.0f;
		}

		private BattleInput.ButtonType	buttonType_		= BattleInput.ButtonType.None;
		private KeyCode					staticKeyCode_	= KeyCode.None;
		private GameInput.PeripheralCode	staticIDPCode_	= GameInput.PeripheralCode.None;

		private bool					isEffective_		= false;

		private bool					lastRefresh_		= false;
		private bool					lastPadMode_		= false;
		private bool					isRefreshForce_		= false;

		private System.Action< bool >	onRefreash_			= null;
	}
}
