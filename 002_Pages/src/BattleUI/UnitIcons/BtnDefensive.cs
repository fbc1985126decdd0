/*
 * Defense-target button. Each update it hides itself while there is no unit manager or no defense
 * entry, and otherwise shows the hit-point ratio of the entry at index_. Each press moves index_
 * forward in a cycle. If the camera owner has a UnitLockCtrl, the press also locks onto the
 * matching entry of the defense target list. setup must run first so the button is registered.
 */
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
public class BtnDefensive : BtnBase
{
	#region SerializeField
	[SerializeField] BarAnimSize hpBar_=null;
	#endregion
	
	/// <summary>
	/// Position in the defense list, shared by the HP bar and the lock target.
	/// </summary>
	int index_;
	
	//----------------------------------------------------------------
	// controll
	//----------------------------------------------------------------
	public void setup()
	{
		setupCore();
		index_ = 0;
	}

	public override void update()
	{
		base.update();

		UnitManager unitManager = UnitManager.Instance;
		if( null == unitManager
		 || 0 == unitManager.getDefenseListCount() )
		{
			// Also taken when UnitManager.Instance is null, so the rest of the method never
			// touches a missing manager.
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			
			 // index_ is only reset in setup and wrapped on a press, so it is also wrapped here
			 // in case the list shrank below index_ in between.
			 if( index_ >= unitManager.getDefenseListCount() )
			 {
				 index_ = 0;
			 }
			 UnitBase player = unitManager.getDefenseList()[index_];
			// A null entry shows an empty bar instead of failing.
			hpBar_.setRatio( player == null ? 0.0f : player.getHitPointRatio() );
		}
	}

	protected override BattleInput.ButtonType ButtonType
	{
		get
		{	return BattleInput.ButtonType.Defensive; }
	}

	protected override void onPushBtn()
	{
		UnitManager unitManager = UnitManager.Instance;
		// ボタンが無効 or データが存在しない？
		if( false == isEnable_ 
		 ||	0 == unitManager.getDefenseListCount() )
		 {
			 return;
		 }
	
		// With 3 entries, presses step index_ through 0, 1, 2, 0.
		index_++;
		if( index_ >= unitManager.getDefenseListCount() )
		{
			index_ = 0;
		}
		
		// キャラがいるかな？？
		Transform ownerTransform = BattleCameraCtrl.Instance.getOwnerTransform();
		if( null != ownerTransform)
		{
			// ロックコントロールできるかな？
			UnitLockCtrl lockCtrl = ownerTransform.GetComponent<UnitLockCtrl>();
			if( null != lockCtrl)
			{
				// A separate list from getDefenseList, so it gets its own bounds check; if it is
				// shorter, the press only changes the bar and sets no lock.
				var list = UnitManager.Instance.getDefenseTargetList();
				if( null != list
				 && list.Count > index_ )
				{
					lockCtrl.setLockTarget( list[index_] , true );
				}
			}
		}
	}
}
}
