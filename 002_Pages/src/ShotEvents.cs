/*
 * Holds parsed shot event rows and answers time-window queries over them. ShotEvent is one row
 * with helpers that wrap indexes and fall back to defaults, and ShotEvents groups rows by command
 * integer so getEvents can return those whose timing falls in the current frame's window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Container;

using Sound;

public sealed class ShotEvents {
	public sealed class ShotEvent {
		public string id = string.Empty;
		public uint hashId = 0U;
		public int commandId = 0;
		public float timing = 0.0f;
		public ShotDefine.EventType eventType = ShotDefine.EventType.Effect;
		public byte justType = 0;
		public byte varId = 0;
		public List<byte> varIds = new List<byte>();
		public string effectId = string.Empty;
		public List<uint> seIds = new List<uint>();
		public List<string> motionIds = new List<string>();
		public List<float> motionSpeeds = new List<float>();
		public bool motionFirst = false;
		public float stamina = 0.0f;
		public bool attach = false;
		public bool attachEndLifetimeEffect = false;
		public List<string> nodes = new List<string>();
        public float freeze = 0.0f;
        public bool forceFreeze = false;
        public float actionFreeze = 0.0f;
		public ShotDefine.ShotType shotType = ShotDefine.ShotType.None;
		public bool fixForward = false;
		public float interval = 0.0f;
		public int count = 0;
		public ShotDefine.AxisType axisType = ShotDefine.AxisType.None;
		public float angle = 0.0f;
		public float angleEnd = 0.0f;
		public float angleOffset = 0.0f;
		public float skillPointRatio = 0.0f;
		public bool skillPointFirst = false;
		public float deviDistMax = 0.0f;
		public float deviDistDecay = 0.0f;
		public float deviSpeedMax = 0.0f;
		public float deviSpeedDecay = 0.0f;
		public bool attachLookTarget = false;
		public ShotDefine.BulletAngleType bulletAngleType = ShotDefine.BulletAngleType.None;
		public float[] bulletAngleParams = null;
		public Vector3 nodeOffset = Vector3.zero;
		public Vector3 bulletOffset = Vector3.zero;
		public float owLimitAngle = -1.0f;
		public Vector3 randomNodeOffset = Vector3.zero;
		public float useEnergy = 0.0f;
		public byte useEnergyTiming = 0;
		public float chargeTime = 0.75f;
		public bool moveEnd = false;
		public float justRange = 0.0f;
		public int recoilType = 0;
		public float recoilForce = 0.0f;
		public float cancelTime = 99.0f;
		public int poolSize = 16;
		public List<float> extra = new List<float>();
		public ShotDefine.ExShotPart part = ShotDefine.ExShotPart.None;

		/// <summary>
		/// Indexes wrap modulo the list size, so index 3 over two ids yields the second; the short
		/// codes bMS and bMF are expanded to full motion names.
		/// </summary>
		public string getMotionId( int index = 0 ) {
			if (0 < motionIds.Count) {
				string motionId = motionIds[index % motionIds.Count];
				if ("bMS" == motionId) {
					return "movingShot";
				} else if ("bMF" == motionId) {
					return "movingFinish";
				}
				return motionId;
			}
			return string.Empty;
		}
		/// <summary>
		/// Wraps like getMotionId and yields 0 when no speeds are set.
		/// </summary>
		public float getMotionSpeed( int index = 0 ) {
			if (0 < motionSpeeds.Count) {
				return motionSpeeds[index % motionSpeeds.Count];
			}
			return 0.0f;
		}
		/// <summary>
		/// With skillPointFirst set, only the first shot (index 0) earns the ratio; later ones earn
		/// 0.
		/// </summary>
		public float getSkillPointRatio( int index = 0 ) {
			if (false == skillPointFirst) {
				return skillPointRatio;
			}
			if (0 == index) {
				return skillPointRatio;
			}
			return 0.0f;
		}
		public float getExtraValue( int index, float defaultValue = 0f ) {
			if (index < extra.Count) {
				return extra[index];
			}
			return defaultValue;
		}
		/// <summary>
		/// The float is truncated toward zero, so 2.9 becomes 2.
		/// </summary>
		public int getExtraValueInt( int index, int defaultValue ) {
			if (index < extra.Count) {
				return (int)extra[index];
			}
			return defaultValue;
		}
		public Vector3 getExtraVector3( int startIndex, Vector3 defaultValue ) {
			// Needs all three values from startIndex on; with four extras, startIndex 1 reads
			// entries 1 to 3 but startIndex 2 returns the default.
			if (extra.Count <= startIndex + 2) {
				return defaultValue;
			}
			return new Vector3( extra[startIndex+0], extra[startIndex+1], extra[startIndex+2] );
		}
		public Quaternion getExtraQuatEuler( int startIndex, Quaternion defaultValue ) {
			if (extra.Count <= startIndex + 2) {
				return defaultValue;
			}
			return Quaternion.Euler( extra[startIndex+0], extra[startIndex+1], extra[startIndex+2] );
		}
		/// <summary>
		/// justType 0 runs in both cases, 1 only on a just input, 2 only otherwise; any other value
		/// never runs.
		/// </summary>
		public bool isExecuteJustType( bool isJust ) {
			if (isJust) {
				if (0 == justType || 1 == justType) {
					return true;
				}
			} else {
				if (0 == justType || 2 == justType) {
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Returns the stored varIds list itself when present, else a new one-item list holding
		/// varId.
		/// </summary>
		public List<byte> getVarIdList() {
			if (0 < varIds.Count) {
				return varIds;
			}

			List<byte> idList = new List<byte>();
			idList.Add(varId);
			return idList;
		}
		public bool checkVarId(byte id) {
			if (0 < varIds.Count) {
				return varIds.Exists(a => a == id);
			}
			return (id == varId);
		}
	}

	/// <summary>
	/// Keyed by the integer from ShotDefine.commandTypeToInt.
	/// </summary>
	public Dictionary<int, List<ShotEvent>> eventList = new Dictionary<int, List<ShotEvent>>();

	/// <summary>
	/// The window is half-open, [prevTime, currentTime): with frames 0.4 to 0.5 then 0.5 to 0.6, an
	/// event at 0.5 is returned only in the second, so back-to-back windows report each event once.
	/// </summary>
	public IList<ShotEvent> getEvents( ShotDefine.CommandType commandType, float currentTime, float prevTime ) {
		int cmdIndex = ShotDefine.commandTypeToInt( commandType );
		List<ShotEvent> cmdEvents;
		if (false == eventList.TryGetValue( cmdIndex, out cmdEvents )) {
			// The shared emptyList_g is returned here, so callers must not add to the result.
			return emptyList_g;
		}
		List<ShotEvent> results = new List<ShotEvent>( cmdEvents.Count );
		for (int index = 0; index < cmdEvents.Count; ++index) {
			ShotEvent evt = cmdEvents[index];
			if (prevTime <= evt.timing && evt.timing < currentTime) {
				results.Add( evt );
			}
		}
		return results;
	}

	/// <summary>
	/// Takes the first event with a positive justRange; 0 when none has one.
	/// </summary>
	public static float getJustRange( List<ShotEvent> shotEvents ) {
		ShotEvent evt = ListHelper.find( shotEvents, 0, (ShotEvent _shotEvent, int _prm) => 0.0f < _shotEvent.justRange );
		if (null == evt) {
			return 0.0f;
		}
		return evt.justRange;
	}

	public static List<ShotEvent> emptyList_g = new List<ShotEvent>();
}
