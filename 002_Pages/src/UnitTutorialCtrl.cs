using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial bookkeeping of a player unit: which missions the player has done, how long a held action has run, the
/// script's constraints and whether the unit may die.
/// </summary>
public sealed class UnitTutorialCtrl : MonoBehaviour
{
	// Numbers come from the campaign scripts (mission.I32); member order as the callers list them.
	public enum MissionType
	{
		Move,
		Dash,
		Step,
		Attack,
	}

	// Numbers come from the campaign scripts (setPlayerConstraintType); no member is named by the code.
	public enum ConstraintType
	{
	}

	private	UnitBase								parentUnit_;
	private	bool									enableDead_		= true;
	private	HashSet<MissionType>					flags_			= new HashSet<MissionType>();
	private	Dictionary<MissionType, float>			activateTimes_	= new Dictionary<MissionType, float>();
	private	Dictionary<MissionType, float>			completeTimes_	= new Dictionary<MissionType, float>();
	private	HashSet<int>							shotFlags_		= new HashSet<int>();
	private	Dictionary<ConstraintType, bool>		constraints_	= new Dictionary<ConstraintType, bool>();

	public bool EnableDead { get { return enableDead_; } }

	public void setParentUnit( UnitBase unit )
	{
		parentUnit_	= unit;
	}

	public void enableDead( bool enable )
	{
		enableDead_	= enable;
	}

	public void resetFlag()
	{
		flags_.Clear();
		activateTimes_.Clear();
		shotFlags_.Clear();
	}

	public void activateFlag( MissionType type )
	{
		flags_.Add( type );
	}

	public void activateShotFlag( int commandId )
	{
		shotFlags_.Add( commandId );
	}

	public bool isComplete( MissionType type )
	{
		return flags_.Contains( type );
	}

	/// <summary>
	/// A held mission (move, dash) counts as done once it has run for the time set by setCompleteTime.
	/// </summary>
	public void setCompleteTime( MissionType type, float time )
	{
		completeTimes_[type]	= time;
		flags_.Remove( type );
		activateTimes_.Remove( type );
	}

	public void progressActivateTime( MissionType type, float deltaTime )
	{
		float time;
		activateTimes_.TryGetValue( type, out time );
		activateTimes_[type]	= time + deltaTime;
	}

	public void resetActivateTime( MissionType type )
	{
		activateTimes_.Remove( type );
	}

	public void setConstraintFlag( ConstraintType type, bool status )
	{
		constraints_[type]	= status;
	}

	public void resetPermitShotCommand()
	{
		parentUnit_.ActionCtrl.getShotCtrl().resetPermitCommand();
	}

	public void setPermitChargeShot()
	{
		parentUnit_.ActionCtrl.getShotCtrl().setPermitCommand( ShotDefine.CommandType.Charge );
	}

	public void update()
	{
		foreach( KeyValuePair<MissionType, float> kv in activateTimes_ ) {
			float completeTime;
			completeTimes_.TryGetValue( kv.Key, out completeTime );
			if( kv.Value >= completeTime ) {
				flags_.Add( kv.Key );
			}
		}
	}
}
