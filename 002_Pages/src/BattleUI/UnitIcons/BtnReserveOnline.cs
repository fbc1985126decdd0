/*
 * Online reserve icon for another player's unit. set loads the icon, plays the alive or dead clip
 * and fills the HP bar. It also hands its status icon control to the unit's bad-status and skill
 * controllers, asks for a rendered name texture and sets up the connection status. Update
 * cross-fades between the alive and dead states whenever the unit's alive flag flips, and
 * refreshes the HP bar.
 */
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
public class BtnReserveOnline : BtnReserveBase
{
	#region SerializeField
	[SerializeField] Animator animator_ = null;
	[SerializeField] BarAnimBase bar_ = null;
	[SerializeField] UI.UIRawImageEx name_ = null;
	[SerializeField] AnimationClip aliveClip_ = null;
	[SerializeField] AnimationClip deadClip_ = null;
	[SerializeField] UIStatusIconCtrl iconCtrl_ = null;
	[SerializeField] Common.ConnectionStatus.Handler connect_ = null;
	#endregion

	UnitBase unitBase_;
	int     aliveHash_;
	int     deadHash_;
	bool	isAlive_;

	//----------------------------------------------------------------
	// control
	//----------------------------------------------------------------
	public override void set(int index, UnitBase unitBase)
	{
		// Assigned before the null check, so set with a null unit clears the unit and stops
		// Update.
		unitBase_ = unitBase;
		
		if( null == unitBase) return;
		
		base.set(index, unitBase);
		
		
		loadIcon(StrId.cnv(unitBase.charaBaseId));
		
		// The hashes come from the clip names, so the animator states must be named after those
		// clips.
		aliveHash_ = Animator.StringToHash(aliveClip_.name);
		deadHash_ = Animator.StringToHash(deadClip_.name);
		animator_.Play(unitBase.isAlive ? aliveHash_ : deadHash_);
		
		bar_.setRatio( unitBase_.getHitPointRatio() );
		
		isAlive_ = unitBase.isAlive;	
		// 状態異常アイコンの登録
		if (null != unitBase.BadStatusCtrl) {
			unitBase.BadStatusCtrl.setIconCtrl(iconCtrl_);
		}
		if (null != unitBase.SkillCtrl) {
			unitBase.SkillCtrl.setIconCtrl(iconCtrl_);
		}
		
		var idx = Synchronizer2.Instance;
		BtnReserveOnlineNameRenderer.load(idx.getPlayerName(index), (tex, rect)=>{
			name_.texture = tex;
			name_.uvRect = rect;
		});
		
		connect_.setup(unitBase.objId.GroupId + 1);
	}

	public override bool isTargetUnit(int index)
	{
		// Online buttons never match, so Manager.changeUnitButton never reassigns them.
		return false;
	}
	
	public override void onRemove()
	{
		unitBase_ = null;
	}
	
void Update()
{
	if( null == unitBase_)	return;
	
	// Compared with the last value seen, so each cross-fade starts once per change and not on
	// every frame.
	if( isAlive_ != unitBase_.isAlive)
	{
		if( isAlive_)
		{
			animator_.CrossFade(deadHash_, 0.1f);
		}else{
			animator_.CrossFade(aliveHash_, 0.1f);
		}
		isAlive_ = unitBase_.isAlive;
	}
	
	//HPバー更新
	bar_.setRatio( unitBase_.getHitPointRatio() );
}
}
}
