/*
 * Base class for a reserve-unit icon button. It tracks three unit indices: the first one ever set,
 * the one saved by updateStockRetry, and the current one. onRestart and onStockRetry re-apply the
 * first or the saved index by getting that player from UnitManager and calling the overridable
 * set. loadIcon puts the unit's battle icon into img_.
 */
using UnityEngine;
using Btl;

namespace BattleUI.UnitIcons {
public abstract class BtnReserveBase : MonoBehaviourEx
{
	#region SerializeField
	[SerializeField] UI.UIRawImageEx img_ = null;
	#endregion

	protected int uiIndex_;

	/// <summary>
	/// -1 until set is first called; after that, later calls to set do not change it.
	/// </summary>
	int firstIndex_ = -1;
	int stockRetryIndex_ = -1;
	int index_ = -1;

	//----------------------------------------------------------------
	// control
	//----------------------------------------------------------------
	public virtual void setEnable(bool isEnable)
	{
	}

	public virtual void setup(int uiIndex)
	{
		uiIndex_ = uiIndex;
	}

	public virtual void set(int index, UnitBase unitBase)
	{
		if (firstIndex_ < 0) firstIndex_ = index;
		index_ = index;
	}

	public virtual void updateStockRetry()
	{
		stockRetryIndex_ = index_;
	}

	public virtual void onPushOther()
	{
	}
	
	public virtual void onRestart()
	{
		if (0 <= firstIndex_) {
			var unitBase = UnitManager.Instance.getPlayer(firstIndex_);
			set(firstIndex_, unitBase);
		}
		// A restart also moves the retry point back to the first unit, so a later onStockRetry
		// returns to it unless updateStockRetry runs again.
		stockRetryIndex_ = firstIndex_;
	}
	
	public virtual void onStockRetry()
	{
		if (0 <= stockRetryIndex_) {
			var unitBase = UnitManager.Instance.getPlayer(stockRetryIndex_);
			set(stockRetryIndex_, unitBase);
		}
	}
	
	public abstract bool isTargetUnit(int index);

	public abstract void onRemove();


	protected void loadIcon(uint idHash)
	{
		var charaBase = Singleton<Chara_BaseTableAccessor>.Instance;
		string iconPath = charaBase.getBattleIcon(idHash);
		BattleUICtrl.Instance.Textures.setTexture(iconPath, img_);
	}
}
}
