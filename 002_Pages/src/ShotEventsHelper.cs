/*
 * Builds shot events from ShoteventTableAccessor rows whose keys have the form
 * shotId_commandId_eventId. The extensions probe for keys to learn how many commands and events a
 * shot has, then copy each row's columns into a ShotEvent, converting raw numbers into enums,
 * flags and vectors.
 */
using System.Linq;
using Btl.UnitCtrl.UnitArmsCtrl;

internal static class ShotEventsHelper {
	/// <summary>
	/// For shot "abc", command 3, event 1 the key is "abc_3_1".
	/// </summary>
	public static string makeShotKey( string shotId, int commandId, int eventId ) {
		string key = shotId + "_" + commandId + "_" + eventId;
		return key;
	}
}

internal static class ShotEventsExtension {
    /// <summary>
    /// When true, findMaxCommandIndex asks the accessor directly instead of probing keys.
    /// </summary>
    public static bool isEnableFindMaxCommandIndexV2_g = true;
	public static int findMaxCommandIndex( this ShoteventTableAccessor acc, string shotId ) {
		if (isEnableFindMaxCommandIndexV2_g) {
			return acc.getMaxCommandIndexByShotId(shotId);
		}
		// Probing checks event 1 of each command from 0 to 255: gaps below 16 are skipped, the
		// first gap at 16 or above stops it. With commands 0, 2 and 5 the result is 5; with none
		// it is -1.
		int findMaxIndex = -1;
		for (int commandIndex = 0; commandIndex < 256; ++commandIndex) {
			string shotKey = ShotEventsHelper.makeShotKey( shotId, commandIndex, 1 );
			if (false == acc.containsKey( shotKey )) {
				if (commandIndex < 16) {
					continue;	// とりあえず見つからなかった場合は、最低16個程存在するか見る
				}
				break;
			}
			findMaxIndex = commandIndex;
		}
		return findMaxIndex;
	}

	/// <summary>
	/// A command counts as present when its first event row (event 1) exists.
	/// </summary>
	public static bool hasCommand( this ShoteventTableAccessor acc, string shotId, int commandId ) {
		string shotKey = ShotEventsHelper.makeShotKey( shotId, commandId, 1 );
		return acc.containsKey( shotKey );
	}

