/*
 * Merges the player and enemy shot event tables into one lookup by row key or key hash. Each
 * getter picks a source table from the first character of the key and forwards the call to it.
 * Construction loads both tables and resets the hash-to-key map from the merged keys. It also
 * stores, per shot id, the sorted distinct command indexes parsed from keys shaped like
 * shotId_command_event. Dispose releases the tables and the caches.
 */
using Container;
using Diagnostics;
using PMath;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class ShoteventTableAccessor : TableHashMap
{
	public static ShoteventTableAccessor Instance { get { return Singleton<ShoteventTableAccessor>.Instance; } }
	/// <summary>
	/// Source tables keyed by the first character of their table name; two names sharing a first
	/// letter would make Dictionary.Add throw.
	/// </summary>
	Dictionary<char, MsgPackTable.ShoteventTableAccessorBase> accessors_;
	/// <summary>
	/// Sum of row counts across tables, so a key present in both tables counts twice, while Keys
	/// lists it once.
	/// </summary>
	int mergeCount_;
	/// <summary>
	/// Merged key list built on the first read of Keys; null before that and after release.
	/// </summary>
	string[] mergeKeys_;
	/// <summary>
	/// For each shot id, its distinct command indexes in ascending order.
	/// </summary>
	Dictionary<string, int[]> commandIndexListDict_;

	public ShoteventTableAccessor()
	{
		// Must run first: Keys, read on the next lines, enumerates the tables created here.
		mergeTableData(new string[] { "playerShotEvent", "enemyShotEvent" });

		resetHash2KeyMap(Keys); // ★★これを実行しなくても、getKeyFromで検索は可能だけど簡易の為excuteしておく

		// Built from the merged keys, so a shot id found in both tables gets a single entry.
		commandIndexListDict_ = createCommandIndexListDict(Keys);
	}

	/// <summary>
	/// Same parse as tryParseKey, keeping only the shot id.
	/// </summary>
	public static bool tryParseShotIdFromKey(string key,
		out string shotId)
	{
		int commandIndex, eventIndex;
		return tryParseKey(key, out shotId, out commandIndex, out eventIndex);
	}

	/// <summary>
	/// Scans from the end: digits after the last '_' give eventIndex, digits before it up to the
	/// next '_' give commandIndex, and all that remains is shotId. For "fire_12_3" this yields
	/// shotId "fire", commandIndex 12, eventIndex 3 and returns true.
	/// </summary>
	public static bool tryParseKey(string key,
		out string shotId,
		out int commandIndex,
		out int eventIndex)
	{
		// State 1 reads event digits, 2 reads command digits, 3 means both separators were passed,
		// 4 is success and 5 is failure.
		var state = 1;
		var intCnt = 1;
		shotId = string.Empty;
		commandIndex = 0;
		eventIndex = 0;
		for (var i = key.Length - 1; 0 <= i; --i)
		{
			var ch = key[i];
			switch (state)
			{
			case 1:
			case 2:
				if (ch == '_')
				{
					// Each '_' closes one number, so the place counter starts again at the ones
					// digit.
					intCnt = 1;
					state += 1;
					continue;
				}
				if ('0' <= ch && ch <= '9')
				{
					// Digits arrive ones place first: reading "12" backward adds 2*1, then 1*10,
					// giving 12.
					var intVal = (ch - '0') * intCnt;
					intCnt *= 10;
					switch (state)
					{
					case 1:
						eventIndex = eventIndex + intVal;
						break;
					case 2:
						commandIndex = commandIndex + intVal;
						break;
					}
					continue;
				}
				// Any other character inside the two numeric parts fails the parse; "a_b_1" stops
				// at 'b'.
				state = 5;
				break;
			case 3:
				// Everything before the second '_' from the end becomes shotId, so shotId may
				// itself hold '_': "a_b_1_2" gives "a_b". Empty digit groups count as 0, so "a__"
				// gives shotId "a" with both indexes 0.
				shotId = key.Substring(0, i + 1);
				state = 4;
				break;
			}
			// Reached only from case 3 or a failing character; the continue statements skip it for
			// digits and separators.
			break;
		}
		// Keys with fewer than two '_', or with nothing before the second one, never reach state
		// 4; "1_2" and "_1_2" both return false.
		return state == 4;
	}

	/// <summary>
	/// Groups command indexes by shot id and skips keys that do not parse.
	/// </summary>
	public static Dictionary<string, int[]> createCommandIndexListDict(string[] keys)
	{
		// key 分解して、commandIndex計算する
		var tmpDict = new Dictionary<string, List<int>>();
		foreach (var key in keys)
		{
			string shotId;
			int commandIndex, eventIndex;
			if (!tryParseKey(key, out shotId, out commandIndex, out eventIndex))
			{
				continue;
			}
			List<int> indexList;
			if (!tmpDict.TryGetValue(shotId, out indexList))
			{
				indexList = new List<int>();
				indexList.Add(commandIndex);
				tmpDict.Add(shotId, indexList);
				continue;
			}
			indexList.Add(commandIndex);
		}

		// key毎にindexを配列変換、ソートしておく
		{
			var ret = new Dictionary<string, int[]>(tmpDict.Count);
			foreach (var row in tmpDict)
			{
				// Duplicates come from keys that differ only in event index: shot_1_0, shot_1_1
				// and shot_0_2 give [0, 1].
				var commandIndexList = row.Value.Distinct().ToArray();
				Array.Sort(commandIndexList);
				ret.Add(row.Key, commandIndexList);
			}
			return ret;
		}
	}

	/// <summary>
	/// release runs only on explicit disposal; base cleanup runs in both cases.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
			release();
		base.Dispose(disposing);
	}

	/// <summary>
	/// Disposes each source table and drops the caches. mergeTableData also calls it before
	/// loading, so each field is checked for null first.
	/// </summary>
	void release()
	{
		if (accessors_ != null)
		{
			foreach (var elem in accessors_)
				elem.Value.Dispose();
			accessors_.Clear();
			accessors_ = null;
		}

		if (commandIndexListDict_ != null)
		{
			commandIndexListDict_.Clear();
			commandIndexListDict_ = null;
		}

		mergeKeys_ = null;
	}


	/// <summary>
	/// Concatenates every table's keys and removes duplicates once, then caches the result. The
	/// same array is returned on each read, so a caller's changes to it show in later reads.
	/// </summary>
	public string[] Keys
	{
		get
		{
			if (mergeKeys_ == null)
			{
				var keyList = new List<string>();

				foreach (var accessor in accessors_)
				{
					keyList.AddRange(accessor.Value.Keys);
				}
				mergeKeys_ = keyList.Distinct().ToArray();
			}
			return mergeKeys_;
		}
	}

	/// <summary>
	/// The summed row count from mergeTableData, not the length of Keys.
	/// </summary>
	public int Count
	{
		get { return mergeCount_; }
	}

	/// <summary>
	/// The arrays are sorted, so the last element is the largest. An unknown shot id gives 0, the
	/// same result as a shot whose only command index is 0.
	/// </summary>
	public int getMaxCommandIndexByShotId(string shotId)
	{
		int[] value;
		if (!commandIndexListDict_.TryGetValue(shotId, out value))
		{
			return 0;
		}
		return value[value.Length - 1];
	}

	/// <summary>
	/// Returns the cached array itself; an unknown id gets Container.Statics.empAry instead.
	/// </summary>
	public int[] getCommandIndexListByShotId(string shotId)
	{
		int[] value;
		if (!commandIndexListDict_.TryGetValue(shotId, out value))
		{
			return Container.Statics.empAry<int>();
		}
		return value;
	}


	/// <summary>
	/// Asks every table in turn instead of routing by first character. A null or empty key, or
	/// released tables, return false.
	/// </summary>
	public bool containsKey(string key)
	{
		if (accessors_ == null
			|| string.IsNullOrEmpty(key))
		{
			return false;
		}
		foreach (var accessor in accessors_)
		{
			if (accessor.Value.containsKey(key))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Turns the hash back into a key through the base class map, then runs the key check.
	/// </summary>
	public bool containsKeyHash(UInt32 keyHash)
	{
		var key = getKeyFromHash(keyHash);
		return containsKey(key);
	}

	/// <summary>
	/// 指定されたTableNameエンドポイントで示されるTableデータのマージ、内部Dicに格納
	/// </summary>
	void mergeTableData(params string[] tableNames)
	{
		// Null or empty input leaves the current tables as they are.
		if (tableNames == null || tableNames.Length == 0)
		{
			return;
		}
		release(); // 複数回行われた場合に、前のデータを解放するため

		accessors_ = new Dictionary<char, MsgPackTable.ShoteventTableAccessorBase>(tableNames.Length);
		for (var i = 0; i < tableNames.Length; ++i)
		{
			// The routing key is the first character of the table name: 'p' for playerShotEvent
			// and 'e' for enemyShotEvent.
			accessors_.Add(tableNames[i][0], new MsgPackTable.ShoteventTableAccessorBase(tableNames[i], false));
		}
		foreach (var elem in accessors_)
			mergeCount_ += elem.Value.Count;
	}

	/// <summary>
	/// Routes by the key's first character: "enemyA_0_1" picks the 'e' table. A null or empty key,
	/// or a character with no table such as in "x_0_0", falls back to the first table the
	/// dictionary enumerates.
	/// </summary>
	MsgPackTable.ShoteventTableAccessorBase getTable(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return accessors_.First().Value;
		}
		MsgPackTable.ShoteventTableAccessorBase ret = null;
		if (accessors_.TryGetValue(key[0], out ret))
		{
			return ret;
		}
		return accessors_.First().Value;
	}

	/// <summary>
	/// The hash is turned into its key only to route, so hash lookups follow the same
	/// first-character rule.
	/// </summary>
	MsgPackTable.ShoteventTableAccessorBase getTable(UInt32 keyHash)
	{
		return getTable(getKeyFromHash(keyHash));
	}


	// 以下TableAccessorクラスのemitRaw相当

	public string getId(string key)
	{
		// Each string getter below repeats this step: pick the table from the key's first
		// character on every call, then read that column for the key.
		return getTable(key).getId(key);
	}

	public byte getCommandType(string key)
	{
		return getTable(key).getCommandType(key);
	}

	public float getEventTiming(string key)
	{
		return getTable(key).getEventTiming(key);
	}

	public byte getEventType(string key)
	{
		return getTable(key).getEventType(key);
	}

	public byte getJustType(string key)
	{
		return getTable(key).getJustType(key);
	}

	public byte getVarId(string key)
	{
		return getTable(key).getVarId(key);
	}

	public ParameterTable.IArray<Byte> getVarIds(string key)
	{
		return getTable(key).getVarIds(key);
	}

	public string getEffectId(string key)
	{
		return getTable(key).getEffectId(key);
	}

	public ParameterTable.IArray<UInt32> getSeIds(string key)
	{
		return getTable(key).getSeIds(key);
	}

	public ParameterTable.IArray<String> getMotionIds(string key)
	{
		return getTable(key).getMotionIds(key);
	}

	public float getMotionSpeed(string key)
	{
		return getTable(key).getMotionSpeed(key);
	}

	public ParameterTable.IArray<float> getMotionSpeeds(string key)
	{
		return getTable(key).getMotionSpeeds(key);
	}

	public bool getMotionFirst(string key)
	{
		return getTable(key).getMotionFirst(key);
	}

	public float getStamina(string key)
	{
		return getTable(key).getStamina(key);
	}

	public float getAttach(string key)
	{
		return getTable(key).getAttach(key);
	}

	public ParameterTable.IArray<String> getNodes(string key)
	{
		return getTable(key).getNodes(key);
	}

	public float getFreeze(string key)
	{
		return getTable(key).getFreeze(key);
	}

	public bool getForceFreeze(string key)
	{
		return getTable(key).getForceFreeze(key);
	}

	public float getActionFreeze(string key)
	{
		return getTable(key).getActionFreeze(key);
	}

	public byte getShotType(string key)
	{
		return getTable(key).getShotType(key);
	}

	public byte getFixForward(string key)
	{
		return getTable(key).getFixForward(key);
	}

	public float getInterval(string key)
	{
		return getTable(key).getInterval(key);
	}

	public float getCount(string key)
	{
		return getTable(key).getCount(key);
	}

	public byte getAxisType(string key)
	{
		return getTable(key).getAxisType(key);
	}

	public float getAngle(string key)
	{
		return getTable(key).getAngle(key);
	}

	public float getAngleEnd(string key)
	{
		return getTable(key).getAngleEnd(key);
	}

	public ParameterTable.IArray<float> getBulletOffset(string key)
	{
		return getTable(key).getBulletOffset(key);
	}

	public ParameterTable.IArray<float> getNodeOffset(string key)
	{
		return getTable(key).getNodeOffset(key);
	}

	public float getOwLimitAngle(string key)
	{
		return getTable(key).getOwLimitAngle(key);
	}

	public float getDeviDistMax(string key)
	{
		return getTable(key).getDeviDistMax(key);
	}

	public float getDeviDistDecay(string key)
	{
		return getTable(key).getDeviDistDecay(key);
	}

	public float getDeviSpeedMax(string key)
	{
		return getTable(key).getDeviSpeedMax(key);
	}

	public float getDeviSpeedDecay(string key)
	{
		return getTable(key).getDeviSpeedDecay(key);
	}

	public ParameterTable.IArray<float> getRandomNodeOffset(string key)
	{
		return getTable(key).getRandomNodeOffset(key);
	}

	public byte getAttachLookTarget(string key)
	{
		return getTable(key).getAttachLookTarget(key);
	}

	public byte getBulletAngleType(string key)
	{
		return getTable(key).getBulletAngleType(key);
	}

	public ParameterTable.IArray<float> getBulletAngleParams(string key)
	{
		return getTable(key).getBulletAngleParams(key);
	}

	public float getSkillPointRatio(string key)
	{
		return getTable(key).getSkillPointRatio(key);
	}

	public byte getSkillPointFirst(string key)
	{
		return getTable(key).getSkillPointFirst(key);
	}

	public float getUseEnergy(string key)
	{
		return getTable(key).getUseEnergy(key);
	}

	public byte getUseEnergyTiming(string key)
	{
		return getTable(key).getUseEnergyTiming(key);
	}

	public float getChargeTime(string key)
	{
		return getTable(key).getChargeTime(key);
	}

	public bool getMoveEnd(string key)
	{
		return getTable(key).getMoveEnd(key);
	}

	public float getRecoilType(string key)
	{
		return getTable(key).getRecoilType(key);
	}

	public float getRecoilForce(string key)
	{
		return getTable(key).getRecoilForce(key);
	}

	public float getCancelTime(string key)
	{
		return getTable(key).getCancelTime(key);
	}

	public float getPoolSize(string key)
	{
		return getTable(key).getPoolSize(key);
	}

	public ParameterTable.IArray<float> getExtra(string key)
	{
		return getTable(key).getExtra(key);
	}




	/// <summary>
	/// Hash getters route through the recovered key, but the chosen table is then read by the hash
	/// itself.
	/// </summary>
	public string getId(uint keyHash)
	{
		return getTable(keyHash).getId(keyHash);
	}

	public byte getCommandType(uint keyHash)
	{
		return getTable(keyHash).getCommandType(keyHash);
	}

	public float getEventTiming(uint keyHash)
	{
		return getTable(keyHash).getEventTiming(keyHash);
	}

	public byte getEventType(uint keyHash)
	{
		return getTable(keyHash).getEventType(keyHash);
	}

	public byte getJustType(uint keyHash)
	{
		return getTable(keyHash).getJustType(keyHash);
	}

	public byte getVarId(uint keyHash)
	{
		return getTable(keyHash).getVarId(keyHash);
	}

	public ParameterTable.IArray<Byte> getVarIds(uint keyHash)
	{
		return getTable(keyHash).getVarIds(keyHash);
	}

	public string getEffectId(uint keyHash)
	{
		return getTable(keyHash).getEffectId(keyHash);
	}

	public ParameterTable.IArray<UInt32> getSeIds(uint keyHash)
	{
		return getTable(keyHash).getSeIds(keyHash);
	}

	public ParameterTable.IArray<String> getMotionIds(uint keyHash)
	{
		return getTable(keyHash).getMotionIds(keyHash);
	}

	public float getMotionSpeed(uint keyHash)
	{
		return getTable(keyHash).getMotionSpeed(keyHash);
	}

	public ParameterTable.IArray<float> getMotionSpeeds(uint keyHash)
	{
		return getTable(keyHash).getMotionSpeeds(keyHash);
	}

	public bool getMotionFirst(uint keyHash)
	{
		return getTable(keyHash).getMotionFirst(keyHash);
	}

	public float getStamina(uint keyHash)
	{
		return getTable(keyHash).getStamina(keyHash);
	}

	public float getAttach(uint keyHash)
	{
		return getTable(keyHash).getAttach(keyHash);
	}

	public ParameterTable.IArray<String> getNodes(uint keyHash)
	{
		return getTable(keyHash).getNodes(keyHash);
	}

	public float getFreeze(uint keyHash)
	{
		return getTable(keyHash).getFreeze(keyHash);
	}

	public bool getForceFreeze(uint keyHash)
	{
		return getTable(keyHash).getForceFreeze(keyHash);
	}

	public float getActionFreeze(uint keyHash)
	{
		return getTable(keyHash).getActionFreeze(keyHash);
	}

	public byte getShotType(uint keyHash)
	{
		return getTable(keyHash).getShotType(keyHash);
	}

	public byte getFixForward(uint keyHash)
	{
		return getTable(keyHash).getFixForward(keyHash);
	}

	public float getInterval(uint keyHash)
	{
		return getTable(keyHash).getInterval(keyHash);
	}

	public float getCount(uint keyHash)
	{
		return getTable(keyHash).getCount(keyHash);
	}

	public byte getAxisType(uint keyHash)
	{
		return getTable(keyHash).getAxisType(keyHash);
	}

	public float getAngle(uint keyHash)
	{
		return getTable(keyHash).getAngle(keyHash);
	}

	public float getAngleEnd(uint keyHash)
	{
		return getTable(keyHash).getAngleEnd(keyHash);
	}

	public ParameterTable.IArray<float> getBulletOffset(uint keyHash)
	{
		return getTable(keyHash).getBulletOffset(keyHash);
	}

	public ParameterTable.IArray<float> getNodeOffset(uint keyHash)
	{
		return getTable(keyHash).getNodeOffset(keyHash);
	}

	public float getOwLimitAngle(uint keyHash)
	{
		return getTable(keyHash).getOwLimitAngle(keyHash);
	}

	public float getDeviDistMax(uint keyHash)
	{
		return getTable(keyHash).getDeviDistMax(keyHash);
	}

	public float getDeviDistDecay(uint keyHash)
	{
		return getTable(keyHash).getDeviDistDecay(keyHash);
	}

	public float getDeviSpeedMax(uint keyHash)
	{
		return getTable(keyHash).getDeviSpeedMax(keyHash);
	}

	public float getDeviSpeedDecay(uint keyHash)
	{
		return getTable(keyHash).getDeviSpeedDecay(keyHash);
	}

	public ParameterTable.IArray<float> getRandomNodeOffset(uint keyHash)
	{
		return getTable(keyHash).getRandomNodeOffset(keyHash);
	}

	public byte getAttachLookTarget(uint keyHash)
	{
		return getTable(keyHash).getAttachLookTarget(keyHash);
	}

	public byte getBulletAngleType(uint keyHash)
	{
		return getTable(keyHash).getBulletAngleType(keyHash);
	}

	public ParameterTable.IArray<float> getBulletAngleParams(uint keyHash)
	{
		return getTable(keyHash).getBulletAngleParams(keyHash);
	}

	public float getSkillPointRatio(uint keyHash)
	{
		return getTable(keyHash).getSkillPointRatio(keyHash);
	}

	public byte getSkillPointFirst(uint keyHash)
	{
		return getTable(keyHash).getSkillPointFirst(keyHash);
	}

	public float getUseEnergy(uint keyHash)
	{
		return getTable(keyHash).getUseEnergy(keyHash);
	}

	public byte getUseEnergyTiming(uint keyHash)
	{
		return getTable(keyHash).getUseEnergyTiming(keyHash);
	}

	public float getChargeTime(uint keyHash)
	{
		return getTable(keyHash).getChargeTime(keyHash);
	}

	public bool getMoveEnd(uint keyHash)
	{
		return getTable(keyHash).getMoveEnd(keyHash);
	}

	/// <summary>
	/// This column has only a hash overload, with no string form above.
	/// </summary>
	public float getJustRange(uint keyHash)
	{
		return getTable(keyHash).getJustRange(keyHash);
	}

	public float getRecoilType(uint keyHash)
	{
		return getTable(keyHash).getRecoilType(keyHash);
	}

	public float getRecoilForce(uint keyHash)
	{
		return getTable(keyHash).getRecoilForce(keyHash);
	}

	public float getCancelTime(uint keyHash)
	{
		return getTable(keyHash).getCancelTime(keyHash);
	}

	public float getPoolSize(uint keyHash)
	{
		return getTable(keyHash).getPoolSize(keyHash);
	}

	public ParameterTable.IArray<float> getExtra(uint keyHash)
	{
		return getTable(keyHash).getExtra(keyHash);
	}

}
