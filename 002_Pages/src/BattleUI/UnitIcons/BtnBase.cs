/*
 * Base class for a battle action button. setupCore connects the serialized button to onPushBtn
 * using the input type from ButtonType and registers it with the battle button controller.
 * Subclasses override update, onPushBtn and ButtonType, and read isEnable_, which setEnable,
 * onRemove and onRestart switch.
 */
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
public abstract class BtnBase : MonoBehaviourEx
{
	#region SerializeField
	[SerializeField] protected UI.UIButtonEx btn_ = null;
	#endregion
	
	/// <summary>
	/// Not checked in this class; each subclass decides whether presses are ignored while it is
	/// false.
	/// </summary>
	protected bool isEnable_ = true;

	//----------------------------------------------------------------
	// controll
	//----------------------------------------------------------------
	public virtual void update()
	{
	}

	public virtual void setEnable(bool isEnable)
	{
		isEnable_ = isEnable;
	}
	
	public virtual void onRemove()
	{
		isEnable_ = false;
	}
	
	public virtual void onRestart()
	{
		isEnable_ = true;
	}

	protected virtual BattleInput.ButtonType ButtonType
	{
		get
		{	return BattleInput.ButtonType.None;	}
	}
	
	/// <summary>
	/// If btn_ is not assigned, nothing is connected or registered, so onPushBtn can never be
	/// reached.
	/// </summary>
	protected void setupCore()
	{
		if( null != btn_)
		{
			BattleButtonSetupUtility.setupButton(btn_, ()=>{
				this.onPushBtn();
			}, this.ButtonType);
			BattleUICtrl.Instance.ButtonCtrl.addActionButton(btn_);
		}
	}

	protected virtual void onPushBtn()
	{
	}
}
}
