/*
 * Manages the change-target button of the battle HUD as a serializable part that its owner drives:
 * setup once, update every frame, and reset to forget history. The button shows when more than one
 * lockable target exists, or when exactly one exists and the player has nothing locked. Each press
 * locks the nearest target not yet visited, tracked in histList_. When none is left, the history
 * is cut back to the current target so the cycle starts again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UI;
using Config;


namespace BattleUI
{
	[System.Serializable]
	public class UITargetChangeCtrl
    {
		[SerializeField]
		private GameObject		changeL_;

		[SerializeField]
		private UIButtonEx		btnL_;

		[SerializeField]
		private RectTransform	rt_;


		[SerializeField]
		private Vector2	topPos_ = new Vector2( -78f, 400f );

		[SerializeField]
		private Vector2	btmPos_ = new Vector2( -78f, 720f );


		private bool		isActive_;
		/// <summary>
		/// Looked up once in setup, only in TORVATRAExe mode, and then follows the button's
		/// visibility.
		/// </summary>
		private	KeyBind.AssignIcon.Body	keyHelp_;


		private List<TargetBase>	histList_ = new List<TargetBase>();



		public void setup()
		{
			BattleButtonSetupUtility.setupButton( this.btnL_, this.onClickL, BattleInput.ButtonType.Change );
            BattleUICtrl.Instance.ButtonCtrl.addActionButton( this.btnL_ );

			if( Game.IsModeTORVATRAExe && null == this.keyHelp_ )
			{
				this.keyHelp_ = this.btnL_.GetComponentInChildren<BattleUI.KeyBind.AssignIcon.Body>();
			}

			this.setActive( false );
		}

		public void update()
		{
			UnitManager	mgr = UnitManager.Instance;

			int			val = mgr.getAboutEnableLockTarget( UnitManager.Type.Player, UnitManager.Targetable.Default, true );

			// Shown when val is above 1, or val is 1 with no current lock; hidden when val is 0,
			// or val is 1 and already locked. A null LockCtrl counts as no lock.
			if( this.isActive_ == true ){
				if( val == 0 || (val == 1 && mgr.getCurrentPlayer().LockCtrl != null && mgr.getCurrentPlayer().LockCtrl.getLockTarget() != null) ){
					this.setActive( false );
				}
			}else
			if( 1 < val || (0 < val && (mgr.getCurrentPlayer().LockCtrl == null || mgr.getCurrentPlayer().LockCtrl.getLockTarget() == null)) ){
				this.setActive( true );
			}
		}

		public void reset()
		{
			this.histList_.Clear();
		}

		/// <summary>
		/// Picks the position from the saved option; reflesh does the same from an explicit flag.
		/// </summary>
		public void refleshOption()
		{
			OptionParameters	optionParam = Singleton<OptionParameters>.Instance;

			if( optionParam.IsTapTargetBtnPos.Value ){
				this.rt_.anchoredPosition = this.topPos_;
			}else{
				this.rt_.anchoredPosition = this.btmPos_;
			}
		}

		public void reflesh( bool top )
		{
			if( top ){
				this.rt_.anchoredPosition = this.topPos_;
			}else{
				this.rt_.anchoredPosition = this.btmPos_;
			}
		}

		/// <summary>
		/// Forces the key help visible, then deactivates its object, so it stays hidden until
		/// setActive(true).
		/// </summary>
		public void retry()
		{
			if( Game.IsModeTORVATRAExe && null != this.keyHelp_ )
			{
				this.keyHelp_.showForce();
				this.keyHelp_.gameObject.SetActive( false );
			}
		}


		private void setActive( bool isActive )
		{
			this.isActive_ = isActive;

			this.changeL_.SetActive( isActive );

			if( Game.IsModeTORVATRAExe && null != this.keyHelp_ )
			{
				this.keyHelp_.gameObject.SetActive( isActive );
				if( !isActive )
				{
					this.keyHelp_.hideForce();
				}
			}
		}

		private void onClickL()
		{
			// Does nothing while locking is disabled for the current player.
			if( !UnitManager.Instance.getCurrentPlayer().LockCtrl.EnableLock ){ return; }

			this.findNear();
		}

		/// <summary>
		/// The current lock goes into history before the search. If the search finds nothing,
		/// history shrinks to just the current target and the search runs once more. A null result
		/// even then leaves the lock unchanged.
		/// </summary>
		private void findNear()
		{
			UnitBase	player = UnitManager.Instance.getCurrentPlayer();
			if( player == null ){
				return;
			}

			UnitLockCtrl	lockCtrl = player.LockCtrl;
			TargetBase		cur = lockCtrl != null ? lockCtrl.getLockTarget() : null;

			Vector3			pPos = player.transform.position;

			this.addHist( cur );
			TargetBase	targetBase = this.findTargetNear( pPos );
			if( targetBase == null ){
				this.resetList();
				this.addHist( cur );
				targetBase = this.findTargetNear( pPos );
			}
			if( targetBase != null ){
				lockCtrl.setLockTarget( targetBase, true );
			}
		}

		private TargetBase findTargetNear( Vector3 pos )
		{
			float	far;
			// Searches within 500 of pos, passing the history list.
			return UnitManager.Instance.findTargetNear( UnitManager.Type.Player, UnitManager.Targetable.Default, pos, 500, out far, this.histList_, true, true, true, false );
		}

		/// <summary>
		/// Moves an existing entry to the end rather than duplicating it; null is ignored.
		/// </summary>
		private void addHist( TargetBase cur )
		{
			if( cur == null ){
				return;
			}
			this.histList_.Remove( cur );
			this.histList_.Add( cur );
		}

		private void resetList()
		{
			this.histList_.Clear();
		}

		
	}
}
