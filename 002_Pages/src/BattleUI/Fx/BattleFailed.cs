/*
 * Shows the mission-failed window. play stores the parameters, blurs the background, shows
 * continue only when allowed and starts the failure telop effect. Continue, retire and retry all
 * pass through close, which reports the outcome through onClose at most once per play.
 */
using System;
using UnityEngine;
using UI;

namespace BattleUI.Fx
{
	/// <summary>
	/// 作戦失敗画面：失敗テロップの後、コンティニュー・リトライ・撤退を選ばせる
	/// </summary>
	public class BattleFailed : BattleFxWindowBase
	{
		public class Param : FxParam
		{
			public readonly BattleFxCtrl.FxType telopType;		// 失敗理由のテロップ
			public readonly bool isEnableContinue;
			public readonly Action<bool> onClose;				// true ならコンティニュー

			public Param( BattleFxCtrl.FxType telopType, bool isEnableContinue, Action<bool> onClose )
			{
				this.telopType = telopType;
				this.isEnableContinue = isEnableContinue;
				this.onClose = onClose;
			}
		}

		[SerializeField]
		UIButtonEx continueBtn_;

		[SerializeField]
		Color bgColor_ = Color.clear;

		Param param_;

		protected override bool play( FxParam param )
		{
			// param_ is null when the parameter is not a Param; then continue is hidden, no telop
			// starts and close reports nothing.
			param_ = param as Param;
			base.play( param );
			gameObject.SetActive( true );
			ctrl_.Fader.playBlur( bgColor_ );
			continueBtn_.gameObject.SetActive( param_ != null && param_.isEnableContinue );
			if ( param_ != null ) {
				ctrl_.startFx( param_.telopType, null, null, false );
			}
			return true;
		}

		protected override void setupButton()
		{
			continueBtn_.onClick.AddListener( () => {
				end();
				// Continue reports true; retire and retry both report false.
				close( true );
			} );
			// リトライはマーチモードではない時のみ有効
			retryBtn_.interactable = !Battle.Instance.IsMarchMode;
		}

		protected override void innerRetire()
		{
			base.innerRetire();
			close( false );
			Battle.Instance.setExitType( true, Battle.ExitActionType.Failed );
		}

		protected override void innerRetry()
		{
			base.innerRetry();
			close( false );
			Battle.Instance.IsExitRequest = true;
			// IsExitRequest stays true while the retry effect plays and is cleared only in its
			// finish callback, after the retry has been requested.
			BattleFxCtrl.Instance.startFx(
				BattleFxCtrl.FxType.Retry,
				finishCallback: () => {
					Battle.Instance.requestRetry( Battle.RetryActionType.FailedRetry );
					Battle.Instance.IsExitRequest = false;
				} );
		}

		void close( bool isContinue )
		{
			var param = param_;
			// param_ is cleared before the invoke, so a repeated or re-entrant close cannot report
			// twice.
			param_ = null;
			param?.onClose?.Invoke( isContinue );
		}
	}
}
