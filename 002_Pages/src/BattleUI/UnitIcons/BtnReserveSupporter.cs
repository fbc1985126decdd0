/*
 * Supporter unit button driven by a small state machine. update_ holds the current state function
 * (ready, executing or cooling), and globalUpdate sends it signals: -3 on entry, after every node
 * has been hidden and the button disabled; -2 each frame while a unit is set; and -1 before
 * leaving. A press in the ready state enables the support unit and moves to executing. Executing
 * moves to cooling when activeRatio reaches 1. Cooling returns to ready when coolRatio reaches 1,
 * with a sound if a battle is running. A resident supporter never leaves the ready state.
 */
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
public class BtnReserveSupporter : BtnReserveBase
{
	#region SerializeField
	[SerializeField] UI.UIRawImageEx offImg_ = null;
	[SerializeField] GameObject onRoot_ = null;
	[SerializeField] GameObject offRoot_ = null;
	[SerializeField] UI.UIButtonEx btn_ = null;
	[SerializeField] NodeSet excute_ = null;
	[SerializeField] NodeSet cool_ = null;
	[SerializeField] UI.UITextEx onCount_ = null;
	#endregion

	UnitBase unit_;
	bool isAlive_ = false;
	bool isResident_ = false;
	bool isEnable_ = true;

	/// <summary>
	/// The current state function. Start and onRestart reset it to updateReady.
	/// </summary>
	System.Action<int> update_;
	
	//----------------------------------------------------------------
	// control
	//----------------------------------------------------------------
	public override void setEnable(bool isEnable)
	{
		isEnable_ = isEnable;
	}

	public override void setup(int uiIndex)
	{
		base.setup(uiIndex);
		BattleUICtrl.Instance.ButtonCtrl.addActionButton(btn_);
		// onRoot_ is only active in the ready state, so presses in any other state are dropped.
		System.Action pushed = ()=>{
			if(!onRoot_.activeSelf) return;
			// もし常時展開なら切り替えはなし
			if(isEnable_ && false == isResident_)
			{	
				UnitManager.Instance.enableSupportUnit();
				transition(updateExcute);
			}
		};

		BattleButtonSetupUtility.setupButton(btn_, () => pushed(), BattleInput.ButtonType.Supporter);
	}

	public override void set(int index, UnitBase unitBase)
	{
		unit_ = unitBase;
		if (null == unit_) return;

		base.set(index, unitBase);
		
		loadIcon(StrId.cnv(unit_.charaBaseId));
		
		isAlive_ = unit_.isAlive;
		// For a resident supporter, the press handler skips the transition and the button is made
		// uncontrollable.
		isResident_ = unitBase.MainCtrl.getSupportCtrl().isResident;

		// 管理亀チェンジは不可
		btn_.setControllable(isResident_ == false);
	}
	
	public override bool isTargetUnit(int index)
	{
		return false;
	}


	public override void onRemove()
	{
		unit_ = null;
	}
	
	public override void onRestart()
	{
		base.onRestart();
		
		update_ = updateReady; // リセットを入れたのみ
		// Re-entering ready sends -3, which resets every node and refreshes the count text. The
		// previous state gets no -1 signal.
		globalUpdate(-3);
	}

	//----------------------------------------------------------------
	// other
	//----------------------------------------------------------------
	public bool isActive(){ return null != unit_;}


	//----------------------------------------------------------------
	// private
	//----------------------------------------------------------------
	protected new void loadIcon(uint idHash)
	{
		// This method hides the base version with new, so the call in set loads the same icon into
		// both img_ (through the base) and offImg_.
		base.loadIcon(idHash);
		
		var charaBase = Singleton<Chara_BaseTableAccessor>.Instance;
		string iconPath = charaBase.getBattleIcon(idHash);
		// テクスチャの登録
		BattleUICtrl.Instance.Textures.setTexture(iconPath, offImg_);
	}
	
	void Start()
	{
		update_ = updateReady;
		globalUpdate(-3);
	}

	void Update()
	{
		if( null == unit_)	return;
		
		globalUpdate(-2);
	}


	/// <summary>
	/// The shared -3 reset runs before the state's own -3 handler, so each state only has to switch
	/// on its own nodes.
	/// </summary>
	void globalUpdate(int signal)
	{
		switch(signal)
		{
		case -3:
			// フィールドの初期化
			onRoot_.SetActive(false);
			offRoot_.SetActive(false);
			cool_.root.SetActive(false);
			excute_.root.SetActive(false);
			btn_.interactable = false;
			setCountText();
			break;
		}
		update_(signal);
	}
	
	/// <summary>
	/// Called from inside a state's -2 handler. After the swap, that old handler has nothing left
	/// to run.
	/// </summary>
	void transition(System.Action<int> next)
	{
		globalUpdate(-1); // 現状の状態で逆更新
		update_ = next;  // 更新関数のセットアップ
		globalUpdate(-3); // 実際に反映される
	}

	void none(int signal)
	{
	}

	void updateReady(int signal)
	{
		switch(signal)
		{
		case -3:
			onRoot_.SetActive(true);
			btn_.interactable = true;
			break;
		}
	}

	void updateExcute(int signal)
	{
		switch(signal)
		{
		case -3:
            offRoot_.SetActive(true);
			excute_.root.SetActive(true);
			break;
		case -2:
			// 効果時間を計算して減らす
			var info = UnitManager.Instance.getSupportInfo();
			// The bar counts down: an activeRatio of 0.3 shows 0.7.
			excute_.setAmount(1.0f-info.activeRatio);
			if(1.0f <= info.activeRatio)
			{ // 効果時間終了なら
				// クールタイムに移る
				transition(updateCool);
			}
			break;
		}
	}

	void updateCool(int signal)
	{
		switch(signal)
		{
		case -3:
			offRoot_.SetActive(true);
			cool_.root.SetActive(true);
			break;
		case -2:
			// 効果時間を計算して減らす
			var info = UnitManager.Instance.getSupportInfo();
			cool_.setAmount(info.coolRatio);
			if(1.0f <= info.coolRatio)
			{ // 効果時間終了なら
				// 準備に移る
				if( null != Battle.Instance
				 && Battle.Instance.IsinBattle)
				{
					Sound.Player.playSE("se_cooltime_end_01");
				}
				transition(updateReady);
			}
			break;
		}
	}

	void setCountText()
	{
		var info = UnitManager.Instance.getSupportInfo();
		if (null != info) {
			// A negative execLimit shows "-". A null info leaves the text unchanged.
			onCount_.text = info.execLimit >= 0 ? info.execLimit.ToString() : "-";
		}
	}

	[System.Serializable]
	class NodeSet
	{
		public GameObject root;
		public BarAnim bar_;
		public void setAmount(float amout)
		{
			if (null != bar_) bar_.setRatio(amout);
		}
	}
}

}
