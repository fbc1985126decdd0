/*
 * Owns the battle unit icon buttons. setup looks at up to four players. A supporter player goes to
 * the single supporter button. Any other player who is not the current one gets an online or
 * offline prefab instance under the next free slot. All reserve buttons are then enabled. Later
 * calls go out to every entry in reserveUnits_, and remove, restart and retry also reach the
 * supporter and defensive buttons. changeUnitButton gives the reserve button that held the new
 * player to the previous player.
 */
using UnityEngine.UI;
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
[System.Serializable]
public sealed class Manager
{
	#region SerializeField
	[SerializeField] private BtnReserveBase onPrefab_ = null;
	[SerializeField] private BtnReserveBase offPrefab_ = null;
	[SerializeField] private RectTransform[] onRoot_ = null;
	[SerializeField] private RectTransform[] offRoot_ = null;
	[SerializeField] private BtnReserveSupporter supporter_ = null;
	[SerializeField] private BtnDefensive defensive_ = null;
	#endregion

	const int PLAYER_NUM = 4;

	/// <summary>
	/// Starts empty, so calls made before setup do nothing.
	/// </summary>
	private BtnReserveBase[] reserveUnits_ = Container.Statics.empAry<BtnReserveBase>();

	//----------------------------------------------------------------
	// callback
	//----------------------------------------------------------------
	public BtnReserveBase[] Reserve { get {return reserveUnits_;} }
	public BtnReserveSupporter Supporter { get {return supporter_;} }

	
	//----------------------------------------------------------------
	// controll
	//----------------------------------------------------------------
	public void setup()
	{
		setupButtons();
		setPushReserveEnable(true);
	}

	public void update()
	{
		defensive_.update();
	}

	/// <summary>
	/// Swapping from player 0 to player 2 finds the button holding index 2, sets it to player 0 and
	/// returns player 2. Returns null when no reserve matches or there is no UnitManager.
	/// </summary>
	public UnitBase changeUnitButton(int nextPlayerIdx, int prevPlayerIdx)
	{
		if( null == UnitManager.Instance)
		{
			return null;
		}
		
		foreach( var btn in reserveUnits_ )
		{
			if( false == btn.isTargetUnit(nextPlayerIdx))
			{
				continue;
			}
		
			// アイコンの入れ替え
			UnitBase nextChara = UnitManager.Instance.getPlayer(nextPlayerIdx);
			UnitBase prevChara = UnitManager.Instance.getPlayer(prevPlayerIdx);
			btn.set(prevPlayerIdx, prevChara);
			
			return nextChara;
		}
		return null;
	}
	
	public void onPushUnitButton()
	{
		foreach( var btn in reserveUnits_ )
		{
			btn.onPushOther();
		}
	}
	
	public void setPushReserveEnable(bool enable)
	{
		foreach(var btn in reserveUnits_)
		{
			btn.setEnable(enable);
		}
	}

	public void onRemove()
	{
		foreach( var btn in reserveUnits_ )
		{
			btn.onRemove();
		}
		
		supporter_.onRemove();
		defensive_.onRemove();
	}
	
	public void onRestart()
	{
		foreach( var btn in reserveUnits_ )
		{
			btn.onRestart();
		}
		supporter_.onRestart();
		defensive_.onRestart();
	}
	
	public void onStockRetry()
	{
		foreach( var btn in reserveUnits_ )
		{
			btn.onStockRetry();
		}
		// A retry also resets the supporter and defensive buttons with onRestart.
		supporter_.onRestart();
		defensive_.onRestart();
	}
	
	public void updateStockRetry()
	{
		foreach( var btn in reserveUnits_ )
		{
			btn.updateStockRetry();
		}
	}
	
	void setupButtons()
	{
		UnitManager unitManager = UnitManager.Instance;
		if( null == unitManager)
		{
			return;
		}

		var list = new System.Collections.Generic.List<BtnReserveBase>();
		
		supporter_.gameObject.SetActive(false);
		
		foreach( var r in onRoot_ )
		{
			// Every slot is hidden through its parent. Only the slots used below are shown again.
			r.parent.gameObject.SetActive(false);
		}
		
		foreach( var r in offRoot_ )
		{
			r.parent.gameObject.SetActive(false);
		}
		int reserveCounter=0;
		for(int i=0;i<PLAYER_NUM;++i)
		{
			UnitBase unitBase = unitManager.getPlayer(i);
			if( null == unitBase)
			{
				continue;
			}
			
			// サポータ
			if( unitBase.MainCtrl.Supporter )
			{
				supporter_.gameObject.SetActive(true);
				supporter_.setup( 0 );
				supporter_.set(unitManager.getPlayerIndex(unitBase), unitBase);
			}else if(false == unitManager.isCurrentPlayer(unitBase)){ // 現在のプレイヤー以外なら予備のリストに追加
				// The slot follows list.Count, so reserves fill slots 0, 1, 2 in order whichever
				// player indices were skipped. The chosen root array must have at least as many
				// entries as there are reserves.
				RectTransform root = (Battle.Instance.IsOnlineMode ? onRoot_ : offRoot_)[list.Count];
				root.parent.gameObject.SetActive(true);
				
				var btn = (GameObject.Instantiate((Battle.Instance.IsOnlineMode ? onPrefab_ : offPrefab_), root, false) as BtnReserveBase);
				// reserveCounter equals list.Count at this point. In the offline button, uiIndex 1
				// selects the Change2 input.
				btn.setup(reserveCounter++);
				btn.set(unitManager.getPlayerIndex(unitBase), unitBase);
				list.Add(btn);
			}
		}

		reserveUnits_ = list.ToArray();
		// The defensive button is set up after the reserve list is stored.
		defensive_.setup();
	}
}
}
