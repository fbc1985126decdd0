/*
 * Offline reserve button that swaps the controlled character. A press that passes the enable,
 * alive and change-permission checks requests a player change and fires the animator's "Change"
 * trigger, which sets isChanged_. Update keeps the HP bar current. Once the animator reaches the
 * cool-time state, Update moves that state forward by the current player's change ratio. When the
 * ratio reaches 1 and a change is allowed, it returns to the loop state and plays a sound. The
 * state hashes are computed in Awake from the serialized names, so those names must match the
 * controller's states.
 */
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
public class BtnReserveOffline : BtnReserveBase
{
	#region SerializeField
	[SerializeField] Animator anim_ = null;
	[SerializeField] UI.UIButtonEx btn_ = null;
	[SerializeField] BarAnimBase bar_;
	[SerializeField] string out_ = "ChangeOut";
	[SerializeField] string cool_ = "CoolTime";
	[SerializeField] string in_ = "ChangeIn";
	[SerializeField] string loop_ = "ChangeLoop";
	[SerializeField] string activeTappedSe_ = string.Empty;
	[SerializeField] string inactiveTappedSe_ = "system_dialog_push_cancel";
	[SerializeField] bool isEnableMarch_ = false; //!< 推進モードの緊張ゲージを表示するかフラグ
	[SerializeField] Common.TensionIcon.Handler tension_ = null; //!< 推進モード時の緊張値
	#endregion

	UnitBase unitBase_;
	int     outHash_;
	int     coolHash_;
	int     inHash_;
	int     loopHash_;
	/// <summary>
	/// Separate from the base class's index_. This copy is the one isTargetUnit and onPush read.
	/// </summary>
	int 	index_ = -1;
	bool	isChanged_;
	bool	isEnable_ = true;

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
		// uiIndex 1 maps to Change2 and every other index to Change1.
		BattleInput.ButtonType buttonType =(BattleInput.ButtonType)( uiIndex_==1 ?  BattleInput.ButtonType.Change2: BattleInput.ButtonType.Change1);
		BattleButtonSetupUtility.setupButton(btn_, onPush, buttonType );
		BattleUICtrl.Instance.ButtonCtrl.addActionButton(btn_);
		// 推進モード判定
		isEnableMarch_ = Battle.Instance.IsMarchMode;
		if( null != tension_)
		{
			tension_.gameObject.SetActive( isEnableMarch_ );
		}
	}

	public override void set(int index, UnitBase unitBase)
	{
		// A null unit leaves the previous unit, index and icon unchanged, and the base index
		// bookkeeping is skipped too.
		if (null == unitBase) return;

		unitBase_ = unitBase;
		index_ = index;
		
		base.set(index, unitBase);
		
		loadIcon(StrId.cnv(unitBase.charaBaseId));

		// tension_ is checked here, as in setup.
		if( null != tension_)
		{
			tension_.setIdx( unitBase.tension );
		}
	}

	public override void onPushOther()
	{
		// Called on every reserve after any swap, so all of them enter cool time together. A
		// button already changing is left alone.
		if (isChanged_) return;
		change();
	}
	
	public override bool isTargetUnit(int index)
	{
		return index_ == index;
	}


	public override void onRemove()
	{
		unitBase_ = null;
		isEnable_ = false;
	}
	
	public override void onStockRetry()
	{
		base.onStockRetry();

		updateHp();

		if (false == unitBase_.isAlive) {
			// A dead unit restored by a retry is held at the start of the cool-time state.
			anim_.Play(coolHash_, 0, 0);
		}
	}
	
	void onPush()
	{
		if(!isEnable_
		|| isChanged_
		|| false == BattleUICtrl.Instance.enableChangePlayer )
		{
			playInactiveTappedSe();
			return;
		}

		UnitManager unitManager = UnitManager.Instance;
		UnitBase unitBaseCur = unitManager.getCurrentPlayer();
		UnitBase unitBaseNext = unitManager.getPlayer(index_);
		if(( null != unitBaseNext && false == unitBaseNext.isAlive ) 	// 次のキャラが死んでいるなら切替できない
		|| ( null != unitBaseCur && null != unitBaseCur.MainCtrl && false == unitBaseCur.MainCtrl.enableCharaChange ) 	// 役がらが必殺ゲージホールド中は切替できない
		|| ( null != unitBaseCur && unitBaseCur.isActionRestrict() ) )	// 禁止行動に移ってるならキャラ切替禁止
		{
			playInactiveTappedSe();
			return;
		}
		
		if( false == string.IsNullOrEmpty( activeTappedSe_ ) )
		{
			Sound.Player.playSE( activeTappedSe_ );
		}
		
		// Order matters here. The request is sent first, then this button starts its own change,
		// then the manager calls onPushOther on every reserve. This button skips that call because
		// isChanged_ is already true.
		unitManager.requestChangePlayer(index_, false);
		change();
		
		BattleUICtrl.Instance.UnitIcons.onPushUnitButton();
	}
	
	void playInactiveTappedSe()
	{
		if( false == string.IsNullOrEmpty( inactiveTappedSe_ ) )
		{
			Sound.Player.playSE( inactiveTappedSe_ );
		}
	}

	void change()
	{
		// The animator controller must have a trigger parameter with this name.
		anim_.SetTrigger("Change");
		isChanged_ = true;
	}

void Awake()
{
	// coolHash_ and loopHash_ are later compared with and played on layer 0 in Update and
	// onStockRetry.
	outHash_ = Animator.StringToHash(out_);
	coolHash_ = Animator.StringToHash(cool_);
	inHash_ = Animator.StringToHash(in_);
	loopHash_ = Animator.StringToHash(loop_);
}

void updateHp()
{
	bar_.setRatio( unitBase_.getHitPointRatio() );
}

void Update()
{
	if( null == unitBase_)	return;

	updateHp();

	if( false == isChanged_) return;

	// Only layer 0 is checked. Until the Change transition reaches the cool-time state, nothing
	// further happens.
	var state = anim_.GetCurrentAnimatorStateInfo(0);
	if(state.shortNameHash != coolHash_)	return;
	
	// While the unit is dead it stays frozen at the start of cool time and never returns to the
	// loop state.
	if(!unitBase_.isAlive )
	{
		anim_.Play(coolHash_, 0, 0.0f);
		return;
	}
	
	// cooltimeが終わった
	UnitManager unitManager = UnitManager.Instance;
	UnitBase current = unitManager.getCurrentPlayer();
	// ゲーム終了時が来ると current が null となり、anim 変数が初期化されないため
	if (null == current || null == current.MainCtrl) 	return;
	
	UnitMainCtrl mainCtrl = current.MainCtrl;

	// 交代時の最低暫定時間はバイパスできる
	float ratio = (unitManager.isExecChangePlayer ? 0.0f : mainCtrl.charaChangeAuthRation);
	// Playing at a normalized time equal to the ratio moves cool time to match it. For example,
	// 0.5 shows the state halfway through.
	anim_.Play(coolHash_,0, ratio);
	
	// Both conditions are needed. A ratio of 1 while enableCharaChange is false keeps the button
	// waiting in cool time.
	if( 1.0f <= ratio
	&&	mainCtrl.enableCharaChange)
	{
		isChanged_ = false;
		anim_.Play(loopHash_);
		
		Sound.Player.playSE("se_cooltime_end_01");
	}
}
}
}