	/// <summary>
	/// Loads every command from Stand1 up to but excluding Max, so a command with no rows still
	/// gets an empty list.
	/// </summary>
	public static ShotEvents getEvents( this ShoteventTableAccessor acc, string shotId ) {
		int lastIndex = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Max );
		int stand1Index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Stand1 );
		ShotEvents events = new ShotEvents();
		for (; stand1Index < lastIndex; ++stand1Index) {
			events.eventList.Add( stand1Index, acc.getEvents( shotId, stand1Index ) );
		}
		return events;
	}

	/// <summary>
	/// Events are read in order from index 1 and stop at the first missing key or after 32, so a
	/// gap hides all later rows.
	/// </summary>
	public static System.Collections.Generic.List<ShotEvents.ShotEvent> getEvents( this ShoteventTableAccessor acc, string shotId, int commandId ) {
		int eventIndex = 1;
		System.Collections.Generic.List<ShotEvents.ShotEvent> list = new System.Collections.Generic.List<ShotEvents.ShotEvent>();
		for (eventIndex = 1; eventIndex <= 32; ++eventIndex) {
			string shotKey = ShotEventsHelper.makeShotKey( shotId, commandId, eventIndex );
			if (false == acc.containsKey( shotKey )) {
				break;
			}

			uint hash = acc.getHashFromKey( shotKey );
			ShotEvents.ShotEvent evt = new ShotEvents.ShotEvent();
			evt.id = acc.getId( hash );
			evt.hashId = hash;
			evt.commandId = acc.getCommandType( hash );
			evt.timing = acc.getEventTiming( hash );
			evt.eventType = ShotDefine.intToEventType( acc.getEventType( hash ) );
			evt.justType = acc.getJustType( hash );
			evt.varId = acc.getVarId( hash );
			evt.varIds = acc.getVarIds( hash ).ToList();
			evt.effectId = acc.getEffectId( hash );
			// Each list column is copied into a new list owned by the event.
			evt.seIds = new System.Collections.Generic.List<uint>();
			foreach (uint seId in acc.getSeIds( hash )) {
				evt.seIds.Add( seId );
			}

			evt.motionIds = new System.Collections.Generic.List<string>();
			foreach (string motionId in acc.getMotionIds( hash )) {
				evt.motionIds.Add( motionId );
			}
			evt.motionSpeeds = new System.Collections.Generic.List<float>();
			foreach (float motionSpeed in acc.getMotionSpeeds( hash )) {
				evt.motionSpeeds.Add( motionSpeed );
			}
			evt.motionFirst = acc.getMotionFirst( hash );
			evt.stamina = acc.getStamina( hash );

			// The attach column is a number: any nonzero value enables attaching, and the digit
			// DigitHelper reads at position 1 of its integer part sets attachEndLifetimeEffect.
			float attach = acc.getAttach( hash );
			evt.attach = (0.0f != attach);
			evt.attachEndLifetimeEffect = (0 != PMath.DigitHelper.getDigitValue( (int)attach, 1 ));
			evt.nodes = new System.Collections.Generic.List<string>();
			foreach (string nodeName in acc.getNodes( hash )) {
				evt.nodes.Add( nodeName );
			}
			evt.freeze = acc.getFreeze( hash );
			evt.forceFreeze = acc.getForceFreeze(hash);
            evt.actionFreeze = acc.getActionFreeze( hash );
            evt.shotType = ShotDefine.intToShotType( acc.getShotType( hash ) );
			// Integer columns like this one become flags where any nonzero value means true.
			evt.fixForward = (0 != acc.getFixForward( hash ));
			evt.interval = acc.getInterval( hash );
			// The count is cast to int, dropping any fraction.
			evt.count = (int)acc.getCount( hash );
			evt.axisType = ShotDefine.intToAxisType( acc.getAxisType( hash ) );
			evt.angle = acc.getAngle( hash );
			evt.angleEnd = acc.getAngleEnd( hash );
			evt.skillPointRatio = acc.getSkillPointRatio( hash );
			evt.skillPointFirst = (0 != acc.getSkillPointFirst( hash ));
			evt.bulletOffset = aryToVector3( acc.getBulletOffset( hash ).toArray() );
			evt.nodeOffset = aryToVector3( acc.getNodeOffset( hash ).toArray() );
			evt.owLimitAngle = acc.getOwLimitAngle( hash );
			evt.deviDistMax = acc.getDeviDistMax( hash );
			evt.deviDistDecay = acc.getDeviDistDecay( hash );
			evt.deviSpeedMax = acc.getDeviSpeedMax( hash );
			evt.deviSpeedDecay = acc.getDeviSpeedDecay( hash );
			evt.randomNodeOffset = aryToVector3( acc.getRandomNodeOffset( hash ).toArray() );
			evt.attachLookTarget = (0 != acc.getAttachLookTarget( hash ));
			evt.bulletAngleType = (ShotDefine.BulletAngleType)acc.getBulletAngleType( hash );
			evt.bulletAngleParams = acc.getBulletAngleParams( hash ).toArray();
			evt.useEnergy = acc.getUseEnergy( hash );
			evt.useEnergyTiming = acc.getUseEnergyTiming( hash );
			evt.chargeTime = acc.getChargeTime( hash );
			evt.moveEnd = acc.getMoveEnd( hash );
			evt.justRange = acc.getJustRange( hash );
			evt.recoilType = (int)acc.getRecoilType( hash );
			evt.recoilForce = acc.getRecoilForce( hash);
			evt.cancelTime = acc.getCancelTime( hash);
            evt.poolSize = (int)acc.getPoolSize( hash );
			evt.extra = new System.Collections.Generic.List<float>();
			foreach (float value in acc.getExtra( hash ) ) {
				evt.extra.Add( value );
			}
			list.Add( evt );
		}
		return list;
	}

	/// <summary>
	/// Missing components become 0: [1, 2] gives (1, 2, 0), and entries past three are ignored.
	/// </summary>
	private static UnityEngine.Vector3 aryToVector3( float[] ary ) {
		return new UnityEngine.Vector3( (0 < ary.Length) ? ary[0] : 0.0f, (1 < ary.Length) ? ary[1] : 0.0f, (2 < ary.Length) ? ary[2] : 0.0f );
	}
}
