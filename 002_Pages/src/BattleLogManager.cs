using System.Collections.Generic;

/// <summary>
/// Holds the battle's logs (players and defeated wave groups) that the stage end API sends.
/// </summary>
public sealed class BattleLogManager
{
	/// <summary>
	/// Base of every log the manager holds.
	/// </summary>
	public abstract class LogBase
	{
	}

	private	PlayerLog	playerLog_;
	private	DefeatLog	defeatLog_;

	public PlayerLog PlayerLog { get { return playerLog_; } }
	public DefeatLog DefeatLog { get { return defeatLog_; } }

	public void setup()
	{
		playerLog_	= new PlayerLog();
		defeatLog_	= new DefeatLog();
		reset();
	}

	/// <summary>
	/// Empties both logs for a new try of the battle.
	/// </summary>
	public void reset()
	{
		playerLog_.setup();
		defeatLog_.setup();
	}

	public void release()
	{
		playerLog_	= null;
		defeatLog_	= null;
	}

	/// <summary>
	/// Writes the current player's own totals into the player log before the end API reads it.
	/// </summary>
	public void syncSelfUnitBattleLog()
	{
		UnitBase unit	= UnitManager.Instance.getCurrentPlayer();
		if( null == unit || null == unit.MainCtrl ) {
			return;
		}

		int slot			= unit.objId.PlayerSlot;
		bool isSupporter	= unit.MainCtrl.Supporter;
		playerLog_.setRemainedHp( slot, isSupporter, (int)unit.getHitPoint() );
		playerLog_.setAttackCount( slot, isSupporter, unit.TotalAttackCount );
		playerLog_.setAttackHitCount( slot, isSupporter, unit.TotalAttackHitCount );
		playerLog_.setDefeatCount( slot, isSupporter, unit.TotalDefeatCount );
	}
}
