/*
 * Shows a tap-to-search prompt while assist mode is on, the player is alive with no lock target,
 * and a lockable enemy exists. Showing waits until those conditions have held for activeTime_
 * seconds, read from the battle defines when a battle exists. Hiding is immediate and restarts the
 * wait.
 */
using UnityEngine;


namespace BattleUI
{
	public class UITapPrompt : MonoBehaviourEx
	{
		[SerializeField]
		private GameObject		root_;

		private bool		isPreArrowActive_;
		private float		activeTime_ = 1.5f;
		private float		time_;
		private bool		preActive_;

		private void Start()
		{
			if( BattleUICtrl.Instance != null ){
				this.isPreArrowActive_ = !BattleUICtrl.Instance.OptionParam.IsAssistMode;
			}
			this.preActive_ = false;
			this.root_.SetActive( this.preActive_ );

			if( Battle.Instance != null ){
				activeTime_ = (float)Battle.Instance.Defines.getValue("tapToSearchActiveTime");
			}
		}

		private void Update()
		{
			BattleUICtrl	ctrl = BattleUICtrl.Instance;
			if( ctrl == null ){
				return;
			}

			if( UnitManager.Instance == null ){
				return;
			}

			if( ctrl.enableTapToSearch == false && ctrl.isActiveAndEnabled ){
				this.setActive( false );
				return;
			}

			// isPreArrowActive_ holds the inverse of assist mode, so equality here means the
			// option changed since the last frame. Switching assist off hides the prompt, and
			// while it stays off Update returns early.
			if( this.isPreArrowActive_ == ctrl.OptionParam.IsAssistMode ){
				this.isPreArrowActive_ = !ctrl.OptionParam.IsAssistMode;
				if( this.isPreArrowActive_ == true ){
					this.setActive( false );
					return;
				}
			}
			if( this.isPreArrowActive_ == true ){
				return;
			}

			UnitBase	player = UnitManager.Instance.getCurrentPlayer();
			if( player == null || player.isAlive == false ){
				this.setActive( false );
				return;
			}
			UnitLockCtrl	lockCtrl = player.LockCtrl;
			if( lockCtrl == null ){
				return;
			}
			TargetBase	targetBase = lockCtrl.getLockTarget();
			if( targetBase != null ){
				this.setActive( false );
				this.time_ = 0;
				return;
			}

			bool	isActive = UnitManager.Instance.hasEnableLockEnemy();

			// Time accrues only while the prompt is hidden and an enemy is lockable; every other
			// case resets it. With activeTime_ 1.5, an enemy must stay lockable for 1.5 s before
			// the prompt shows.
			if( isActive == true && this.preActive_ == false )
			{
				this.time_ += Common.AppTime.DeltaTime;
				if( this.time_ < this.activeTime_ ){
					return;
				}
			}
			this.time_ = 0;
            this.setActive( isActive );
		}

		private void setActive( bool isActive )
		{
			// Touches the GameObject only when the state changes.
			if( this.preActive_ == isActive ){
				return;
			}
			this.root_.SetActive( isActive );
			this.preActive_ = isActive;
		}
	}
}
